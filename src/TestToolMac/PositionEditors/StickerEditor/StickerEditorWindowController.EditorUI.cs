/*
 * Connects the sticker editor window's Cocoa controls (outlets, actions and exported properties)
 * to the `editor` object and to `CurrentControl`. Button, checkbox and menu actions mostly raise
 * events (`PreviewButtonClick`, `CancelProgressClick`, `PositionChanged`,
 * `AutoPreviewAllowedChanged`) or forward straight to `editor`. Position, rotation and size
 * queries pass through to `CurrentControl`. Changing `PositionMode` gives the new mode to
 * `editor`, switches the position tab, relabels the size controls, rechecks the mode menu and
 * rebuilds the face-feature list. The OK button closes the window only after pending edits commit,
 * the current position view agrees and `editor.Save` succeeds.
 */
using AppKit;
using ControlLibrary.Sprite;
using ControlLibraryMac.PanAndZoomImageUI;
using CoreGraphics;
using Foundation;
using PhotoTestTool2;
using PhotoTestTool2.CustomUI.MenuDescriptor;
using static PhotoTestTool2.Methods.SQMethodRasterization;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.StickerEditor;
using PhotoTestTool2.Properties;
using SpriteLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using TestToolMac.CustomUI.ModalTypeEditor;
using TestToolMac.PanAndZoomImageUI;
using TestToolMac.PositionEditors.Internals;
using TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog;
using static PhotoTestTool2.PositionEditors.PositionEditorCommons<PhotoTestTool2.Methods.SQMethodRasterization.EditableParams>;
using PositionChangedEventArgs = ControlLibrary.Sprite.PositionChangedEventArgs;

namespace TestToolMac.PositionEditors.StickerEditor;
[Register(nameof(StickerEditorWindowController))]
public partial class StickerEditorWindowController : NSModalEditorWindowController, IStickerPositionEditorUI, INSMenuValidation
{
    /// <summary>
    /// Raised whenever the autopreview checkbox is toggled; it carries no state, so listeners must
    /// read the checkbox value themselves.
    /// </summary>
    public event EventHandler AutoPreviewAllowedChanged;

    [Export(nameof(PreviewButtonVisible))]
    public bool PreviewButtonVisible
    {
        get
        {
            return previewButtonVisible;
        }
        set
        {
            // The backing field is updated through SetProperty first, then both layout constraints
            // follow the same flag.
            this.SetProperty(ref previewButtonVisible, value);
            // spacing constrains are ambiguous unless this
            previewCancelButtonZeroWidthConstrain.Active = value;
            previewProgressDistanceConstrain.Active = value;
        }
    }

    /// <summary>
    /// Every index counts as visible, even a column that OnPreviewStackBoundsChanged has hidden
    /// because the window is narrow.
    /// </summary>
    public bool IsPreviewVisible(int index)
    {
        return true;
    }

    [Action("AutopreviewCheckboxAction:")]
    void AutopreviewCheckboxAction(NSObject sender)
    {
        AutoPreviewAllowedChanged?.Invoke(this, EventArgs.Empty);
    }

    public void SetPreview(int index, string imagePath, string? imageText = null)
    {
        var previewImageView = GetImageViewByIndex(index);
        // An empty or whitespace path keeps the current image; otherwise the old image is disposed
        // before the new one replaces it.
        if (!string.IsNullOrWhiteSpace(imagePath))
        {
            previewImageView.Image?.Dispose();
            previewImageView.Image = new NSImage(imagePath);
        }
        // A null text leaves the caption unchanged, while an empty string is still assigned and
        // clears it.
        if (imageText != null)
            previewImageView.Text = imageText;
    }

    public void FitPreview(int index)
    {
        var view = GetImageViewByIndex(index);
        view.ZoomToFit();
    }

    public void ProgressStep()
    {
        // Each step adds one, and the setter rejects values above 6, so a seventh step after a
        // reset to 0 throws.
        ProcessingProgressBarValue += 1;
    }

    public List<PositionPoint> GetWeighedPosition()
    {
        return CurrentControl.GetWeighedPosition();
    }

    public StickerPosition GetPosition()
    {
        return CurrentControl.GetPosition();
    }

    public void SetPosition(List<PositionPoint> selectedPoints, Point aimPosition)
    {
        // Only each point's facePoint is passed, and size base and rotation go in as null, unlike
        // UpdateSettingsFromEditableParams, which supplies both.
        CurrentControl.SetPosition(selectedPoints.Select(x => x.facePoint), aimPosition, null, null);
    }

