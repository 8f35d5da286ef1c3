/*
 * Accepts a file dropped onto the view and hands its filesystem path to caller-supplied delegates.
 * Both constructors register for file URL drags. On entry, the optional CheckDraggedData predicate
 * chooses between a copy or no operation. On drop, ProcessDraggedData receives the path before the
 * base class decides the result.
 */
using System;
using System.IO;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace ControlLibraryMac;

[Register(nameof(DragAndDroppableView))]
public class DragAndDroppableView : NSView
{
    /// <summary>
    /// Class list shared by every pasteboard read, so that only NSUrl objects are requested.
    /// </summary>
    private static readonly Class[] ReadObjectForClassesArray = [new Class(typeof(NSUrl))];

    public DragAndDroppableView(NativeHandle handle) : base(handle) => Initialize();
    
    [Export("initWithCoder:")]
    public DragAndDroppableView(NSCoder coder) : base(coder) => Initialize();
    
    /// <summary>
    /// Both constructors call this, so drops are offered however the view is created.
    /// </summary>
    private void Initialize() => RegisterForDraggedTypes([NSPasteboardType.FileUrl.GetConstant()!]);

    public Func<string, bool>? CheckDraggedData { get; set; }

    public Action<string>? ProcessDraggedData { get; set; }

    /// <summary>
    /// Takes the first URL on the dragging pasteboard and reads its path resource; yields null when
    /// there is no URL or the lookup fails.
    /// </summary>
    private static string? PathFromDraggingInfo(INSDraggingInfo source) => source.DraggingPasteboard
        .ReadObjectsForClasses(ReadObjectForClassesArray, null)!
        .OfType<NSUrl>()
        .FirstOrDefault()?
        .TryGetResource(NSUrl.PathKey, out NSObject? val) == true
            ? val as NSString
            : null;

    [Export("draggingEntered:")]
    public override NSDragOperation DraggingEntered(INSDraggingInfo sender)
    {
        // With no predicate set, every drag is offered as a copy.
        if (CheckDraggedData is null) return NSDragOperation.Copy;
        return CheckDraggedData(PathFromDraggingInfo(sender)!)
            ? NSDragOperation.Copy
            : NSDragOperation.None;
    }

    [Export("performDragOperation:")]
    public override bool PerformDragOperation(INSDraggingInfo sender)
    {
        ProcessDraggedData?.Invoke(PathFromDraggingInfo(sender)!);
        return base.PerformDragOperation(sender);
    }

    public static bool CheckDraggedFileExtension(string path, string desiredExtension)
    {
        // FileInfo.Extension keeps the leading dot, so desiredExtension must include it, e.g.
        // ".png" matches "a.PNG".
        if (string.IsNullOrEmpty(path)) return false;
        FileInfo info = new(path);
        return info.Exists && info.Extension.Equals(desiredExtension, StringComparison.OrdinalIgnoreCase);
    }
}
