// Stand-in for Xamarin.Mac's AppKit alerts and open/save panels, headless: run modally, each prints
// itself on standard output and reads its answer as the next input line (a button's number, or a path;
// an empty line gives its default: the button whose key equivalent is Return, else the first; Cancel).
using System.Text;
using Foundation;
using ObjCRuntime;
using UniformTypeIdentifiers;

namespace AppKit;

public enum NSAlertStyle : ulong { Warning = 0, Informational = 1, Critical = 2 }

public enum NSAlertButtonReturn : long { First = 1000, Second = 1001, Third = 1002 }

public delegate bool NSAlertPredicate(NSAlert alert);

public class NSAlert : NSObject
{
    readonly List<NSButton> buttons = [];

    public NSAlert() { }
    protected internal NSAlert(NativeHandle handle) : base(handle) { }

    public string MessageText { get; set; } = string.Empty;
    public string InformativeText { get; set; } = string.Empty;
    public NSAlertStyle AlertStyle { get; set; }
    /// <summary>
    /// Icon and AccessoryView are only stored here: RunModal neither prints nor reads them, whereas
    /// AppKit shows both in the alert.
    /// </summary>
    public NSImage? Icon { get; set; }
    public NSView? AccessoryView { get; set; }
    public bool ShowsHelp { get; set; }
    public string? HelpAnchor { get; set; }
    public NSAlertPredicate? ShowHelp { get; set; }
    public bool ShowsSuppressionButton { get; set; }
    public NSButton SuppressionButton { get; } = new() { Title = "Do not show this message again" };
    public NSButton[] Buttons => buttons.ToArray();
    public NSPanel Window { get; } = new();

    /// <summary>
    /// Each button here answers with a tag from 1000, as AddButton gives it, whereas an alert made
    /// by AppKit's alertWithMessageText answers 1, 0 and -1 for its default, alternate and other
    /// buttons.
    /// </summary>
    public static NSAlert WithMessage(string message, string defaultButton, string alternateButton, string otherButton, string full)
    {
        var alert = new NSAlert { MessageText = message, InformativeText = full };
        foreach (var title in new[] { defaultButton, alternateButton, otherButton }.Where(t => !string.IsNullOrEmpty(t)))
            alert.AddButton(title);
        return alert;
    }

    /// <summary>Adds a button: its tag is its return value (1000, 1001…); the first answers Return, a
    /// button named Cancel answers Escape.</summary>
    public NSButton AddButton(string title)
    {
        var button = new NSButton { Title = title, Tag = (nint)NSAlertButtonReturn.First + buttons.Count };
        if (buttons.Count == 0) button.KeyEquivalent = "\r";
        else if (title == "Cancel") button.KeyEquivalent = "\x1b";
        buttons.Add(button);
        return button;
    }

    /// <summary>Prints the alert and returns the tag of the button answered.</summary>
    public nint RunModal()
    {
        if (buttons.Count == 0) AddButton("OK");
        var text = new StringBuilder();
        text.Append($"[alert{(AlertStyle == NSAlertStyle.Informational ? "" : " " + AlertStyle.ToString().ToLowerInvariant())}] {MessageText}");
        if (InformativeText.Length > 0) text.Append('\n').Append(InformativeText);
        for (var i = 0; i < buttons.Count; i++)
            text.Append($"\n  {i + 1}: {buttons[i].Title}{(buttons[i].KeyEquivalent == "\r" ? " (default)" : "")}");
        if (ShowsHelp) text.Append("\n  ?: Help");
        if (ShowsSuppressionButton) text.Append($"\n  add '!' to the answer: {SuppressionButton.Title}");
        Headless.Print(text.ToString());
        while (true)
        {
            var answer = Headless.ReadAnswer()?.Trim();
            if (ShowsSuppressionButton && answer is not null && answer.EndsWith('!'))
            {
                SuppressionButton.State = NSCellStateValue.On;
                answer = answer.TrimEnd('!').Trim();
            }
            if (string.IsNullOrEmpty(answer))
                return (buttons.FirstOrDefault(b => b.KeyEquivalent == "\r") ?? buttons[0]).Tag;
            if (answer == "?" && ShowsHelp)
            {
                // The delegate's answer is ignored and HelpAnchor is never opened, whereas AppKit
                // opens the help anchor when there is no delegate or it returns false.
                ShowHelp?.Invoke(this);
                continue;
            }
            if (int.TryParse(answer, out var n) && n >= 1 && n <= buttons.Count)
                return buttons[n - 1].Tag;
            Headless.Print($"answer 1 to {buttons.Count}");
        }
    }

    /// <summary>
    /// Neither method runs as a sheet here: the window is ignored, and the handler is called before
    /// BeginSheetForResponse returns, whereas AppKit returns at once and calls the handler when the
    /// sheet ends.
    /// </summary>
    public nint RunSheetModal(NSWindow? window) => RunModal();
    public void BeginSheetForResponse(NSWindow window, Action<nint> onEnded) => onEnded(RunModal());
}

/// <summary>The answers of a panel's modal session (not in the current API; the project compares with it).</summary>
public static class NSPanelButtonType
{
    public const nint Cancel = NSModalResponse.Cancel;
    public const nint Ok = NSModalResponse.OK;
}

public delegate bool NSOpenSavePanelUrl(NSSavePanel panel, NSUrl newUrl, out NSError outError);

