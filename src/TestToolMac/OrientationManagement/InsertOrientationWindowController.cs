/*
 * Runs a modal Cocoa window where the user picks a source orientation the template already has and
 * a destination orientation it lacks. When the source is Universal, the user also picks a rename
 * target. Each choice list is an exported array of NSComboItem shown through an array controller.
 * InitBindings feeds each controller's selection back into the Selected* properties, whose setters
 * rebuild the rename list and recompute which controls are enabled. ShowWindow blocks in a modal
 * loop until the window delegate reports the close. OK builds a CopySettings through the helper
 * and closes only if the helper accepts it; cancel leaves Result null.
 */
using System;
using System.Linq;

using AppKit;
using CocoaUtils;
using CoreUI;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.OrientationManager;
using static PhotoTestTool2.TemplateExport.TemplateOrientationFormHelper;
using SystemDialogs;
using CoreUI.GoogleAnalytics;

using TestToolMac.CocoaUtils;
namespace TestToolMac.OrientationManagement;

[Register(nameof(InsertOrientationWindowController))]
public class InsertOrientationWindowController : NSGaTrackedWindowController
{
    /// <summary>
    /// Every orientation except Empty. Distinct drops repeats where two enum names share one value,
    /// and the order follows Enum.GetValues.
    /// </summary>
    private static TemplateOrientation[] ALL_ORIENTATIONS =
        Enum.GetValues<TemplateOrientation>()
        .Distinct().Where(o => o != TemplateOrientation.Empty).ToArray();

    /// <summary>
    /// Held in a field; its Closed event is hooked up in WindowDidLoad to end the modal loop.
    /// </summary>
    readonly NSWinDelegate winDelegate = new NSWinDelegate();

    readonly TemplateInfo template;
    readonly TemplateOrientationFormHelper helper;

    /// <summary>
    /// Null until OK passes validation; cancel and a failed validation both reset it to null.
    /// </summary>
    public CopySettings? Result { get; private set; }

    //
    // Data
    //
    bool newPsd; [Export(nameof(NewPsd))] bool NewPsd
    {
        get => newPsd;
        set
        {
            this.SetProperty(ref newPsd, value);
            // Toggling the new-document option can fill in a default file name and changes whether
            // OK is allowed.
            UpdateButtonStates();
        }
    }
    bool newPsdEnabled; [Export(nameof(NewPsdEnabled))] bool NewPsdEnabled { get => newPsdEnabled; set => this.SetProperty(ref newPsdEnabled, value); }
    string newPsdName = string.Empty; [Export(nameof(NewPsdName))] string NewPsdName { get => newPsdName; set => this.SetProperty(ref newPsdName, value); }

    /// <summary>
    /// Each list is replaced as a whole, never edited in place, and index 0 always holds
    /// NSComboItem.EMPTY, meaning no choice.
    /// </summary>
    NSMutableArray<NSComboItem> sourceArray; [Export(nameof(SourceArray))]
    NSMutableArray<NSComboItem> SourceArray { get => sourceArray; set => this.SetProperty(ref sourceArray, value); }
    NSMutableArray<NSComboItem> destinationArray; [Export(nameof(DestinationArray))]
    NSMutableArray<NSComboItem> DestinationArray { get => destinationArray; set => this.SetProperty(ref destinationArray, value); }
    NSMutableArray<NSComboItem> renameArray; [Export(nameof(RenameArray))]
    NSMutableArray<NSComboItem> RenameArray { get => renameArray; set => this.SetProperty(ref renameArray, value); }