    public void ResetPosition()
    {
        CurrentControl.ResetPosition();
    }

    [Export(nameof(ProcessingProgressBarValue))]
    public int ProcessingProgressBarValue
    {
        get => processingProgressBarValue;
        set
        {
            // The accepted range is 0 to 6 inclusive; for example, setting 7 throws before
            // SetProperty runs, so the previous value stays.
            ArgumentOutOfRangeException.ThrowIfLessThan(value, 0, nameof(ProcessingProgressBarValue));
            ArgumentOutOfRangeException.ThrowIfGreaterThan(
                value,
                6,
                nameof(ProcessingProgressBarValue));
            this.SetProperty(ref processingProgressBarValue, value);
        }
    }

    [Export(nameof(ProcessingProgressBarVisible))]
    public bool ProcessingProgressBarVisible
    {
        get
        {
            return processingProgressBarVisible;
        }
        set
        {
            this.SetProperty(ref processingProgressBarVisible, value);
        }
    }

    [Export(nameof(CancelProgressButtonVisible))]
    public bool CancelProgressButtonVisible
    {
        get
        {
            return cancelProgressButtonVisible;
        }
        set
        {
            this.SetProperty(ref cancelProgressButtonVisible, value);
        }
    }

    [Export(nameof(CancelProgressButtonEnabled))]
    public bool CancelProgressButtonEnabled
    {
        get
        {
            return cancelProgressButtonEnabled;
        }
        set
        {
            this.SetProperty(ref cancelProgressButtonEnabled, value);
        }
    }

    public event EventHandler<PositionChangedEventArgs> PositionChanged;
    public event EventHandler PreviewButtonClick;
    public event EventHandler CancelProgressClick;

    [Action("ObjectsFilterMenuAction:")]
    void ObjectsFilterMenuAction(NSObject sender)
    {
        // modal dialog
        using (var window = new ObjectsFilterWindowController(editor))
        {
            // ShowWindow returns only when the dialog closes; PositionChanged is then raised with
            // false whatever the user did in it.
            window.ShowWindow(this);
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
        }
    }

    /// <summary>
    /// Holds the cleanup handle returned for the previous fill, so a refill disposes it before the
    /// menu is rebuilt; items route to MenuItemAction.
    /// </summary>
    internal IDisposable? copyMenuCleanup;
    public void FillCopyFromMenu(MenuDescriptor menuDescriptor)
    {
        copyMenuCleanup?.Dispose();
        copyMenuCleanup = MenuHelper.UpdateMenuFromDescriptor(CopyFromMenu, menuDescriptor, new ObjCRuntime.Selector(this.GetExportName(nameof(MenuItemAction))));
    }

    /// <summary>
    /// Same pattern as copyMenuCleanup, for the additional-layers menu.
    /// </summary>
    internal IDisposable? showMoreMenuCleanup;
    public void FillAdditionalLayersMenu(MenuDescriptor menuDescriptor)
    {
        showMoreMenuCleanup?.Dispose();
        showMoreMenuCleanup = MenuHelper.UpdateMenuFromDescriptor(ShowMoreMenu, menuDescriptor, new ObjCRuntime.Selector(this.GetExportName(nameof(MenuItemAction))));
    }

    [Export(nameof(DrawBordersAndAimCheckboxChecked))]
    public bool DrawBordersAndAimCheckboxChecked
    {
        get
        {
            return drawBordersAndAimCheckboxChecked;
        }
        set
        {
            this.SetProperty(ref drawBordersAndAimCheckboxChecked, value);
            // Every change of the checkbox asks the editor to rerun the preview, subject to the
            // editor's own allowance check.
            editor.DoPreviewIfAllowed();
        }
    }

    public void UpdateSettingsFromEditableParams(EditableParams editableParams)
    {
        // PositionMode is set first because a real mode change rebuilds
        // faceFeaturesArrayController and resets FaceFeature; the feature lookup below then
        // searches the new list.
        PositionMode = editableParams.PositionMode;
        CenterOffsetX = editableParams.SpriteCenterOffset.X;
        // The UI shows Y with the opposite sign, so a stored offset Y of 5 appears as
        // CenterOffsetY −5.
        CenterOffsetY = -editableParams.SpriteCenterOffset.Y;
        // First throws InvalidOperationException if no listed feature matches the stored one.
        FaceFeature = faceFeaturesArrayController.ArrangedObjects().Cast<NSFaceFeature>().First(x => x.Value == editableParams.Size.Feature);
        FaceSize = editableParams.Size.Value;
        CurrentControl.SetPosition(editableParams.Position, editableParams.InnerRectPoint, editableParams.Size.SizeBase, editableParams.Rotation);
    }

