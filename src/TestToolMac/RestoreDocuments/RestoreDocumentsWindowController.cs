/*
 * Runs a modal macOS dialog where the user points each requested document type at a PSD file, then
 * continues with those files, continues without them, or cancels. A shared helper owns the path
 * dictionary, the list of requested types, conflict checks and validation. The exported properties
 * read from that helper so the window's bindings can show paths and enable buttons. ShowWindow
 * blocks in a modal loop until the window closes, and the delegate's Closed event ends that loop.
 * The action handlers set DialogResult and ProceedWithoutPsd before closing, so callers read both
 * after ShowWindow returns.
 */
using Foundation;
using TestToolMac.CocoaUtils;

namespace TestToolMac.RestoreDocuments;

[Register("RestoreDocumentsWindowController")]
public class RestoreDocumentsWindowController : AppKit.NSWindowController
{
    /// <summary>
    /// Holds docPaths, which TrySetNewPath writes into, and docsToFind, which decides which types
    /// the window asks for.
    /// </summary>
    readonly PhotoTestTool2.CustomUI.RestoreDocumentsHelper commons;
    /// <summary>
    /// Backing field for the exported ContinueWithoutPsdEnabled property, seeded in the constructor
    /// from whether a cached template exists.
    /// </summary>
    bool continueWithoutPsdEnabled;

    public IReadOnlyDictionary<PhotoTestTool2.Project.Xml.Document.TYPE, string> DocPaths => commons.docPaths;
    public bool ProceedWithoutPsd { get; private set; }

    /// <summary>
    /// Starts as No, so closing the window from its title bar without pressing a button reads as a
    /// cancel.
    /// </summary>
    public SystemDialogs.UserResponse DialogResult { get; private set; } = SystemDialogs.UserResponse.No;
    /// <summary>
    /// Kept in a field so the delegate stays referenced for as long as the controller assigns it to
    /// the window.
    /// </summary>
    private readonly global::CocoaUtils.NSWinDelegate winDelegate = new();

    // Called when created from unmanaged code
    public RestoreDocumentsWindowController(ObjCRuntime.NativeHandle handle)
        : base(handle) { }

    // Called when created directly from a XIB file
    [Export("initWithCoder:")]
    public RestoreDocumentsWindowController(Foundation.NSCoder coder)
        : base(coder) { }

    public RestoreDocumentsWindowController(IReadOnlyDictionary<PhotoTestTool2.Project.Xml.Document.TYPE, string> allDocs, IEnumerable<PhotoTestTool2.Project.Xml.Document.TYPE> docsToFind, bool cachedTemplateAvailable = false)
            : base("RestoreDocumentsWindow")
    {
        // Passes the app's interaction provider to the helper, which uses it for its own dialogs.
        commons = new(allDocs, docsToFind, cachedTemplateAvailable, AppDelegate.UserInteractionProvider);
        // Continuing without PSD files is offered only when a cached template is available.
        continueWithoutPsdEnabled = cachedTemplateAvailable;
    }

    public new RestoreDocumentsWindow Window => (RestoreDocumentsWindow)base.Window;

    public override void ShowWindow(Foundation.NSObject sender)
    {
        base.ShowWindow(sender);
        // RunModalForWindow blocks until StopModal is called, so ShowWindow returns only after the
        // window has closed and the result properties are final.
        AppKit.NSApplication.SharedApplication.RunModalForWindow(Window);
    }

    public override void WindowDidLoad()
    {
        base.WindowDidLoad();
        // The delegate is attached here because the window only exists once it has loaded from the
        // nib.
        Window.Delegate = winDelegate;
        winDelegate.Closed += WinDelegate_Closed;
    }

    private void WinDelegate_Closed(object sender, EventArgs e)
    {
        // Ends the modal loop started in ShowWindow, which lets that call return.
        AppKit.NSApplication.SharedApplication.StopModal();
    }