    NSComboItem selectedSource; [Export(nameof(SelectedSource))]
    public NSComboItem SelectedSource
    {
        get => selectedSource;
        set
        {
            this.SetProperty(ref selectedSource, value);

            // A non-empty source that is not Universal leaves the rename list as it is; only
            // Universal rebuilds it.
            if (!value.IsEmpty)
            {
                // Offers every orientation except Universal and the current destination, so with
                // destination Landscape neither Universal nor Landscape appears.
                if (value.Orientation!.WrappedEnumItem == TemplateOrientation.Universal)
                {
                    var targetOrientation = SelectedDestination.Orientation?.WrappedEnumItem;
                    var list = ALL_ORIENTATIONS
                        .Where(o => o != TemplateOrientation.Universal && o != targetOrientation)
                        .Select(o => new NSComboItem(o))
                        .ToList();
                    list.Insert(0, NSComboItem.EMPTY);
                    RenameArray = new NSMutableArray<NSComboItem>(list.ToArray());

                    // Resets to the empty entry, so any earlier rename choice is dropped.
                    renameArrayController.SelectionIndex = 0;
                }
            }
            else
            {
                // With no source the rename list shrinks to the single empty entry.
                RenameArray = new NSMutableArray<NSComboItem>(new[] { NSComboItem.EMPTY });
                renameArrayController.SelectionIndex = 0;
            }

            UpdateButtonStates();
        }
    }
    NSComboItem selectedDestination; [Export(nameof(SelectedDestination))]
    NSComboItem SelectedDestination
    {
        get => selectedDestination;
        set
        {
            this.SetProperty(ref selectedDestination, value);

            // The current rename choice is read before the list is replaced, so it can be selected
            // again in the rebuilt list.
            var targetOrientation = SelectedRename.Orientation?.WrappedEnumItem;

            // Unlike the source setter, this rebuild runs whatever the source is, and leaves out
            // the new destination.
            var list = ALL_ORIENTATIONS
                .Where(o => o != TemplateOrientation.Universal && o != value?.Orientation?.WrappedEnumItem)
                .Select(o => new NSComboItem(o))
                .ToList();
            list.Insert(0, NSComboItem.EMPTY);
            RenameArray = new NSMutableArray<NSComboItem>(list.ToArray());

            var selectionIndex = 0;
            if (targetOrientation.HasValue)
            {
                // Starts at 1 to skip EMPTY. If the old rename target is now the destination, it
                // is not in the list and the selection falls back to 0.
                for (int i = 1; i < list.Count; i++)
                {
                    var o = list[i].Orientation?.WrappedEnumItem;
                    if (o == targetOrientation.Value)
                    {
                        selectionIndex = i;
                        break;
                    }
                }
            }

            renameArrayController.SelectionIndex = (uint)selectionIndex;

            UpdateButtonStates();
        }
    }
    NSComboItem selectedRename; [Export(nameof(SelectedRename))]
    NSComboItem SelectedRename
    {
        get => selectedRename;
        set
        {
            this.SetProperty(ref selectedRename, value);
            UpdateButtonStates();
        }
    }

    bool renameEnabled; [Export(nameof(RenameEnabled))] bool RenameEnabled { get => renameEnabled; set => this.SetProperty(ref renameEnabled, value); }
    bool okButtonEnabled; [Export(nameof(OkButtonEnabled))] bool OkButtonEnabled { get => okButtonEnabled; set => this.SetProperty(ref okButtonEnabled, value); }

    /// <summary>
    /// Built once on first read and cached. It uses warningLabel's font size, so it needs the
    /// outlet to be connected.
    /// </summary>
    NSAttributedString warningText; [Export(nameof(WarningText))]
    NSAttributedString WarningText
    {
        get
        {
            if (warningText == null)
            {
                var attrs1 = new NSStringAttributes()
                {
                    Font = NSFont.BoldSystemFontOfSize(warningLabel.Font.PointSize),
                    UnderlineColor = NSColor.Text,
                    UnderlineStyle = 1
                };
                // Bold, underlined title followed by a line break; the message below it uses
                // default attributes with the link text put into its format slot.
                var attributedString1 = new NSAttributedString($"{PhotoTestTool2.Properties.StringResources.MBTitleWarning}!{Environment.NewLine}", attrs1);
                var attributedString2 = new NSMutableAttributedString(string.Format(PhotoTestTool2.Properties.StringResources.TemplateOrientationForm_HiddenLayerWarning, PhotoTestTool2.Properties.StringResources.TemplateOrientationForm_HiddenLayerWarningLinkText));

                var attributedStringValue = new NSMutableAttributedString();
                attributedStringValue.Append(attributedString1);
                attributedStringValue.Append(attributedString2);

                warningText = attributedStringValue;
            }
            return warningText;
        }
    }

