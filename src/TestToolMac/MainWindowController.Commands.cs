/*
 * Commands and bindings of the main window controller. Menu actions for projects, layers,
 * orientations and frames mostly ask the user something, pass the work to Tool, and then update
 * the window. Orientation and frame changes that succeed clear the parsed template data and, when
 * needed, parse the document again. Property-change events from Tool go to OnTemplateUpdate or
 * OnProjectUpdate, which reset the template-upload and test-photo processing state. Processing
 * callbacks run on the main thread to rebuild the results tab while keeping the state of elements
 * that stay in it. KVO-exported properties, with their declared key dependencies, let bindings
 * follow the selected orientation, frame and layer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;

using Foundation;
using AppKit;
using Photoshop;
using UniformTypeIdentifiers;

using CocoaUtils;
using CoreUI;
using SystemDialogs;

using PhotoTestTool2;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Core;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;
using static PhotoTestTool2.PsAppStore;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.DataSavers;

using TestToolMac.CocoaUtils;
using TestToolMac.ProjectEditors;
using TestToolMac.TweenFramesDialog;

using static PhotoTestTool2.TestImageInfo;
using Layers = PhotoTestTool2.Entities.Layers;

namespace TestToolMac;

public partial class MainWindowController : CoreUI.GoogleAnalytics.NSGaTrackedWindowController
    , INSWindowDelegate, INSMenuValidation, MethodEditor.MethodEditor.IEditorChangeNotificationReceiver
    , IDetectorVersionProvider, IItemsProvider<TemplateImageLayerInfo>
    , IItemsProviderEx<GradientMap>, IItemsProvider<GradientMap> {

    /// <summary>
    /// Returns false if the user cancels the save prompt or does not confirm the dialog with Ok.
    /// Otherwise it returns the result of Tool.CreateProject, run inside ExecuteWithPsApplication.
    /// The lambda sets the captured res, so if the callback never runs the method returns false.
    /// </summary>
    public bool CreateProject() {
        if (Tool.ProposeProjectSaveIfNotSaved() == UserResponse.Cancel) {
            return false;
        }
        using NewProjectDialogController dialogController = new(Tool);
        dialogController.ShowWindow(this);
        if (dialogController.DialogResult != UserResponse.Ok) {
            return false;
        }
        // Options are read before the using declaration disposes the dialog controller at the end
        // of the method.
        var options = dialogController.ProjectOptions;
        var res = false;
        Tool.ExecuteWithPsApplication(application => {
            res = Tool.CreateProject(application, options);
        });
        return res;
    }

    /// <summary>
    /// When no path is given, a file picker filtered to the "pttp2" extension is shown and the
    /// first selected path is used. Cancelling either the save prompt or the picker returns false
    /// without opening anything.
    /// </summary>
    public bool OpenProject(string? path = null) {
        if (Tool.ProposeProjectSaveIfNotSaved() == UserResponse.Cancel) {
            return false;
        }
        if (path is null) {
            SelectFileToReadOptions selectOptions = new();
            selectOptions.SetFilter(new[] { "pttp2" }, true);
            // The null-conditional index gives null when the picker returns no array, and the type
            // pattern below turns that into a false return.
            var pathOrNull = UserInteractionProvider.SelectFileToRead(selectOptions)?[0];
            if (pathOrNull is not string newPath) {
                return false;
            }
            path = newPath;
        }
        return Tool.OpenProject(path);
    }

    public void SaveProject() {
        // The title is rebuilt after saving so it shows the project state after the save;
        // SaveProjectAs does the same.
        Tool.SaveProject(SaveMode.Save);
        UpdateWindowTitle();
    }

    public void SaveProjectAs() {
        Tool.SaveProject(SaveMode.SaveAs);
        UpdateWindowTitle();
    }

    public void ExportZip(PhotoTestTool2.Core.ZipExporter.PreviewGeneration previewGeneration) {
        // Export to zip starts only if template validation did not fail.
        if (!TestTool.ValidationIsFailed(ValidateTemplateBeforeProcessing())) {
            Tool.ExportTemplateToZip(previewGeneration);
        }
    }

    /// <summary>
    /// Each Insert command follows the same pattern: it opens the name dialog with a default name
    /// and a required prefix, and calls the Tool insert method only when a name was confirmed. The
    /// cropped figure uses the "FSQR" prefix and passes true; the uncropped one below uses "FSQ"
    /// and passes false.
    /// </summary>
    public void InsertFigureCropped() {
        if (TryGetLayerName(
            initialName: $"{UserImage.FigureCroppedDefaultName} {StringResources.MainFormFigureCroppedSuffix}",
            requiredPrefix: "FSQR", out string? name)) {
            Tool.InsertFigureLayer(name, true);
        }
    }

    public void InsertFigureWithoutCrop() {
        if (TryGetLayerName(
            initialName: UserImage.FigureDefaultName,
            requiredPrefix: "FSQ", out string? name)) {
            Tool.InsertFigureLayer(name, false);
        }
    }

    public void InsertFrame() {
        string fullName = $"{UserImage.FrameDefaultName} ({StringResources.BlankTemplatePutHere})";
        if (TryGetLayerName(initialName: fullName,
                            requiredPrefix: "SQ", out string? name)) {
            Tool.InsertFrameLayer(name);
        }
    }

    public void InsertFace() {
        // The face layer accepts two extra prefixes besides its default name, passed through to
        // the dialog as alternatePrefixes.
        if (TryGetLayerName(initialName: UserImage.FaceDefaultName,
                            requiredPrefix: UserImage.FaceDefaultName,
                            out string? name,
                            ["Face Region", "Область Вписывания Лица"])) {
            Tool.InsertFaceLayer(name);
        }
    }

    public void InsertGraphicLayer() {
        // A null requiredPrefix gives the dialog no prefix to enforce for graphic layers.
        if (TryGetLayerName(initialName: Layers.GraphicLayerDefaultName,
                            requiredPrefix: null, out string? name)) {
            Tool.InsertGraphicLayer(name);
        }
    }

    public void InsertImage() {
        if (TryGetLayerName(initialName: Layers.ImageDefaultName,
                            requiredPrefix: Layers.ImageDefaultName,
                            out string? name,
                            ["Изображение", "Image"])) {
            Tool.InsertImageLayer(name);
        }
    }

    public void InsertFaceWarpMeshLayer() {
        if (TryGetLayerName(initialName: Layers.FaceWarpMeshDefaultName,
                            requiredPrefix: Layers.FaceWarpMeshDefaultPrefix,
                            out string? name)) {
            Tool.InsertFaceWarpMeshLayer(name);
        }
    }

    public void InsertSticker() {
        if (TryGetLayerName(initialName: Layers.StickerDefaultName,
                            requiredPrefix: Layers.StickerDefaultName,
                            out string? name,
                            ["Стикер", "Sticker"])) {
            Tool.InsertStickerLayer(name);
        }
    }

    /// <summary>
    /// The "change type" menu is enabled only when the selected layer wraps a user image.
    /// </summary>
    public bool IsChangeToTypeEnabled() {
        return GetSelectedLayer()?.TemplateLayer is TemplateUserImageInfo;
    }

    /// <summary>
    /// Also returns false when the requested type equals the current one, so converting a layer to
    /// the type it already has is disabled.
    /// </summary>
    public bool IsChangeToTypeEnabled(UserImage.UserImageType type) {
        if (GetSelectedLayer()?.TemplateLayer is not TemplateUserImageInfo userImage) {
            return false;
        }
        return userImage.UserImageType != type;
    }

    public void ChangeSelectedLayerType(string identifier) {
        if (GetSelectedLayer()?.TemplateLayer is TemplateUserImageInfo userImage) {
            try {
                // The menu identifier is mapped to a type through userImageTypes. Only converter
                // failures are caught and shown as an error; any other exception propagates.
                Tool.ConvertUserImageType(userImage, userImageTypes[identifier]);
            } catch (UserImageConverterException excep) {
                ApplicationDelegate.ShowError(excep.Message);
            }
        }
    }

    public void InsertOrientation() {
        // Same flow as Split and Join below. On success the parsed template is cleared first, so a
        // reparse, run only when NeedReparse is set, starts with no cached template data.
        var procResult = Tool.CopyTemplateOrientation(new CopyOrientationSettingsProviderMac(this));
        if (procResult.Success) {
            DropParsedTemplateData();
            if (procResult.NeedReparse) {
                ParsePSD(null);
            }
        }
    }

    public void SplitTemplateDocuments() {
        var procResult = Tool.SplitTemplateDocuments(new SplitSettingsProviderMac(this));
        if (procResult.Success) {
            DropParsedTemplateData();
            if (procResult.NeedReparse) {
                ParsePSD(null);
            }
        }
    }

    public void JoinTemplateDocuments() {
        var procResult = Tool.JoinTemplateOrientations(new JoinSettingsProviderMac(this));
        if (procResult.Success) {
            DropParsedTemplateData();
            if (procResult.NeedReparse) {
                ParsePSD(null);
            }
        }
    }

    /// <summary>
    /// Shows the insert-layer dialog and reads NameReceived as soon as ShowWindow returns.
    /// NotNullWhen(true) lets callers use the name without a null check when the method returns
    /// true. The controller is disposed on return.
    /// </summary>
    bool TryGetLayerName(string? initialName,
                         string? requiredPrefix,
                         [NotNullWhen(true)] out string? layerName,
                         IEnumerable<string>? alternatePrefixes = null) {
        using InsertLayerWindow.InsertLayerWindowController wc = new(initialName, requiredPrefix, alternatePrefixes);
        wc.ShowWindow(this);
        if (wc.NameReceived) {
            layerName = wc.LayerName;
            return true;
        }
        layerName = null;
        return false;
    }

    void MethodEditor.MethodEditor.IEditorChangeNotificationReceiver.NotifyEdited(MethodEditor.MethodEditor sender,
                                                        TemplateUserImageInfo userImage, bool isEdited) {
        // Only real edits are saved. The method info goes to the project, sprites are updated from
        // the first frame of the loaded template, and the layer preview is redrawn.
        if (isEdited) {
            ProjectMethodSaver.UpdateMethodsInfo(userImage, Tool.Project);
            Tool.UpdateSpritesInResources(false, Tool.Template!.Frames[0], userImage);
            RefreshCurrentOrientationLayerPreview(userImage);
        }
    }

    private void RefreshCurrentOrientationLayerPreview(TemplateLayerInfoBase layerInfo) {
        // An index of -1 means no frame or orientation is selected, and casting it to nuint would
        // give a huge index, so the method returns early.
        if (SelectedFrameIndex < 0 || SelectedOrientationSegmentIndex < 0) {
            return;
        }
        if (Frames[(nuint)SelectedFrameIndex]?.Orientations[(nuint)SelectedOrientationSegmentIndex]?.Layers is not NSMutableArray<NSLayerInfoWrapper> layers) {
            return;
        }
        // Finds the wrapper whose template layer is this exact layer object; with no match nothing
        // is refreshed.
        var layerWrapper = layers.AsEnumerable().FirstOrDefault(x => x.LayerInfo.TemplateLayer == layerInfo);
        layerWrapper?.LayerInfo.RefreshTransformedLayerImage();
    }
    
    /// <summary>
    /// Saves a property-grid edit back into the project. User images update their saved info, the
    /// multi-photo buttons and the project copy of the template data. An ImageIndex change also
    /// refreshes the grid, and a LocalMask change also saves the method info; the preview is then
    /// redrawn. Graphic layers are saved by GraphicLayerSaver. A DynamicMask change on any
    /// IDynamicMaskTarget is handled separately.
    /// </summary>
    private void LayersPropertyGrid_PropertyValueChanged(object? sender,
                                                         MacPropertyGrid.VDPropertyGridView.PropertyValueChangedEventArgs e) {
        if (sender is not MacPropertyGrid.VDPropertyGridView vdPropertyGrid) {
            return;
        }
        var project = Tool.Project;
        var selectedObject = vdPropertyGrid.SelectedObject?.WrappedObject;
        if (selectedObject is TemplateLayerInfoBase templateLayerInfo) {
            string name = e.PropertyName;

            if (selectedObject is TemplateUserImageInfo userImage) {
                UserImageSaver.UpdateUserImageInfo(userImage, project);
                UpdateMultiPhotoButtons();
                Tool.CopyDataFromTemplateToProject();
                if (name == "ImageIndex") {
                    vdPropertyGrid.Refresh();
                } else if (name == "LocalMask") {
                    ProjectMethodSaver.UpdateMethodsInfo(userImage, project);
                }
                RefreshCurrentOrientationLayerPreview(userImage);
            } else if (selectedObject is TemplateLayerInfo templateGraphicLayer) {
                GraphicLayerSaver.UpdateGraphicLayerInfo(templateGraphicLayer, project);
            }

            if (selectedObject is IDynamicMaskTarget
                && name == "DynamicMask") {
                // The old value arrives as the raw settings object, while the new one comes
                // wrapped in the grid item, so it is taken from WrappedObject.
                var oldSettings = (DynamicMaskApplyInfo)e.OldValue;
                var newSettings = (DynamicMaskApplyInfo)e.ChangedItem!.Value!.WrappedObject;
                SuggestLayerReloadAfterDynamicMaskSettingsChanged(oldSettings, newSettings, vdPropertyGrid.SelectedObject as NSLayerInfo);
            }
        }
    }

    void testTool_PropertyChanged(object? sender, PropertyChangedEventArgs e) {
        // Template changes trigger a full template refresh. Any property name starting with
        // "Project", whether the bare "Project" or "Project.X", goes to OnProjectUpdate with its
        // full name. The "is true" check treats a null name as no match.
        if (nameof(TestTool.Template).Equals(e.PropertyName, StringComparison.Ordinal)) {
            OnTemplateUpdate();
            UpdateMultiPhotoButtons();
        } else if (e.PropertyName?.StartsWith("Project", StringComparison.Ordinal) is true) {
            OnProjectUpdate(e.PropertyName);
        }
    }

    private void AfterProcessing(AggregateException? e) {
        // Runs on the main thread. An error is shown only if the aggregate holds at least one
        // inner exception. ProcessingInProgress is cleared in every case, so the UI is unlocked
        // even after a failure.
        BeginInvokeOnMainThread(() => {
            if (e is not null && e.InnerExceptions.Count > 0) {
                ApplicationDelegate.ShowError(e);
            }
            ProcessingInProgress = false;
        });
    }

    [Export("ProcessingInProgress")]
    public bool ProcessingInProgress {
        get => processingInProgress;
        // The setter is private so only the controller changes this flag, and SetProperty keeps
        // the bound UI updated.
        private set => this.SetProperty(ref processingInProgress, value);
    }

    /// <summary>
    /// Runs the whole rebuild synchronously on the main thread. The cancellation check is inside
    /// the try, so a cancelled token skips the database changes and the rebuild. In every case, the
    /// finally block disposes tplProcInfo.
    /// </summary>
    private void DisplayElementCallback(TPLProcessingInfo<TestImageInfo> tplProcInfo, CancellationToken token) {
        InvokeOnMainThread(() => {
            // Remember IDs before the DB changes — collection replacements
            // (SetValue) destroy and recreate elements via Unbind/Bound.
            var currentResultIDs = new HashSet<string>(
                displayedTab.Children.Where(e => e.StoredElement?.TestImage is not null)
                                     .Select(e => e.StoredElement!.TestImage.ID!));

            try {
                token.ThrowIfCancellationRequested();
                DeleteModifiedTestPhotosFromDB(tplProcInfo);
                ResetProcessingInformation(tplProcInfo);

                // Reloads all test images sorted by their average-result column, highest first,
                // using the column's data name in brackets.
                TestImageInfoListForDisplayedTab = TestImageInfoDatabase.GetTestImages($"ORDER BY [{TestImageInfo.DataPropertyName(nameof(TestImageInfo.AvgResult))}] DESC").WorkItem;

                var newTestImages = TestImageInfoListForDisplayedTab;
                var newResultIDs = new HashSet<string>(
                    newTestImages.Select(ti => ti.ID!));

                // Preserve per-element state for IDs that stay in the display.
                // Must happen BEFORE ReplaceElementArray — once the new array
                // is set a source element is already null at its old spot and
                // a state lookup by index would return the wrong element.
                var saved = SaveElementStates(displayedTab, currentResultIDs, newResultIDs);

                // Build the replacement elements.  We create new elements first
                // (from the new test-image list), restore old states onto them,
                // then hand the ready array to ReplaceElementArray → SetValue.
                ProjectElement?[] rawProjectElements = new ProjectElement?[newTestImages.Count];
                // New elements are built in the new sort order. An image whose ID was saved is
                // rebuilt from its previous element; any other image gets a fresh element.
                for (int i = 0; i < newTestImages.Count; ++i) {
                    if (saved.TryGetValue(newTestImages[i].ID!, out var savedState)) {
                        rawProjectElements[i] = CreateNewProjectElement(newTestImages[i], savedState.Element);
                    } else {
                        rawProjectElements[i] = CreateNewProjectElement(newTestImages[i]);
                    }
                }

                // Restore preserved element states BEFORE SetValue so that
                // OnDidExpand fires for expanded elements.  ReplaceElementArray
                // triggers SetValue which disposes all current children anyway,
                // so restoring states first avoids double expansion/collapse.
                RestoreElementStates(displayedTab, saved, rawProjectElements);
                displayedTab.ReplaceElementArray(rawProjectElements);

                // Maps each display position to the image's short file name. For example, the
                // highest-scoring image becomes key 0. Positions are unique, so ToDictionary
                // cannot hit a duplicate key.
                TestImageNameMapping = newTestImages.Select((val, index) => (index, val.ShortFileName))
                                     .ToDictionary((value) => value.index, (value) => value.ShortFileName);

                // Reset observer tracking — all elements are brand new.
                ResetObserversAndErrorsCount();

                ResetFilterSelector();
                UpdateDisplayedImageSegmentControlIfNeeded(true);
            } catch (Exception excep) {
                // Any failure during the rebuild is reported with the adding-results message and
                // does not propagate out of the main-thread block.
                ShowProcSpecificException(excep, StringResources.ProcInfoAddingResultsFailed);
            } finally {
                // Disposal errors are swallowed so they cannot replace an error that was already
                // reported or break the main-thread callback.
                try { tplProcInfo.Dispose(); } catch { }
            }
        });
    }

    public override MainWindow Window => (MainWindow)base.Window!;

    [Export("SelectedOrientationSegmentIndex")]
    public int SelectedOrientationSegmentIndex {
        get => selectedOrientationSegmentIndex;
        set => this.SetProperty(ref selectedOrientationSegmentIndex, value);
    }
    [Export("SelectedOrientationIndexSet")]
    public NSIndexSet SelectedOrientationIndexSet {
        // Built from the segment index; for example, segment 2 gives the set {2}. The setter
        // ignores its value and only sends will/did change, so bindings read the getter again.
        get => new NSIndexSet(SelectedOrientationSegmentIndex);
        set {
            this.WillDidChangeValue("SelectedOrientationIndexSet");
        }
    }
    /// <summary>
    /// Declares KVO key dependencies. The index set depends on the segment index and
    /// SelectedOrientation, SelectedOrientation depends on the segment index, and IsAnimated
    /// depends on Frames. Any other key gets an empty set. Exported names are looked up, not
    /// hard-coded.
    /// </summary>
    [Export("keyPathsForValuesAffectingValueForKey:")]
    public static NSSet keyPathsForValuesAffectingValueForKey(NSString key) {
        if ((string)key == typeof(MainWindowController).GetExportName(nameof(SelectedOrientationIndexSet))) {
            return new NSSet(typeof(MainWindowController).GetExportName(nameof(SelectedOrientationSegmentIndex)),
                             typeof(MainWindowController).GetExportName(nameof(SelectedOrientation)));
        }
        if ((string)key == typeof(MainWindowController).GetExportName(nameof(SelectedOrientation))) {
            return new NSSet(typeof(MainWindowController).GetExportName(nameof(SelectedOrientationSegmentIndex)));
        }
        if ((string)key == typeof(MainWindowController).GetExportName(nameof(IsAnimated))) {
            return new NSSet(typeof(MainWindowController).GetExportName(nameof(Frames)));
        }
        return [];
    }
    [Export("SelectedOrientation")]
    private NSEnumWrapper<TemplateOrientation> SelectedOrientation {
        // The segment index is turned into an orientation through OrientationMappings. The setter
        // does the reverse lookup with First, which throws if the orientation is not mapped to any
        // segment.
        get => NSEnumWrapper.Create(OrientationMappings[SelectedOrientationSegmentIndex]);
        set {
            NSObjectExtensions.WillChangeValue(this, "SelectedOrientation");
            SelectedOrientationSegmentIndex = OrientationMappings.First(x => x.Value == value.WrappedEnumItem).Key;
            NSObjectExtensions.DidChangeValue(this, "SelectedOrientation");
        }
    }
    [Export("Frames")]
    public NSMutableArray<NSTemplateFrameInfo> Frames {
        get => internalFrames;
        set => this.SetProperty(ref internalFrames, value);
    }
    [Export("IsAnimated")]
    public bool IsAnimated => Project?.IsAnimated is true && Template is not null;
    [Export("SelectedFrameIndex")]
    public int SelectedFrameIndex {
        get => selectedFrameIndex;
        set => this.SetProperty(ref selectedFrameIndex, value);
    }
    [Export("SelectedFrame")]
    public NSTemplateFrameInfo? SelectedFrame {
        get => internalSelectedFrame;
        set => this.SetProperty(ref internalSelectedFrame, value);
    }
    [Export("SelectedLayer")]
    public NSLayerInfo? SelectedLayer {
        get => internalSelectedLayer;
        set => this.SetProperty(ref internalSelectedLayer, value);
    }

    public void OnTemplateUpdate() {
        // The selection is moved to a valid orientation before absent orientations are disabled,
        // so the selected segment is not one that gets disabled. Upload and processing state are
        // reset because any processed results belong to the old template.
        UpdateSelectedOrientation();
        DisableAbsentOrientations();
        ResetTemplateUploadState();
        ResetTestPhotosProcessingState();
        ReloadFramesArray(Template);
        LayersPropertyGrid.Refresh();
    }

    private void UpdateDistortionAndFixedRatioModeTitle() {
        // Both modes default to free when no user image is selected. Distortion is free when there
        // is no displacement map, and the ratio is free for any type that is not a fixed-ratio
        // type.
        bool isFreeDistortion = true;
        bool isFreeRatio = true;
        if (GetSelectedLayer()?.TemplateLayer is TemplateUserImageInfo userImage) {
            isFreeDistortion = userImage.DisplacementMap is null;
            isFreeRatio = !UserImage.IsFixedRatioType(userImage.UserImageType);
        }
        ApplicationDelegate.UpdateDistortionAndFixedRatioModeTitle(isFreeDistortion, isFreeRatio);
    }

    private void ReloadFramesArray(TemplateInfo? template) {
        int oldSelection = SelectedFrameIndex;
        // Old wrappers are disposed before the array is replaced. A null template gives an empty
        // array.
        foreach (var frame in Frames) {
            frame.Dispose();
        }
        if (template is not null) {
            var wrappedFrames = template.Frames.Select(x => new NSTemplateFrameInfo(x, OrientationMappings)).ToArray();
            Frames = new(wrappedFrames);
        } else {
            Frames = [];
        }

        // The old selection is kept only while it is still a valid index. With 5 frames an old
        // selection of 3 is restored; with 2 frames it is not. For a null template the lifted
        // comparison is false.
        if (template?.FramesCount > oldSelection && oldSelection != -1) {
            SelectedFrameIndex = oldSelection;
        }
    }

    void UpdateSelectedOrientation() {
        // With no template or no frames there is nothing to choose; otherwise the first
        // orientation key of frame 0 replaces a selection the template no longer has.
        if (Template is null || Template.FramesCount == 0) {
			return;
		}
        if (Template.HasOrientation(SelectedOrientation)) { // old orientation is still here
            return;
        }
        SelectedOrientation = NSEnumWrapper.Create(Template.Frames[0].orientations.Keys.First());
    }

    void DisableAbsentOrientations() {
        foreach ((int id, TemplateOrientation orientation) in OrientationMappings) {
            // Each mapped segment is enabled only if the template has that orientation. With no
            // template every segment stays enabled.
            OrientationSelectionControl.SetEnabled(Template?.HasOrientation(orientation) ?? true, id);
        }
    }

    public void OnProjectUpdate(string propertyName = "") {
        const string resultsPropName = nameof(Ptt2Project.ResultsPath);
        var propName = Ptt2Project.DataPropertyName(resultsPropName);
        // A change to ResultsPath, under either its data name or its property name, leaves the
        // current state as it is.
        if ($"Project.{propName}".Equals(propertyName, StringComparison.Ordinal)
            || $"Project.{resultsPropName}".Equals(propertyName, StringComparison.Ordinal)) {
            return;
        }

        // A bare "Project" has no sub-property, so it counts as a whole-project change. For
        // example, "Project.FilePath" is longer than "Project" and counts as a sub-property
        // change.
        var hasPropertyName = propertyName.Length > nameof(Tool.Project).Length;
        if (!hasPropertyName || propertyName == $"Project.{nameof(Ptt2Project.FilePath)}") {
            // The result exporter is rebuilt for a new project or a new file path, because it
            // holds the project it was built with.
            this.resultExporter = new ResultExporter(UserInteractionProvider, Tool.Project);
        }
        
        ResetTemplateUploadState();
        // Processed results are also cleared, but only when the whole project changed.
        ResetTestPhotosProcessingState(!hasPropertyName);
        UpdateWindowTitle();
        if (Project is not null) {
            FilterOptions.SetSubsizes(Tool.GetSubsizes());
        }
    }

    private void UpdateWindowTitle() {
        Window.Title = Tool.GenerateMainWindowName(AppDelegate.GetAppVersionString());
    }

    void ResetTemplateUploadState() {
        // Both flags force the template to be uploaded and validated again before the next
        // processing run.
        Tool.Processing.ShouldUploadTemplateAgain = true;
        shouldValidateTemplateBeforeProcessing = true;
    }

    void ResetTestPhotosProcessingState(bool includeResults = false) {
        foreach (var testPhoto in testPhotos) {
            // Every photo is marked not processed and allowed to update its previous processed
            // image. Stored results are cleared only when includeResults is set.
            testPhoto.TestImage.ViewState = State.NotProcessed;
            testPhoto.CanUpdatePreviousProcessedImage = true;
            if (includeResults) {
                testPhoto.ResetProcessedResults();
            }
        }
        // Export availability depends on the processing state, so its bindings are notified.
        this.WillDidChangeValue(x => x.ExportEnabled);
    }

    void DropParsedTemplateData() {
        // Clears both the template held by Tool and the cached serialized template data for the
        // project, so the next parse reads the document again.
        Tool.Template = null;
        SerializableTemplateInfo.ClearCachedTemplateData(Tool.Project);
    }

    public void AddTestPhoto(TestImageInfo testImage) {
        AddTestPhotos(testImage.EnumerableFromItem());
    }

    public void AddTestPhotos(IEnumerable<TestImageInfo> testImages) {
        // Observers get one will/did pair for the whole batch. The filter runs again after each
        // added photo, and OnFilteredTestPhotosUpdate runs once at the end.
        this.WillChangeValue(x => x.FilteredTestPhotos);
        foreach (var image in testImages) {
            // Each photo gets an update callback that may switch the view to the result tab.
            testPhotos.Add(new(image, (photo, args) => {
                SwitchToResultTabOnUpdateIfNeeded(photo);
            }));
            FilterOptions.FilterPhotos(testPhotos, FilteredTestPhotos, Tool);
        }
        this.DidChangeValue(x => x.FilteredTestPhotos);
        OnFilteredTestPhotosUpdate();
    }

    private void SwitchToResultTabOnUpdateIfNeeded(NSTestPhoto updatedPhoto) {
        var selected = TestPhotosArrayController.SelectedObjects;
        // Switches only when this photo is the single selected one and the test-photo tab is
        // showing, so updates to other photos do not change the view.
        if (selected.Count() == 1 && selected.First() == updatedPhoto
                && centerTabView.IndexOf(centerTabView.Selected) == TestPhotoTabNumber) {
            SwitchViewTab(CurrentResultTabNumber);
        }
    }

    AppDelegate ApplicationDelegate {
        get => (AppDelegate)NSApplication.SharedApplication.Delegate;
    }
    IUserInteractionProvider UserInteractionProvider {
        get => AppDelegate.UserInteractionProvider;
    }

    public void ReparseCurrentFrame() {
        // Reparsing one frame needs both a loaded template and an animated project; otherwise an
        // error is shown.
        if (Tool.Template is null || !Tool.Project.IsAnimated) {
            ApplicationDelegate.ShowError(StringResources.MainFormReloadFrameNoAnimation);
            return;
        }
        ParsePSD(Frames[(nuint)SelectedFrameIndex]);
    }

    /// <summary>
    /// Each missing precondition gets its own message; only frame delays are read again, not the
    /// whole template.
    /// </summary>
    public void ReparseFrameDelays() {
        if (Template is null) {
            ApplicationDelegate.ShowError(StringResources.MainFormMBReloadPSDFirst);
            return;
        }
        if (!Project.IsAnimated) {
            ApplicationDelegate.ShowError(StringResources.MainFormReloadFrameNoAnimation);
            return;
        }

        ParsePSD(null, updateDelaysOnly: true);
    }

    public void DuplicateFrame() {
        // Nothing changes if no frame was created. If a reparse is needed, only the parsed data is
        // dropped; otherwise the frames array is rebuilt from the template already loaded.
        var (frameCreated, needReparse) = Tool.DuplicateFrame(SelectedFrameIndex);
        if (!frameCreated) {
            return;
        }

        if (needReparse) {
            DropParsedTemplateData();
        } else {
            ReloadFramesArray(Template);
        }
    }

    public void TweenFrames() {
        // The dialog is disposed when the method ends. After a successful tween the parsed data is
        // dropped and the frames array is rebuilt from the current Template.
        using var dialog = new TweenFramesDialogController();
        if (Tool.TweenFrames(dialog, SelectedFrameIndex)) {
            DropParsedTemplateData();
            ReloadFramesArray(Template);
        }
    }
}