    private void ShowPathDialog(PhotoTestTool2.Project.Xml.Document.TYPE docType)
    {
        var provider = AppDelegate.UserInteractionProvider;
        var options = new SystemDialogs.SelectFileToReadOptions() // Select PSD
        {
            MultiSelect = false,
            Title = PhotoTestTool2.Properties.StringResources.RestoreDocumentFormSelectPsdTitle
        };
        options.SetFilter(["psd"]);

        var path = GetPath(docType);
        // GetPath gives an empty string for a type with no entry; otherwise the picker opens on
        // the current file's folder with its name preselected.
        if (!string.IsNullOrEmpty(path))
        {
            options.FileName = Path.GetFileName(path);
            options.InitialDir = Path.GetDirectoryName(path);
        }

        // The picker uses this check to reject paths that contain forbidden symbols.
        PhotoTestTool2.ForbiddenSymbolsPathValidator validator = new(null);
        options.ValidatePath = validator.PathContainsForbiddenSymbols;

        // MultiSelect is off, so only the first entry matters; a null result means the user
        // cancelled and nothing changes.
        var psdPath = provider.SelectFileToRead(options)?[0];
        if (psdPath is not null)
        {
            if (TrySetNewPath(psdPath, docType))
            {
                UpdateUIState();
            }
            else
            {
                // Reached when the helper reports a conflict, so the path is not stored and the
                // user sees a "path already used" error.
                provider.Show(PhotoTestTool2.Properties.StringResources.SplitDlgMBPathAlreadyUsed, PhotoTestTool2.Properties.StringResources.MBTitleError, SystemDialogs.UserResponseOption.Ok, SystemDialogs.MessageType.Error);
            }
        }
    }

    /// <summary>
    /// The path and enabled properties are computed and raise no change events of their own, so
    /// bindings refresh only when this runs after docPaths changes.
    /// </summary>
    private void UpdateUIState()
    {
        this.WillDidChangeValue(x => x.UniversalPath);
        this.WillDidChangeValue(x => x.VerticalPath);
        this.WillDidChangeValue(x => x.HorizontalPath);
        this.WillDidChangeValue(x => x.SquarePath);
        this.WillDidChangeValue(x => x.StoriesPath);
        this.WillDidChangeValue(x => x.ContinueWithPsdEnabled);
        this.WillDidChangeValue(x => x.ContinueWithoutPsdEnabled);
    }

    public bool HasOrientation(PhotoTestTool2.Project.Xml.Document.TYPE docType) => commons.docsToFind.Contains(docType);

    public bool TrySetNewPath(string newPath, PhotoTestTool2.Project.Xml.Document.TYPE docType)
    {
        // The decision comes from the helper's HasPathConflict; on a conflict the dictionary is
        // left unchanged and false is returned.
        var success = !commons.HasPathConflict(newPath, docType);
        if (success)
        {
            commons.docPaths[docType] = newPath;
        }

        return success;
    }

    public string GetPath(PhotoTestTool2.Project.Xml.Document.TYPE docType)
    {
        // A missing type yields an empty string rather than null, so bindings and the Path calls
        // in ShowPathDialog always get a string.
        if (!commons.docPaths.TryGetValue(docType, out var path))
        {
            path = string.Empty;
        }
        return path;
    }

    [Export("HasUniversalOrientation")]
    private bool HasUniversalOrientation => HasOrientation(PhotoTestTool2.Project.Xml.Document.TYPE.UNIVERSAL);

    [Export("HasVerticalOrientation")]
    private bool HasVerticalOrientation => HasOrientation(PhotoTestTool2.Project.Xml.Document.TYPE.VERTICAL);

    [Export("HasHorizontalOrientation")]
    private bool HasHorizontalOrientation => HasOrientation(PhotoTestTool2.Project.Xml.Document.TYPE.HORIZONTAL);

    [Export("HasSquareOrientation")]
    private bool HasSquareOrientation => HasOrientation(PhotoTestTool2.Project.Xml.Document.TYPE.SQUARE);

    [Export("HasStoriesOrientation")]
    private bool HasStoriesOrientation => HasOrientation(PhotoTestTool2.Project.Xml.Document.TYPE.STORIES);

    [Export("UniversalPath")]
    public string UniversalPath => GetPath(PhotoTestTool2.Project.Xml.Document.TYPE.UNIVERSAL);

    [Export("VerticalPath")]
    public string VerticalPath => GetPath(PhotoTestTool2.Project.Xml.Document.TYPE.VERTICAL);

    [Export("HorizontalPath")]
    public string HorizontalPath => GetPath(PhotoTestTool2.Project.Xml.Document.TYPE.HORIZONTAL);

    [Export("SquarePath")]
    public string SquarePath => GetPath(PhotoTestTool2.Project.Xml.Document.TYPE.SQUARE);

    [Export("StoriesPath")]
    public string StoriesPath => GetPath(PhotoTestTool2.Project.Xml.Document.TYPE.STORIES);

