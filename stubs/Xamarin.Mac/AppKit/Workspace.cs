// Stand-in for Xamarin.Mac's AppKit workspace and pasteboard: opening and revealing files print what the
// Finder would show; the pasteboard keeps what is put on it.
using Foundation;
using ObjCRuntime;

namespace AppKit;

/// <summary>
/// Opening, revealing and launching only print a line through Headless.Print, where AppKit starts
/// the Finder or an application; the pasteboard lives only in this process.
/// </summary>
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

    /// <summary>Opens a URL as the configuration says: printed, nothing is opened; the handler gets the
    /// answer.</summary>
    public void OpenUrl(NSUrl url, NSWorkspaceOpenConfiguration configuration, Action<NSRunningApplication?, NSError?>? completionHandler)
    {
        OpenUrl(url);
        // The handler is called at once with neither an application nor an error, where AppKit
        // calls it later with the outcome.
        completionHandler?.Invoke(null, null);
    }

    /// <summary>Launches an application (a new instance if the configuration asks): printed, nothing is
    /// launched; the handler gets the answer.</summary>
    public void OpenApplication(NSUrl applicationUrl, NSWorkspaceOpenConfiguration configuration, Action<NSRunningApplication?, NSError?>? completionHandler)
    {
        Headless.Print($"[launch{(configuration.CreatesNewApplicationInstance ? " new instance" : "")}] {applicationUrl.Path}");
        completionHandler?.Invoke(null, null);
    }
}

public class NSWorkspaceOpenConfiguration : NSObject
{
    public static NSWorkspaceOpenConfiguration Create() => new();
    public bool Activates { get; set; } = true;
    public bool CreatesNewApplicationInstance { get; set; }
    public bool Hides { get; set; }
    public string[] Arguments { get; set; } = [];
}

public class NSRunningApplication : NSObject
{
    public static NSRunningApplication CurrentApplication { get; } = new();
    public int ProcessIdentifier => Environment.ProcessId;
    public string? LocalizedName => NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleName")?.ToString();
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
        typed.Clear();
        return 0;
    }

    public bool WriteObjects(NSObject[] objs)
    {
        objects.AddRange(objs);
        return true;
    }

    readonly Dictionary<string, NSObject> typed = [];

    public bool SetStringForType(string str, string type)
    {
        objects.Add(new NSString(str));
        typed[type] = new NSString(str);
        return true;
    }

    /// <summary>
    /// A type with no entry falls back to the last string written of any type, where AppKit answers
    /// null.
    /// </summary>
    public string? GetStringForType(string type) => typed.TryGetValue(type, out var v) && v is NSString s ? s : objects.OfType<NSString>().LastOrDefault()?.ToString();

    public bool SetDataForType(NSData data, string dataType)
    {
        typed[dataType] = data;
        return true;
    }

    public NSData? GetDataForType(string dataType) => typed.TryGetValue(dataType, out var v) ? v as NSData : null;

    /// <summary>The types of what is on the pasteboard.</summary>
    public string[] Types => typed.Keys.Concat(objects.OfType<NSString>().Any() ? ["public.utf8-plain-text"] : []).Distinct().ToArray();

    public NSObject[]? ReadObjectsForClasses(Class[] classArray, NSDictionary? options) =>
        objects.Where(o => classArray.Any(c => c.Type.IsInstanceOfType(o))).ToArray();
}
