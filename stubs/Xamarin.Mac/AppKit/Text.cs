// Stand-in for Xamarin.Mac's AppKit text pieces the Mac UI calls: string attributes and their keys, text
// attachments, string drawing and measuring (a measure from the font size; nothing is drawn), the text
// storage of text views, the find bar's text finder, cursors, and user interface validation.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public enum NSUnderlineStyle : long { None = 0, Single = 1, Thick = 2, Double = 9 }

[Flags]
public enum NSStringDrawingOptions : ulong
{
    UsesLineFragmentOrigin = 1, UsesFontLeading = 2, DisableScreenFontSubstitution = 4, UsesDeviceMetrics = 8,
    OneShot = 16, TruncatesLastVisibleLine = 32,
}

/// <summary>The attribute names of attributed strings.</summary>
public static class NSStringAttributeKey
{
    public static readonly NSString Font = new("NSFont");
    public static readonly NSString ForegroundColor = new("NSColor");
    public static readonly NSString BackgroundColor = new("NSBackgroundColor");
    public static readonly NSString UnderlineStyle = new("NSUnderline");
    public static readonly NSString UnderlineColor = new("NSUnderlineColor");
    public static readonly NSString Link = new("NSLink");
    public static readonly NSString Attachment = new("NSAttachment");
    public static readonly NSString ParagraphStyle = new("NSParagraphStyle");
}

/// <summary>Typed attributes of an attributed string, kept in a dictionary under their keys.</summary>
public class NSStringAttributes
{
    public NSStringAttributes() => Dictionary = new NSMutableDictionary();
    public NSStringAttributes(NSDictionary dictionary)
    {
        Dictionary = new NSMutableDictionary();
        foreach (var (k, v) in dictionary) Dictionary[k] = v;
    }

    public NSMutableDictionary Dictionary { get; }

    T? Get<T>(NSString key) where T : NSObject => Dictionary[key] as T;
    void Set(NSString key, NSObject? value) => Dictionary[key] = value;

    public NSFont? Font { get => Get<NSFont>(NSStringAttributeKey.Font); set => Set(NSStringAttributeKey.Font, value); }
    public NSColor? ForegroundColor { get => Get<NSColor>(NSStringAttributeKey.ForegroundColor); set => Set(NSStringAttributeKey.ForegroundColor, value); }
    public NSColor? BackgroundColor { get => Get<NSColor>(NSStringAttributeKey.BackgroundColor); set => Set(NSStringAttributeKey.BackgroundColor, value); }
    public NSColor? UnderlineColor { get => Get<NSColor>(NSStringAttributeKey.UnderlineColor); set => Set(NSStringAttributeKey.UnderlineColor, value); }
    public int? UnderlineStyle
    {
        get => Get<NSNumber>(NSStringAttributeKey.UnderlineStyle)?.Int32Value;
        set => Set(NSStringAttributeKey.UnderlineStyle, value is { } v ? new NSNumber(v) : null);
    }
    public NSObject? Link { get => Dictionary[NSStringAttributeKey.Link]; set => Set(NSStringAttributeKey.Link, value); }
}

public class NSTextAttachment : NSObject
{
    public NSTextAttachment() { }
    /// <summary>
    /// The uti is dropped here, while AppKit keeps it as the attachment's file type.
    /// </summary>
    public NSTextAttachment(NSData? contentData, string? uti) => Contents = contentData;
    public NSImage? Image { get; set; }
    public NSData? Contents { get; set; }
    public CGRect Bounds { get; set; }
}

/// <summary>A text view's text as an attributed string.</summary>
public class NSTextStorage : NSMutableAttributedString
{
    public NSTextStorage() { }
    public NSTextStorage(string str) : base(str) { }
}

/// <summary>Drawing and measuring strings (Apple's NSString drawing category): the size is measured from the
/// font's point size; nothing is drawn.</summary>
public static class NSStringDrawing
{
    static NFloat PointSize(NSDictionary? attributes) =>
        attributes?[NSStringAttributeKey.Font] is NSFont f ? f.PointSize : NSFont.SystemFontSize;

    public static CGRect BoundingRectWithSize(this NSString str, CGSize size, NSStringDrawingOptions options, NSDictionary? attributes)
    {
        var pointSize = PointSize(attributes);
        var lines = ((string)str!).Split('\n');
        // Each character counts as 0.6 of the point size wide and each line as 1.2 high, and
        // options are ignored, while AppKit measures glyphs: "ab\ncde" at 13 points gives 23.4 by
        // 31.2.
        var width = lines.Max(l => l.Length) * pointSize * 0.6f;
        var height = lines.Length * pointSize * 1.2f;
        if (size.Width > 0 && width > size.Width)
        {
            height *= NFloat.Ceiling(width / size.Width);
            width = size.Width;
        }
        return new CGRect(0, 0, width, size.Height > 0 ? NFloat.Min(height, size.Height) : height);
    }