    public string? FaceFeaturesSelectedItem
    {
        get
        {
            return FaceFeature.Value.GetFriendlyName();
        }
        set
        {
            // The friendly name is converted back to the enum value; First throws if the current
            // list lacks that feature.
            var matchingFeature = value.GetValueByFriendlyName<FaceFeature>();
            FaceFeature = faceFeaturesArrayController.ArrangedObjects().Cast<NSFaceFeature>().First(x => x.Value == matchingFeature);
        }
    }
    public event EventHandler? SizeValueChanged;
    public decimal SizeValue
    {
        get => FaceSize;
        // The decimal-to-uint cast drops fractions (12.7 becomes 12) and throws OverflowException
        // for negative values.
        set => FaceSize = (uint)value;
    }

    public event EventHandler? CenterOffsetValueChanged;

    public (decimal, decimal) CenterOffset
    {
        get
        {
            // The values are returned as shown, so Y keeps the sign flipped in
            // UpdateSettingsFromEditableParams.
            return (CenterOffsetX, CenterOffsetY);
        }
    }

    PositionModeEnum positionMode;
    public PositionModeEnum PositionMode
    {
        get
        {
            return positionMode;
        }
        set
        {
            // Only a real change runs HandlePositionModeChange; assigning the same mode keeps the
            // current feature selection.
            if (PositionMode != value)
            {
                positionMode = value;
                HandlePositionModeChange(value);
            }
        }
    }

    public Tuple<FacePoint, FacePoint> GetRotation()
    {
        return CurrentControl.GetRotation();
    }

    public SpriteSize GetSize()
    {
        // Combines the control's size base with the window's mode, selected feature and FaceSize.
        var sizeBase = CurrentControl.GetSize();
        return new SpriteSize
        {
            Feature = FaceFeature.Value,
            PositionMode = PositionMode,
            SizeBase = sizeBase,
            Value = FaceSize
        };
    }

    [Export(nameof(PositionViewSelectedTabIndex))]
    int PositionViewSelectedTabIndex
    {
        get
        {
            return positionViewSelectedTabIndex;
        }
        set
        {
            this.SetProperty(ref positionViewSelectedTabIndex, value);
        }
    }

    void UpdatePositionModeMenu()
    {
        // Unchecks every item wired to PositionModeMenuAction, leaving other items alone, then
        // checks the item whose identifier maps to the current mode; First throws if either lookup
        // finds nothing.
        positionModeMenu.Submenu.Items
            .Where(x => (x.Action?.Name ?? string.Empty) == this.GetActionName(nameof(PositionModeMenuAction)))
            .ToList().ForEach(x => x.State = NSCellStateValue.Off);
        var identifierToSelect = identifier2positionMode.First(x => x.Value == PositionMode).Key;
        positionModeMenu.Submenu.Items
            .First(x => x.Identifier == identifierToSelect).State = NSCellStateValue.On;
    }

    [Export("MenuItemAction:")]
    public void MenuItemAction(NSMenuItem sender)
    {
        MenuHelper.MenuItemAction(sender);
    }

    bool INSMenuValidation.ValidateMenuItem(NSMenuItem menuItem)
    {
        // The object filter is enabled only in Tattoo or Skeleton mode; every other menu item
        // stays enabled.
        if (menuItem.Identifier == "objectFilter")
        {
            return PositionMode == PositionModeEnum.Tattoo || PositionMode == PositionModeEnum.Skeleton;
        }
        return true;
    }