    /// <summary>
    /// Connected from the nib when the window loads.
    /// </summary>
    [Outlet]
    NSArrayController destinationsArrayController { get; set; }
    [Outlet]
    NSObjectController mainObjectController { get; set; }
    [Outlet]
    NSArrayController renameArrayController { get; set; }
    [Outlet]
    NSArrayController sourcesArrayController { get; set; }
    [Outlet]
    NSTextField warningLabel { get; set; }

    //
    // Methods
    //
    [Action("cancelButtonAction:")]
    void cancelButtonAction(NSObject sender)
    {
        Result = null;
        Window.PerformClose(this);
    }
    [Action("HelpClick:")]
    void HelpClick(NSObject sender)
    {
        JoinDocumentsFormHelper.OpenHelpLink();
    }
    [Action("OkButtonAction:")]
    void OkButtonAction(NSObject sender)
    {
        // Pushes any pending edit, such as a half-typed file name, into the bound properties
        // before the result is built.
        mainObjectController.CommitEditing();

        Result = CreateResult();

        // On rejection the window stays open and Result is cleared, so the user can correct the
        // input.
        if (!helper.ValidateResult(Result))
        {
            Result = null;
            return;
        }

        Window.PerformClose(this);
    }
    /// <summary>
    /// Disposes each connected outlet and nulls it so it is not disposed twice.
    /// </summary>
    void ReleaseDesignerOutlets()
    {
        if (destinationsArrayController != null)
        {
            destinationsArrayController.Dispose();
            destinationsArrayController = null;
        }

        if (mainObjectController != null)
        {
            mainObjectController.Dispose();
            mainObjectController = null;
        }

        if (renameArrayController != null)
        {
            renameArrayController.Dispose();
            renameArrayController = null;
        }

        if (sourcesArrayController != null)
        {
            sourcesArrayController.Dispose();
            sourcesArrayController = null;
        }

        if (warningLabel != null)
        {
            warningLabel.Dispose();
            warningLabel = null;
        }
    }

    //strongly typed window accessor
    public override InsertOrientationWindow Window => (InsertOrientationWindow)base.Window;

    #region Constructors
    #nullable disable
    /// <summary>
    /// Runtime constructors; only the constructor taking a TemplateInfo sets template and helper.
    /// </summary>
    public InsertOrientationWindowController(NativeHandle handle) : base(handle)
        => Initialize();
    [Export("initWithCoder:")]
    public InsertOrientationWindowController(NSCoder coder) : base(coder)
        => Initialize();
    #nullable enable
    /// <summary>
    /// Loads the InsertOrientationWindow nib; a null template throws at once.
    /// </summary>
    public InsertOrientationWindowController(TemplateInfo templateInfo, string? projectName) : base("InsertOrientationWindow")
    {
        this.template = templateInfo ?? throw new ArgumentNullException(nameof(templateInfo));
        this.helper = new TemplateOrientationFormHelper(template, projectName, AppDelegate.UserInteractionProvider);

        Initialize();
    }
    #endregion