    public static CGSize StringSize(this NSString str, NSDictionary? attributes) => BoundingRectWithSize(str, CGSize.Empty, 0, attributes).Size;
    public static void DrawInRect(this NSString str, CGRect rect, NSDictionary? attributes) { }
    public static void DrawAtPoint(this NSString str, CGPoint point, NSDictionary? attributes) { }
    public static void DrawInRect(this NSString str, CGRect rect, NSStringAttributes attributes) { }
}

public enum NSTextFinderAction : long
{
    ShowFindInterface = 1, NextMatch = 2, PreviousMatch = 3, ReplaceAll = 4, Replace = 5, ReplaceAndFind = 6,
    SetSearchString = 7, ReplaceAllInSelection = 8, SelectAll = 9, SelectAllInSelection = 10,
    HideFindInterface = 11, ShowReplaceInterface = 12, HideReplaceInterface = 13,
}

public interface INSTextFinderBarContainer : INativeObject, IDisposable
{
    [Export("findBarView")]
    NSView FindBarView { get; set; }
    [Export("isFindBarVisible")]
    bool FindBarVisible { get; set; }
    [Export("findBarViewDidChangeHeight")]
    void FindBarViewDidChangeHeight();
}

public interface INSTextFinderClient : INativeObject, IDisposable
{
}

/// <summary>The find bar's controller: showing or hiding the find interface shows or hides the container's
/// find bar.</summary>
public class NSTextFinder : NSObject
{
    NSView? findBar;

    public NSTextFinder() { }
    public NSTextFinder(NSCoder coder) { }
    protected internal NSTextFinder(NativeHandle handle) : base(handle) { }

    public INSTextFinderClient? Client { get; set; }
    public INSTextFinderBarContainer? FindBarContainer { get; set; }
    public bool IncrementalSearchingEnabled { get; set; }

    /// <summary>
    /// Any action is valid here once client and container are set, while AppKit validates each
    /// action.
    /// </summary>
    public bool ValidateAction(NSTextFinderAction op) => Client is not null && FindBarContainer is not null;

    /// <summary>
    /// Only showing and hiding the bar are done here, while AppKit also searches and replaces in
    /// the client's text.
    /// </summary>
    public void PerformAction(NSTextFinderAction op)
    {
        if (FindBarContainer is not { } container) return;
        switch (op)
        {
            case NSTextFinderAction.ShowFindInterface or NSTextFinderAction.ShowReplaceInterface:
                if (container.FindBarView is null) container.FindBarView = findBar ??= new NSSearchField();
                else container.FindBarVisible = true;
                break;
            case NSTextFinderAction.HideFindInterface or NSTextFinderAction.HideReplaceInterface:
                container.FindBarVisible = false;
                break;
        }
    }

    public void CancelFindIndicator() { }
    public void NoteClientStringWillChange() { }
}

public class NSCursor : NSObject
{
    NSCursor(string name) => Name = name;
    internal string Name { get; }

    public static NSCursor ArrowCursor { get; } = new("arrow");
    public static NSCursor PointingHandCursor { get; } = new("pointingHand");
    public static NSCursor IBeamCursor { get; } = new("IBeam");
    public static NSCursor CrosshairCursor { get; } = new("crosshair");
    public static NSCursor ClosedHandCursor { get; } = new("closedHand");
    public static NSCursor OpenHandCursor { get; } = new("openHand");
    public static NSCursor ResizeLeftRightCursor { get; } = new("resizeLeftRight");
    public static NSCursor ResizeUpDownCursor { get; } = new("resizeUpDown");

    /// <summary>The cursor last set.</summary>
    public static NSCursor CurrentCursor { get; private set; } = ArrowCursor;

    /// <summary>
    /// Only CurrentCursor changes here, while AppKit sets the cursor on screen.
    /// </summary>
    public void Set() => CurrentCursor = this;
    public void Push() => Set();
    /// <summary>
    /// Pop always returns to the arrow here, while in AppKit Push saves cursors on a stack and Pop
    /// restores the one before.
    /// </summary>
    public static void Pop() => CurrentCursor = ArrowCursor;
}

public interface INSValidatedUserInterfaceItem : INativeObject, IDisposable
{
    Selector? Action { get; }
    nint Tag { get; }
}

public interface INSUserInterfaceValidations : INativeObject, IDisposable
{
    [Export("validateUserInterfaceItem:")]
    bool ValidateUserInterfaceItem(INSValidatedUserInterfaceItem item);
}