    void HandlePositionModeChange(PositionModeEnum newMode)
    {
        // The editor gets the mode first; editor.FaceFeatures is read near the end of this method,
        // after that assignment.
        editor.PositionMode = newMode;
        string bindingName;
        // Each mode picks a tab index from 0 to 3 and the NSFaceFeature caption the popup binds
        // to; only Sticker and Skeleton reset fields in EditableParamsCopy.
        if (newMode == PositionModeEnum.Sticker)
        {
            PositionViewSelectedTabIndex = 0;
            bindingName = typeof(NSFaceFeature).GetExportName(nameof(NSFaceFeature.FaceCaption));
            lblFaceSizePercentsOf.StringValue = StringResources.SpriteFormLabelPercentFrom;
            lblFaceFeatureSize.Title = StringResources.SpriteFormLabelFaceFeatureSize;
            // Sticker mode clears the object index to −1, resets the animal type and turns
            // detection failures back on.
            editor.EditableParamsCopy.ObjectIndex = -1;
            editor.EditableParamsCopy.AnimalType = default;
            editor.EditableParamsCopy.FailOnDetectionErrors = true;
        }
        else if (newMode == PositionModeEnum.Skeleton)
        {
            PositionViewSelectedTabIndex = 1;
            bindingName = typeof(NSFaceFeature).GetExportName(nameof(NSFaceFeature.SkeletonCaption));
            lblFaceSizePercentsOf.StringValue = "%";
            lblFaceFeatureSize.Title = StringResources.SpriteFormLabelSkeletonSize;
            editor.EditableParamsCopy.AnimalType = default;
        }
        else if (newMode == PositionModeEnum.Tattoo)
        {
            PositionViewSelectedTabIndex = 2;
            bindingName = typeof(NSFaceFeature).GetExportName(nameof(NSFaceFeature.SkeletonCaption));
            lblFaceSizePercentsOf.StringValue = "%";
            lblFaceFeatureSize.Title = StringResources.SpriteFormLabelSkeletonSize;
        }
        else if (newMode == PositionModeEnum.SpriteAnimal)
        {
            PositionViewSelectedTabIndex = 3;
            bindingName = typeof(NSFaceFeature).GetExportName(nameof(NSFaceFeature.SkeletonCaption));
            lblFaceSizePercentsOf.StringValue = "%";
            lblFaceFeatureSize.Title = StringResources.SpriteFormLabelSkeletonSize;
        }
        else
        {
            // When this throws, editor.PositionMode and the positionMode field already hold the
            // new value, but the menu, tab and feature list are not updated.
            throw new ArgumentOutOfRangeException(nameof(newMode), "unknown position mode");
        }

        UpdatePositionModeMenu();
        // The list is rebuilt from editor.FaceFeatures, the popup is rebound to the chosen caption
        // key and the first entry is selected; First throws if the editor returns no features.
        faceFeaturesArrayController.Clear();
        faceFeaturesArrayController.AddObjects(NSArray<NSFaceFeature>.FromNSObjects(editor.FaceFeatures.Select(x => new NSFaceFeature(x)).ToArray()));
        faceFeaturePopupButton.Bind((NSString)"contentValues", faceFeaturesArrayController, $"arrangedObjects.{bindingName}", null);
        FaceFeature = (NSFaceFeature)faceFeaturesArrayController.ArrangedObjects().First();
    }

    [Action("PositionModeMenuAction:")]
    void PositionModeMenuAction(NSMenuItem sender)
    {
        // This rechecks the old mode; if the mode then changes, HandlePositionModeChange calls it
        // again for the new one.
        UpdatePositionModeMenu();
        // The sender's identifier must be a key of identifier2positionMode, otherwise the
        // dictionary lookup throws KeyNotFoundException.
        PositionMode = identifier2positionMode[sender.Identifier!];
        PositionChanged?.Invoke(this, new PositionChangedEventArgs(false));
    }

    [Action("CenterOffsetResetAction:")]
    void CenterOffsetResetAction(NSObject sender)
    {
        // Resets both offset components to zero; no preview call or event is raised here.
        CenterOffsetX = CenterOffsetY = 0;
    }

    [Action("FaceFeaturesSelectionChanged:")]
    void FaceFeaturesSelectionChanged(NSObject sender)
    {
        // The newly selected feature is written into the editor's working copy before the preview
        // reruns, so the preview uses it.
        editor.EditableParamsCopy.Size.Feature = FaceFeature.Value;
        editor.DoPreviewIfAllowed();
    }

    [Action("PreviewButtonAction:")]
    void PreviewButtonAction(NSObject sender)
    {
        PreviewButtonClick?.Invoke(this, EventArgs.Empty);
    }

    [Action("CancelPreviewButtonAction:")]
    void CancelPreviewButtonAction(NSObject sender)
    {
        CancelProgressClick?.Invoke(this, EventArgs.Empty);
    }

    [Action("ToggleGroupsSidebarAction:")]
    void ToggleGroupsSidebarAction(NSObject sender)
    {
        // Toggles the group sidebar's hidden state on each invocation.
        groupSidebarView.Hidden = !groupSidebarView.Hidden;
    }