    [Export("HintText")]
    public string HintText
    {
        get
        {
            // The FAQ link text is formatted into the description; the no-PSD sentence is added
            // only when a cached template exists.
            var hintText = string.Format(PhotoTestTool2.Properties.StringResources.RestoreDocumentFormDescription, PhotoTestTool2.Properties.StringResources.RestoreDocumentFormFaqLinkText);
            if (commons.CachedTemplateAvailable)
            {
                hintText += PhotoTestTool2.Properties.StringResources.RestoreDocumentFormDescriptionNoPsd;
            }
            return hintText;
        }
    }

    /// <summary>
    /// True when every stored entry whose type was requested points to an existing file; other
    /// entries are ignored. For example, with VERTICAL requested and its path missing on disk, the
    /// result stays false until that file exists. A requested type with no entry at all is not
    /// checked here.
    /// </summary>
    [Export("ContinueWithPsdEnabled")]
    private bool ContinueWithPsdEnabled => DocPaths.All(x => !commons.docsToFind.Contains(x.Key) || File.Exists(x.Value));

    [Export("ContinueWithoutPsdEnabled")]
    private bool ContinueWithoutPsdEnabled
    {
        get => continueWithoutPsdEnabled;
        // SetProperty raises the change notification that bound controls need when this flag
        // changes.
        set => this.SetProperty(ref continueWithoutPsdEnabled, value);
    }

    [Outlet]
    private AppKit.NSSegmentedControl SourceDocumentActionSegmentedControl { get; set; }

    [Action("CancelAction:")]
    private void CancelAction(Foundation.NSObject sender)
    {
        // The results are set before PerformClose, because closing stops the modal loop and the
        // caller reads them right after.
        ProceedWithoutPsd = false;
        DialogResult = SystemDialogs.UserResponse.No;
        Window.PerformClose(this);
    }

    [Action("ContinueWithoutPsdAction:")]
    private void ContinueWithoutPsdAction(Foundation.NSObject sender)
    {
        ProceedWithoutPsd = true;
        DialogResult = SystemDialogs.UserResponse.Yes;
        Window.PerformClose(this);
    }

    [Action("ContinueWithPsdAction:")]
    private void ContinueWithPsdAction(Foundation.NSObject sender)
    {
        try
        {
            // The window closes only when the helper accepts every path; otherwise it stays open
            // for further edits.
            if (commons.AllDocsValid(DocPaths.Values))
            {
                ProceedWithoutPsd = false;
                DialogResult = SystemDialogs.UserResponse.Yes;
                Window.PerformClose(this);
            }
        }
        catch (Exception)
        {
            // Closing first ends the modal loop, so rethrowing does not leave a blocked modal
            // window behind.
            Window.PerformClose(this);
            throw;
        }
    }

    [Action("HelpClick:")]
    private void HelpClick(Foundation.NSObject sender)
    {
        commons.OpenFaqLink();
    }

    [Action("SelectHorizontalPath:")]
    private void SelectHorizontalPath(Foundation.NSObject sender)
    {
        ShowPathDialog(PhotoTestTool2.Project.Xml.Document.TYPE.HORIZONTAL);
    }

    [Action("SelectSquarePath:")]
    private void SelectSquarePath(Foundation.NSObject sender)
    {
        ShowPathDialog(PhotoTestTool2.Project.Xml.Document.TYPE.SQUARE);
    }

    [Action("SelectStoriesPath:")]
    private void SelectStoriesPath(Foundation.NSObject sender)
    {
        ShowPathDialog(PhotoTestTool2.Project.Xml.Document.TYPE.STORIES);
    }

    [Action("SelectUniversalPath:")]
    private void SelectUniversalPath(Foundation.NSObject sender)
    {
        ShowPathDialog(PhotoTestTool2.Project.Xml.Document.TYPE.UNIVERSAL);
    }

    [Action("SelectVerticalPath:")]
    private void SelectVerticalPath(Foundation.NSObject sender)
    {
        ShowPathDialog(PhotoTestTool2.Project.Xml.Document.TYPE.VERTICAL);
    }

    void ReleaseDesignerOutlets()
    {
        // Disposes the outlet once and clears it, so a repeated call skips it.
        if (SourceDocumentActionSegmentedControl is not null)
        {
            SourceDocumentActionSegmentedControl.Dispose();
            SourceDocumentActionSegmentedControl = null!;
        }
    }
}
