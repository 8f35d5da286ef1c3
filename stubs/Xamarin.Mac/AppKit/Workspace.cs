// Stand-in for Xamarin.Mac's AppKit workspace and pasteboard: opening and revealing files print what the
// Finder would show; the pasteboard keeps what is put on it.
using Foundation;
using ObjCRuntime;

namespace AppKit;

public class NSWorkspace : NSObject
{
    NSWorkspace() { }
    public static NSWorkspace SharedWorkspace { get; } = new();

    public bool OpenUrl(NSUrl url)
    {
        Headless.Print($"[open] {(url.IsFileUrl ? url.Path : url.AbsoluteString)}");
        return true;
    }

    public bool OpenFile(string fullPath)
    {
        Headless.Print($"[open] {fullPath}");
        return File.Exists(fullPath) || Directory.Exists(fullPath);
    }

    public bool SelectFile(string fullPath, string rootFullPath)
    {
        Headless.Print($"[reveal] {fullPath}");
        return File.Exists(fullPath) || Directory.Exists(fullPath);
    }

    public void ActivateFileViewer(NSUrl[] fileUrls)
    {
        foreach (var u in fileUrls) SelectFile(u.Path ?? string.Empty, string.Empty);
    }
}

public enum NSPasteboardType { String, FileUrl, Url, Png, Tiff, Pdf, Rtf, Html, Color }

public static class NSPasteboardTypeExtensions
{
    public static NSString? GetConstant(this NSPasteboardType self) => self switch
    {
        NSPasteboardType.String => new NSString("public.utf8-plain-text"),
        NSPasteboardType.FileUrl => new NSString("public.file-url"),
        NSPasteboardType.Url => new NSString("public.url"),
        NSPasteboardType.Png => new NSString("public.png"),
        NSPasteboardType.Tiff => new NSString("public.tiff"),
        NSPasteboardType.Pdf => new NSString("com.adobe.pdf"),
        NSPasteboardType.Rtf => new NSString("public.rtf"),
        NSPasteboardType.Html => new NSString("public.html"),
        _ => new NSString("com.apple.cocoa.pasteboard.color"),
    };
}

public class NSPasteboard : NSObject
{
    readonly List<NSObject> objects = [];
    public static NSPasteboard GeneralPasteboard { get; } = new();

    public nint ClearContents()
    {
        objects.Clear();
        return 0;
    }

    public bool WriteObjects(NSObject[] objs)
    {
        objects.AddRange(objs);
        return true;
    }

    public bool SetStringForType(string str, string type)
    {
        objects.Add(new NSString(str));
        return true;
    }

    public string? GetStringForType(string type) => objects.OfType<NSString>().LastOrDefault()?.ToString();

    public NSObject[]? ReadObjectsForClasses(Class[] classArray, NSDictionary? options) =>
        objects.Where(o => classArray.Any(c => c.Type.IsInstanceOfType(o))).ToArray();
}