    /// <summary>
    /// Tricky part of code which makes preview responsive
    /// </summary>
    void OnPreviewStackBoundsChanged(object sender, NSNotificationEventArgs e)
    {
        // Widths below 1000 hide column 2 and below 600 also hide column 1; heights below 600 hide
        // the last row. For example, 800×700 hides only column 2.
        var size = previewVerticalStack.Bounds.Size;
        void HideColumn(int maxWidth, int columnIdxToHide)
        {
            var hidden = size.Width < maxWidth;
            foreach (var row in previewRows)
                row.ArrangedSubviews[columnIdxToHide].Hidden = hidden;
        }

        HideColumn(1000, 2);
        HideColumn(600, 1);
        previewLastRow.Hidden = size.Height < 600;
    }

    [Action("cancelButtonAction:")]
    void cancelButtonAction(NSObject sender)
    {
        Close(SystemDialogs.UserResponse.Cancel);
    }

    protected override void Close(SystemDialogs.UserResponse dialogResult)
    {
        // Marks that the close came from the dialog's own buttons before the base class closes the
        // window.
        closedByButtons = true;
        base.Close(dialogResult);
    }

    [Action("okButtonAction:")]
    void okButtonAction(NSObject sender)
    {
        // Three gates run in order: commit pending edits in bound fields, let the current position
        // view veto, then save. A false result from any of them keeps the window open.
        if (!mainObjectController.CommitEditing())
            return;
        if (!CurrentControl.BeforeClose())
            return;
        if (editor.Save())
            Close(SystemDialogs.UserResponse.OK);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // The two menu cleanup handles are set to null so a repeated Dispose does not dispose
            // them twice.
            editor?.Dispose();
            StickerImage?.Dispose();
            winDelegate?.Dispose();
            copyMenuCleanup?.Dispose();
            copyMenuCleanup = null;
            showMoreMenuCleanup?.Dispose();
            showMoreMenuCleanup = null;
            previewStackBoundsChangedObserver?.Dispose();
            _disposed = true;
        }
        base.Dispose(disposing);
    }

    [Outlet]
    SpriteAnimalFaceView animalFacePositionView { get; set; }

    [Outlet]
    NSMenuItem CopyFromMenu { get; set; }

    [Outlet]
    NSPopUpButton faceFeaturePopupButton { get; set; }

    /// <summary>
    /// Rebuilt on every position-mode change; FaceFeature and FaceFeaturesSelectedItem look up
    /// entries in its arranged objects.
    /// </summary>
    [Outlet]
    NSArrayController faceFeaturesArrayController { get; set; }

    [Outlet]
    SpriteFaceViewWithoutCenters facePositionView { get; set; }

    [Outlet]
    StickersGroupSidebarView groupSidebarView { get; set; }

    [Outlet]
    NSBox lblFaceFeatureSize { get; set; }

    [Outlet]
    NSTextField lblFaceSizePercentsOf { get; set; }

    [Outlet]
    NSObjectController mainObjectController { get; set; }

    [Outlet]
    NSMenuItem positionModeMenu { get; set; }

    /// <summary>
    /// This constraint and previewProgressDistanceConstrain are switched on and off together with
    /// PreviewButtonVisible.
    /// </summary>
    [Outlet]
    NSLayoutConstraint previewCancelButtonZeroWidthConstrain { get; set; }

    [Outlet]
    NSStackView previewFirstRow { get; set; }

    [Outlet]
    NSStackView previewLastRow { get; set; }

    [Outlet]
    NSLayoutConstraint previewProgressDistanceConstrain { get; set; }

    /// <summary>
    /// OnPreviewStackBoundsChanged reads this view's bounds to decide which preview columns and
    /// rows to hide.
    /// </summary>
    [Outlet]
    NSStackView previewVerticalStack { get; set; }

    [Outlet]
    PanAndZoomImageView previewView0 { get; set; }

    [Outlet]
    PanAndZoomImageView previewView1 { get; set; }

    [Outlet]
    PanAndZoomImageView previewView2 { get; set; }

    [Outlet]
    PanAndZoomImageView previewView3 { get; set; }

    [Outlet]
    PanAndZoomImageView previewView4 { get; set; }

    [Outlet]
    PanAndZoomImageView previewView5 { get; set; }

    [Outlet]
    NSMenuItem ShowMoreMenu { get; set; }

    [Outlet]
    SpriteSkeletonView skeletonPositionView { get; set; }

    [Outlet]
    PanAndZoomImageViewWithAim stickerImageView { get; set; }

    [Outlet]
    SpriteTattooFaceView tattooPositionView { get; set; }
}