    //shared initialization code
    void Initialize()
    {
    }

    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
    }
    /// <summary>
    /// Blocks in RunModalForWindow until WinDelegate_Closed calls StopModal, so a caller can read
    /// Result as soon as this returns.
    /// </summary>
    public override void ShowWindow(NSObject sender)
    {
        base.ShowWindow(sender);
        NSApplication.SharedApplication.RunModalForWindow(this.Window);
    }

    /// <summary>
    /// Bindings are set up before the lists are filled, so selection changes reach the Selected*
    /// setters. RenameArray is filled first because those setters replace it and set its selection.
    /// </summary>
    public override void WindowDidLoad()
    {
        base.WindowDidLoad();

        Window.Delegate = winDelegate;
        winDelegate.Closed += WinDelegate_Closed;
        InitBindings();

        RenameArray = new NSMutableArray<NSComboItem>(new[] { NSComboItem.EMPTY });

        // Sources are orientations the template has, Universal included; destinations are ones it
        // lacks, never Universal.
        var list = ALL_ORIENTATIONS
            .Where(o => template.HasOrientation(o))
            .Select(o => new NSComboItem(o))
            .ToList();
        list.Insert(0, NSComboItem.EMPTY);
        SourceArray = new NSMutableArray<NSComboItem>(list.ToArray());

        var list2 = ALL_ORIENTATIONS
            .Where(o => !template.HasOrientation(o) && o != TemplateOrientation.Universal)
            .Select(o => new NSComboItem(o))
            .ToList();
        list2.Insert(0, NSComboItem.EMPTY);
        DestinationArray = new NSMutableArray<NSComboItem>(list2.ToArray());

        // A count of 2 means one real option besides EMPTY, so it is selected for the user.
        if (list.Count == 2)
        {
            sourcesArrayController.SelectionIndex = 1;
        }
        if (list2.Count == 2)
        {
            destinationsArrayController.SelectionIndex = 1;
        }

        // The helper decides both the default for creating a new document and whether the user may
        // change it.
        var (create, enabled) = helper.GetNewDocumentUiState();
        this.NewPsd = create;
        this.NewPsdEnabled = enabled;

        UpdateButtonStates();
    }

    private void InitBindings()
    {
        // selection.self binds each property to the object currently selected in its controller.
        Bind((NSString)this.GetExportName<InsertOrientationWindowController, NSComboItem>(x => x.SelectedSource), sourcesArrayController, "selection.self", null);
        Bind((NSString)this.GetExportName<InsertOrientationWindowController, NSComboItem>(x => x.SelectedDestination), destinationsArrayController, "selection.self", null);
        Bind((NSString)this.GetExportName<InsertOrientationWindowController, NSComboItem>(x => x.SelectedRename), renameArrayController, "selection.self", null);
    }
    private void WinDelegate_Closed(object? sender, EventArgs e)
    {
        NSApplication.SharedApplication.StopModal();
    }

    /// <summary>
    /// Renaming applies only to a Universal source. OK needs a source, a destination, a rename
    /// target when renaming is on, and a non-empty file name when a new document is requested. For
    /// example, Universal to Landscape with no rename target keeps OK disabled.
    /// </summary>
    void UpdateButtonStates()
    {
        SetDefaultNewDocFilenameIfRequired();

        var hasOrientation1 = SelectedSource != null && !SelectedSource.IsEmpty;
        var hasOrientation2 = SelectedDestination != null && !SelectedDestination.IsEmpty;
        var hasRename = SelectedRename != null && !SelectedRename.IsEmpty;

        RenameEnabled =
            hasOrientation1 &&
            SelectedSource.Orientation?.WrappedEnumItem == TemplateOrientation.Universal;

        var fileName = helper.GetNewDocFileName(NewPsdName);

        OkButtonEnabled =
            hasOrientation1 && hasOrientation2 &&
            (!RenameEnabled || hasRename) &&
            (!NewPsd || fileName.Length > 0);
    }

    /// <summary>
    /// Does nothing unless a new document is requested. A null from the helper keeps the name the
    /// user typed. The NewPsdName setter does not call back into UpdateButtonStates, so this cannot
    /// recurse.
    /// </summary>
    void SetDefaultNewDocFilenameIfRequired()
    {
        if (!NewPsd)
            return;

        var fn = helper.GetNewDocFileName(NewPsdName);
        var newFn = helper.GetDefaultNewDocFilename(fn, SelectedSource.item, SelectedDestination.item);

        if (newFn != null)
            NewPsdName = newFn;
    }
    private CopySettings CreateResult()
    {
        // Passes the underlying ComboItem values, so an unchosen rename goes through as the empty
        // item.
        return helper.CreateResult(SelectedSource.item, SelectedDestination.item, SelectedRename.item, NewPsd, helper.GetNewDocFileName(NewPsdName));
    }

    /// <summary>
    /// NSObject wrapper around a ComboItem so Cocoa bindings can read Name and Orientation through
    /// KVC.
    /// </summary>
    [Register("InsertOrientationWindowControllerNSComboItem")]
    public class NSComboItem : NSObject
    {
        public readonly ComboItem item;

        private NSComboItem() => item = ComboItem.EMPTY;
        public NSComboItem(TemplateOrientation orientation) => item = new(orientation);

        [Export("Name")]
        public string Name => item.Name;
        [Export("Orientation")]
        public NSEnumWrapper<TemplateOrientation>? Orientation => item.Orientation.HasValue ? NSEnumWrapper.Create(item.Orientation.Value) : null;

        public bool IsEmpty => item.IsEmpty;
        /// <summary>
        /// Single shared empty entry placed at index 0 of every list.
        /// </summary>
        public static NSComboItem EMPTY = new();
    }
}