public class NSSavePanel : NSPanel
{
    public NSSavePanel() { }
    protected internal NSSavePanel(NativeHandle handle) : base(handle) { }

    public static NSSavePanel SavePanel => new();

    public string? Message { get; set; }
    public string? Prompt { get; set; }
    public string NameFieldStringValue { get; set; } = string.Empty;
    public NSUrl? DirectoryUrl { get; set; }
    public UTType[] AllowedContentTypes { get; set; } = [];
    public bool CanCreateDirectories { get; set; } = true;
    public bool ShowsHiddenFiles { get; set; }
    public bool ExtensionHidden { get; set; }
    public NSOpenSavePanelUrl? ValidateUrl { get; set; }
    public NSUrl? Url { get; protected set; }

    protected virtual string Kind => "save panel";
    protected virtual string Choose => NameFieldStringValue.Length > 0 ? $"file name (offered: {NameFieldStringValue})" : "file name";

    /// <summary>Prints the panel and reads a path: the panel's answer is OK with the path taken, or Cancel
    /// on an empty line. A path the panel's types or its ValidateUrl refuse is asked again.</summary>
    public nint RunModal()
    {
        var text = new StringBuilder($"[{Kind}] {(Title.Length > 0 ? Title : Message ?? string.Empty)}");
        if (Title.Length > 0 && !string.IsNullOrEmpty(Message)) text.Append('\n').Append(Message);
        text.Append($"\n  {Choose}");
        if (AllowedContentTypes.Length > 0)
            text.Append(" of type " + string.Join(", ", AllowedContentTypes.Select(t => t.PreferredFilenameExtension)));
        if (DirectoryUrl?.Path is { } dir) text.Append($" in {dir}");
        Headless.Print(text.ToString());
        while (true)
        {
            var answer = Headless.ReadAnswer()?.Trim();
            if (string.IsNullOrEmpty(answer)) return NSModalResponse.Cancel;
            var paths = Split(answer).Select(Resolve).ToArray();
            var refusal = paths.Select(Refuse).FirstOrDefault(r => r is not null);
            if (refusal is null)
            {
                Accept(paths);
                return NSModalResponse.OK;
            }
            Headless.Print(refusal);
        }
    }

    protected virtual string[] Split(string answer) => [answer];

    string Resolve(string path)
    {
        if (path.StartsWith("~/")) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), path[2..]);
        return Path.GetFullPath(path, DirectoryUrl?.Path ?? Environment.CurrentDirectory);
    }

    string? Refuse(string path)
    {
        if (Check(path) is { } problem) return problem;
        if (ValidateUrl is not null && !ValidateUrl(this, NSUrl.FromFilename(AdjustPath(path)), out var error))
            return error?.LocalizedDescription ?? "refused";
        return null;
    }

    protected virtual string? Check(string path) => null;

    /// <summary>A saved file's name gets the first allowed type's extension unless it has an allowed one.</summary>
    protected virtual string AdjustPath(string path)
    {
        var ext = Path.GetExtension(path).TrimStart('.');
        if (AllowedContentTypes.Length == 0 || AllowedContentTypes.Any(t => string.Equals(t.PreferredFilenameExtension, ext, StringComparison.OrdinalIgnoreCase)))
            return path;
        return path + "." + AllowedContentTypes[0].PreferredFilenameExtension;
    }

    protected virtual void Accept(string[] paths) => Url = NSUrl.FromFilename(AdjustPath(paths[0]));
}

public class NSOpenPanel : NSSavePanel
{
    NSUrl[] urls = [];

    public NSOpenPanel() { }
    protected internal NSOpenPanel(NativeHandle handle) : base(handle) { }

    public static NSOpenPanel OpenPanel => new();

    public bool CanChooseFiles { get; set; } = true;
    public bool CanChooseDirectories { get; set; }
    public bool AllowsMultipleSelection { get; set; }
    /// <summary>
    /// This setting is never read here: paths are taken as typed and no alias is resolved, unlike
    /// AppKit, which by default gives an alias's target.
    /// </summary>
    public bool ResolvesAliases { get; set; } = true;
    public NSUrl[] Urls => urls;

    protected override string Kind => "open panel";
    protected override string Choose =>
        (CanChooseFiles && CanChooseDirectories ? "file or folder" : CanChooseDirectories ? "folder" : "file")
        + (AllowsMultipleSelection ? " paths, separated by ';'," : " path");

    protected override string[] Split(string answer) =>
        AllowsMultipleSelection ? answer.Split(';', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries) : [answer];

    /// <summary>Only what exists and what the panel lets the user choose can be chosen.</summary>
    protected override string? Check(string path)
    {
        if (Directory.Exists(path))
            return CanChooseDirectories ? null : $"{path} is a folder";
        if (!File.Exists(path))
            return $"{path} does not exist";
        if (!CanChooseFiles)
            return $"{path} is not a folder";
        var ext = Path.GetExtension(path).TrimStart('.');
        if (AllowedContentTypes.Length > 0 && !AllowedContentTypes.Any(t => string.Equals(t.PreferredFilenameExtension, ext, StringComparison.OrdinalIgnoreCase)))
            return $"{path} is not of an allowed type";
        return null;
    }

    protected override string AdjustPath(string path) => path;

    protected override void Accept(string[] paths)
    {
        urls = paths.Select(NSUrl.FromFilename).ToArray();
        Url = urls.FirstOrDefault();
    }
}
