/*
 * Runs a modal dialog that collects the settings for a new project and, on OK, turns them into
 * ProjectOptions and sets DialogResult. The controls are tied to exported properties through Cocoa
 * bindings, and these properties store their values through SetProperty.
 * keyPathsForValuesAffectingValueForKey tells observers which derived keys to re-read when the
 * flags behind them change. ShowWindow blocks in a modal loop that ends when the window closes.
 * The OK handler commits pending edits, asks the helper to validate and supply a path and
 * subsizes, then builds the options and closes the window. The subsizes set is shared by the
 * UseSubsizes setter, the configure window and OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using AppKit;
using CocoaUtils;
using CoreUI;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using TestToolMac;
using TestToolMac.CocoaUtils;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;

namespace TestToolMac.ProjectEditors;

[Register("NewProjectDialogController")]
public class NewProjectDialogController : NSGaTrackedWindowController
{
    /// <summary>
    /// Only the TestTool constructor assigns this; the handle and coder constructors leave it null.
    /// </summary>
    private readonly NewProjectDlgHelper helper;
    /// <summary>
    /// The set is kept when UseSubsizes is turned off, so turning it back on reuses the earlier
    /// sizes instead of making defaults.
    /// </summary>
    private readonly HashSet<int> subsizes = new();
    /// <summary>
    /// Set by the auto-resize checkbox action so that OnProjectTypeChanged stops overriding the
    /// user's choice. It is cleared again when a project type forces auto-resize off.
    /// </summary>
    private bool IsAutoResizeChangedByUser;

    private NSEnumWrapper<PhotoTestTool2.Project.Xml.ProjectType> projectType;
    private bool useNewPSD;
    private bool useUniversalPSD;
    private bool verticalOrientationSelected;
    private bool horizontalOrientationSelected;
    private bool squareOrientationSelected;
    private bool storiesOrientationSelected;
    private bool useMultiplePSD;
    private bool useAutoResize;
    private int autoResizeValue;
    private bool transparency;
    private bool useAnimation;
    private bool useSubsizes;

    public SystemDialogs.UserResponse DialogResult { get; private set; } = SystemDialogs.UserResponse.Cancel;

    private readonly NSWinDelegate winDelegate = new();

    public NewProjectDialogController(NativeHandle handle) : base(handle)
    {
    }

    [Export("initWithCoder:")]
    public NewProjectDialogController(NSCoder coder) : base(coder)
    {
    }

    /// <summary>
    /// Setting ProjectType here already runs OnProjectTypeChanged, so the starting UseAutoResize
    /// follows whether the default type is Static. The resize value starts at the 200 minimum.
    /// </summary>
    public NewProjectDialogController(TestTool tool) : base("NewProjectDialog")
    {
        helper = new NewProjectDlgHelper(tool, AppDelegate.UserInteractionProvider);
        ProjectType = NSEnumWrapper.Create(default(PhotoTestTool2.Project.Xml.ProjectType));
        UseNewPSD = true;
        VerticalOrientationSelected = true;
        HorizontalOrientationSelected = true;
        SquareOrientationSelected = true;
        StoriesOrientationSelected = true;
        UseMultiplePSD = true;
        UseUniversalPSD = true;
        AutoResizeValue = AutoResizeMinValue;
    }

    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
    }

    public override NewProjectDialog Window => (NewProjectDialog)base.Window;

    public override void ShowWindow(NSObject sender)
    {
        base.ShowWindow(sender);
        // This call does not return until StopModal runs from the Closed handler set in
        // WindowDidLoad, so callers can read DialogResult and ProjectOptions right after
        // ShowWindow.
        NSApplication.SharedApplication.RunModalForWindow(Window);
    }

    public override void WindowDidLoad()
    {
        base.WindowDidLoad();
        Window.Delegate = winDelegate;
        // Closing by any route (Cancel, OK or the title bar) ends the modal loop. A title-bar
        // close keeps the Cancel default.
        winDelegate.Closed += (_, _) => NSApplication.SharedApplication.StopModal();

        psdSelectionView.UpdateDocumentsList(helper);

        // With no existing documents to choose, the dialog falls back to creating new PSDs.
        if (!Documents.Any())
        {
            UseNewPSD = true;
        }
        InitBindings();
    }

    private void InitBindings()
    {
        // ProjectType is bound in both directions so the view and this controller stay in step
        // whichever side changes.
        var gotoNumModelProp = this.GetExportName(x => x.ProjectType);
        var gotoNumViewModelProp = projectTypeView.GetExportName(x => x.SelectedProjectType);
        projectTypeView.Bind((NSString)gotoNumViewModelProp, this, gotoNumModelProp, null);
        this.Bind((NSString)gotoNumModelProp, projectTypeView, gotoNumViewModelProp, null);

        var enabledBindingOptions = new NSBindingOptions
        {
            ValueTransformerName = NSValueTransformer.BooleanTransformerName
        };
        // The document list's enabled state follows UseNewPSD through the named boolean value
        // transformer.
        psdSelectionView.Bind((NSString)"enabled", this, this.GetExportName(x => x.UseNewPSD), enabledBindingOptions);
    }

    /// <summary>
    /// Declares derived keys for KVO. UseAutoResize and UseAutoResizeEnabled read ProjectType and
    /// UseAnimation. UseUniversalPSD's getter reads the four orientation flags. So each change to
    /// one of those also notifies observers of the dependent key.
    /// </summary>
    [Export("keyPathsForValuesAffectingValueForKey:")]
    public static NSSet keyPathsForValuesAffectingValueForKey(NSString key)
    {
        string GetKey(string varName) => typeof(NewProjectDialogController).GetExportName(varName);

        if ((string)key == GetKey(nameof(UseAutoResizeEnabled)) || (string)key == GetKey(nameof(UseAutoResize)))
        {
            return new NSSet(GetKey(nameof(ProjectType)), GetKey(nameof(UseAnimation)));
        }

        if ((string)key == GetKey(nameof(AutoResizeValue)))
        {
            return new NSSet(GetKey(nameof(UseAutoResize)));
        }

        if ((string)key == GetKey(nameof(UseUniversalPSD)))
        {
            return new NSSet(GetKey(nameof(VerticalOrientationSelected)), GetKey(nameof(HorizontalOrientationSelected)), GetKey(nameof(SquareOrientationSelected)), GetKey(nameof(StoriesOrientationSelected)));
        }

        return new NSSet();
    }

    /// <summary>
    /// A bound numeric field that the user empties sends nil. For the resize value, this restores
    /// 200 and turns auto-resize off instead of taking the base behavior.
    /// </summary>
    [Export("setNilValueForKey:")]
    public override void SetNilValueForKey(NSString key)
    {
        if ((string)key == this.GetExportName(x => x.AutoResizeValue))
        {
            SetValueForKey(NSNumber.FromInt32(this.AutoResizeMinValue), key);
            this.UseAutoResize = false;
        }
        else
        {
            base.SetNilValueForKey(key);
        }
    }

    // this property is with PascalCase, because it is used in public
    public ProjectCreationOptions ProjectOptions { get; private set; }

    private IEnumerable<DisplayedDocInfo> Documents => psdSelectionView.Documents.AsEnumerable().Select(x => x.Info);

    /// <summary>
    /// The hook runs after the new value is stored, so OnProjectTypeChanged sees the new type.
    /// </summary>
    [Export(nameof(ProjectType))]
    public NSEnumWrapper<PhotoTestTool2.Project.Xml.ProjectType> ProjectType { get => this.projectType; set { this.SetProperty(ref this.projectType, value); OnProjectTypeChanged(); } }

    [Export(nameof(UseNewPSD))]
    public bool UseNewPSD { get => this.useNewPSD; set => this.SetProperty(ref this.useNewPSD, value); }

    [Export(nameof(UseUniversalPSD))]
    public bool UseUniversalPSD
    {
        // Reports true whenever no orientation is checked. For example, all four unchecked gives
        // true even if the stored field is false.
        get => useUniversalPSD || (!VerticalOrientationSelected && !HorizontalOrientationSelected && !SquareOrientationSelected && !StoriesOrientationSelected);
        set
        {
            // Turning universal off while no orientation is checked would still read as true. So
            // all four orientations and multiple PSDs are re-checked first.
            if (!value && (!VerticalOrientationSelected && !HorizontalOrientationSelected && !SquareOrientationSelected && !StoriesOrientationSelected))
            {
                this.VerticalOrientationSelected = this.HorizontalOrientationSelected = this.SquareOrientationSelected = this.StoriesOrientationSelected = true;
                this.UseMultiplePSD = true;
            }
            this.SetProperty(ref this.useUniversalPSD, value);
        }
    }

    [Export(nameof(VerticalOrientationSelected))]
    public bool VerticalOrientationSelected { get => this.verticalOrientationSelected; set => this.SetProperty(ref this.verticalOrientationSelected, value); }

    [Export(nameof(HorizontalOrientationSelected))]
    public bool HorizontalOrientationSelected { get => this.horizontalOrientationSelected; set => this.SetProperty(ref this.horizontalOrientationSelected, value); }

    [Export(nameof(SquareOrientationSelected))]
    public bool SquareOrientationSelected { get => this.squareOrientationSelected; set => this.SetProperty(ref this.squareOrientationSelected, value); }

    [Export(nameof(StoriesOrientationSelected))]
    public bool StoriesOrientationSelected { get => this.storiesOrientationSelected; set => this.SetProperty(ref this.storiesOrientationSelected, value); }

    [Export(nameof(UseMultiplePSD))]
    public bool UseMultiplePSD { get => this.useMultiplePSD; set => this.SetProperty(ref this.useMultiplePSD, value); }

    /// <summary>
    /// Animation hides the stored choice without erasing it. Turning animation off restores the
    /// previous value.
    /// </summary>
    [Export(nameof(UseAutoResize))]
    private bool UseAutoResize { get => useAutoResize && !UseAnimation; set => this.SetProperty(ref this.useAutoResize, value); }

    /// <summary>
    /// Auto-resize can be edited only for types other than InGameAndMenu and MultiDoc, and only
    /// without animation.
    /// </summary>
    [Export(nameof(UseAutoResizeEnabled))]
    private bool UseAutoResizeEnabled => ProjectType.WrappedEnumItem != PhotoTestTool2.Project.Xml.ProjectType.InGameAndMenu && ProjectType.WrappedEnumItem != PhotoTestTool2.Project.Xml.ProjectType.MultiDoc && !UseAnimation;

    [Export(nameof(AutoResizeValue))]
    private int AutoResizeValue { get => autoResizeValue; set => this.SetProperty(ref this.autoResizeValue, value); }

    /// <summary>
    /// Fixed limit for the resize value. It is also the starting value and the value used when the
    /// field is cleared.
    /// </summary>
    [Export(nameof(AutoResizeMinValue))]
    private int AutoResizeMinValue => 200;

    [Export(nameof(AutoResizeMaxValue))]
    private int AutoResizeMaxValue => 10000;

    [Export(nameof(Transparency))]
    public bool Transparency { get => this.transparency; set => this.SetProperty(ref this.transparency, value); }

    [Export(nameof(UseAnimation))]
    public bool UseAnimation { get => this.useAnimation; set => this.SetProperty(ref this.useAnimation, value); }

    [Export("useSubsizes")]
    public bool UseSubsizes
    {
        get => useSubsizes;
        set
        {
            // Returning early on an unchanged value keeps the default subsizes from being
            // regenerated.
            if (value == useSubsizes)
            {
                return;
            }

            // The first enable with an empty set fills it with defaults derived from the selected
            // documents' min/max dimension. If the helper cannot compute that dimension, the
            // switch stays off.
            if (subsizes.Count == 0 && value)
            {
                if (helper.TryGetMinMaxDimOfSelectedDocs(Documents, UseNewPSD, out int minMaxDim))
                {
                    var defaults = SubsizesEditorHelper.MakeDefaults(minMaxDim);
                    subsizes.UnionWith(defaults);
                }
                else // something gone wrong
                {
                    value = false;
                }
            }

            this.SetProperty(ref this.useSubsizes, value);
        }
    }

    /// <summary>
    /// Custom stands for the universal PSD and is returned alone. Otherwise the checked flags are
    /// OR-ed onto Empty, so Vertical plus Square gives Vertical|Square. Empty is not returned,
    /// because with nothing checked UseUniversalPSD is true.
    /// </summary>
    private TemplateOrientation GetSelectedOrientations()
    {
        var selected = TemplateOrientation.Custom;

        if (UseUniversalPSD)
        {
            return selected;
        }

        selected = TemplateOrientation.Empty;
        if (VerticalOrientationSelected)
        {
            selected |= TemplateOrientation.Vertical;
        }
        if (HorizontalOrientationSelected)
        {
            selected |= TemplateOrientation.Horizontal;
        }
        if (SquareOrientationSelected)
        {
            selected |= TemplateOrientation.Square;
        }
        if (StoriesOrientationSelected)
        {
            selected |= TemplateOrientation.Stories;
        }

        return selected;
    }

    private ProjectCreationOptions ReadProjectOptions(string projectPath, ISet<int> newSubsizes)
    {
        var result = new ProjectCreationOptions();
        result.Path = projectPath;
        result.Type = (PhotoTestTool2.Project.Xml.ProjectType)ProjectType;
        result.Orientations = GetSelectedOrientations();
        // Multiple new documents apply only to per-orientation templates, never to a universal
        // one.
        result.MultipleNewDocuments = result.Orientations != TemplateOrientation.Custom && UseMultiplePSD;

        result.ExistingDocuments.Clear();
        // Existing documents are passed on only when the user chose them instead of new PSDs.
        if (!UseNewPSD)
        {
            foreach (var (type, info) in helper.GetSelectedDocuments(Documents))
            {
                result.ExistingDocuments.Add(type, info);
            }
        }

        result.Subsizes.Clear();
        // The subsizes come from the helper's result, not from the local set. Subsizes count as
        // enabled only if that result is non-empty.
        result.Subsizes.UnionWith(newSubsizes);
        result.SubsizesEnabled = UseSubsizes && newSubsizes.Count > 0;

        result.AutoResizeMinValue = AutoResizeValue;
        // Both the stored switch and its availability are required, so a MultiDoc project never
        // gets auto-resize.
        result.AutoResizeEnabled = UseAutoResize && UseAutoResizeEnabled;

        result.UseAnimation = UseAnimation;
        result.Transparency = Transparency;

        return result;
    }

    /// <summary>
    /// Unless the user has touched the checkbox, auto-resize follows whether the type is Static.
    /// MultiDoc and InGameAndMenu always force it off and clear the user flag, so the next type
    /// change applies the default again.
    /// </summary>
    private void OnProjectTypeChanged()
    {
        if (!IsAutoResizeChangedByUser)
        {
            UseAutoResize = ProjectType == PhotoTestTool2.Project.Xml.ProjectType.Static;
        }

        if (ProjectType == PhotoTestTool2.Project.Xml.ProjectType.MultiDoc || ProjectType == PhotoTestTool2.Project.Xml.ProjectType.InGameAndMenu)
        {
            UseAutoResize = false;
            IsAutoResizeChangedByUser = false;
        }
    }

    [Outlet] private NSObjectController mainObjectController { get; set; }

    [Outlet] private ProjectTypeView projectTypeView { get; set; }

    [Outlet] private PsdSelectionView psdSelectionView { get; set; }

    [Action("CancelBunnonAction:")]
    private void CancelBunnonAction(NSObject sender)
    {
        // Closing the window triggers StopModal through the window delegate.
        DialogResult = SystemDialogs.UserResponse.Cancel;
        Window.PerformClose(this);
    }

    [Action("ConfigureSubsizesClick:")]
    private void ConfigureSubsizesClick(NSObject sender)
    {
        // The subsizes set is handed to the configure window, and its result is read after
        // ShowWindow returns.
        using var controller = new SubsizesConfigureWindowController(subsizes);
        controller.ShowWindow(this);

        if (!controller.AcceptChanges)
        {
            return;
        }

        // The shared set changes only when the user accepts. Since the set is then non-empty or
        // the flag is false, the UseSubsizes setter does not add defaults over it.
        subsizes.Clear();
        subsizes.UnionWith(controller.Subsizes);
        UseSubsizes = subsizes.Any();
    }

    [Action("OkButtonAction:")]
    private void OkButtonAction(NSObject sender)
    {
        // Committing pushes pending field edits, such as a cleared resize value, through the
        // bindings before anything is read. A failed commit leaves the dialog open.
        if (!mainObjectController.CommitEditing())
        {
            return;
        }

        var result = helper.OkButtonAction(new NewProjectDlgHelper.DialogContent
        {
            UseNewPSD = UseNewPSD,
            Documents = Documents,
            UseSubsizes = UseSubsizes,
            Subsizes = subsizes,
        });

        // The helper validates and supplies the path. On failure the dialog stays open with the
        // user's choices intact.
        if (!result.Success)
        {
            return;
        }

        ProjectOptions = ReadProjectOptions(result.Path, result.Subsizes);

        DialogResult = SystemDialogs.UserResponse.Ok;
        Window.PerformClose(this);
    }

    [Action("UseAutoresizeAction:")]
    private void UseAutoresizeAction(NSObject sender)
    {
        IsAutoResizeChangedByUser = true;
    }

    /// <summary>
    /// Each outlet is disposed once and then nulled, so repeated calls skip those already released.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (projectTypeView != null)
        {
            projectTypeView.Dispose();
            projectTypeView = null;
        }

        if (psdSelectionView != null)
        {
            psdSelectionView.Dispose();
            psdSelectionView = null;
        }

        if (mainObjectController != null)
        {
            mainObjectController.Dispose();
            mainObjectController = null;
        }
    }
}
