/*
 * Handles the main window's user commands. These reload PSD content (the whole document, one
 * frame, one layer, or only frame delays), start processing of test photos, open property editors
 * for layer methods and dynamic masks, and delete or export test photos. It also decides which
 * menu items are enabled from the current selection and processing state. Most actions hand the
 * real work to Tool and report exceptions through ApplicationDelegate.ShowError. The interface
 * members answer from the current SelectedOrientation and SelectedFrameIndex, so their results
 * follow whatever frame and orientation the window shows.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.IO.Pipes;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using Foundation;
using AppKit;
using Autofac;
using Photoshop;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using Microsoft.Extensions.DependencyInjection;
using PhotoTestTool2;
using PhotoTestTool2.Properties;
using ControlLibraryMac.PanAndZoomImageUI;
using TestToolMac.DynamicMaskEditors;
using static TestToolMac.MethodEditor.MethodEditor;
using PhotoTestTool2.Project;
using TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph;
using GeometryPrimitives;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.OrientationManager;
using TemplateDynamicMaskInfo = PhotoTestTool2.TemplateExport.TemplateLayerInfo;

namespace TestToolMac
{
    public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation, IEditorChangeNotificationReceiver, IDetectorVersionProvider, 
        IItemsProvider<TemplateImageLayerInfo>,
        IItemsProviderEx<GradientMap>
    {
        /// <summary>
        /// Turns the frame/layer arguments into the flags Tool.ParsePSD expects. A null frame sets
        /// parsePsdEntireProject, and a null layer sets onlyParseSelectedFrame. So
        /// ParseLayerInAllFrames (null frame, a layer) yields false/true, and
        /// ParseLayerInCurrentFrame (a frame, a layer) yields false/false. When no frame is given,
        /// the index passed down falls back to SelectedFrameIndex.
        /// </summary>
        public void ParsePSD(NSTemplateFrameInfo frameToParse, NSLayerInfo layerToParse, bool parseOnlyFramesDelays)
        {
            try {
                var onlyParseSelectedFrame = layerToParse == null;
                var parsePsdEntireProject = frameToParse == null;

                // Mask and displacement-map layers cannot be reparsed one at a time; they are
                // refused with a specific message. Delay-only parsing skips this check because it
                // drops the layer anyway.
                if(layerToParse != null && !parseOnlyFramesDelays) {
                    if(layerToParse.TemplateLayer is TemplateMaskInfo) {
                        ApplicationDelegate.ShowError(StringResources.MainFormMBMaskReparse);
                        return;
                    }

                    if(layerToParse.TemplateLayer is TemplateDisplacementMapInfo) {
                        ApplicationDelegate.ShowError(StringResources.MainFormMBDMReparse);
                        return;
                    }
                }

                // Delay-only parsing updates an already loaded template, so it needs Tool.Template
                // to exist first.
                if(parseOnlyFramesDelays && Tool.Template == null) {
                    ApplicationDelegate.ShowError(StringResources.MainFormMBReloadPSDFirst);
                    return;
                }
                // Delay-only mode overrides whatever the caller passed: it always works on the
                // whole project with no layer, and the frame index falls back to
                // SelectedFrameIndex.
                if(parseOnlyFramesDelays) {
                    parsePsdEntireProject = true;
                    onlyParseSelectedFrame = false;
                    layerToParse = null;
                    frameToParse = null;
                }

                //layerToParse == null means reload entire PSD document (otherwise - reload single layer)
                if(Tool.ParsePSD(onlyParseSelectedFrame, parsePsdEntireProject, parseOnlyFramesDelays, layerToParse?.TemplateLayer, frameToParse?.Index ?? SelectedFrameIndex).Succeded) {
                    // Raised only on success, so that bindings on Template refresh against the
                    // newly parsed data.
                    testTool_PropertyChanged(this, new PropertyChangedEventArgs(nameof(Template)));

                    // Selection is cleared only after a full document reload, where the old layer
                    // objects no longer match the table rows.
                    if(layerToParse == null && !parseOnlyFramesDelays) {
                        LayersArrayController.SelectedObjects = new NSObject[0];	//WORKAROUND: NSObjectsArrayController issue,
                                                                                    // works bad with custom class that doesn't represent table row item
                    }
                }

                // The recent-files menu is refreshed and the completion message is shown whether
                // or not Succeded was true, as long as no exception was thrown.
                ApplicationDelegate.UpdateOpenRecentMenu();
                Tool.UserInteractionProvider.Show(StringResources.MainFormMBParsePSDDone, String.Empty, UserResponseOption.OK, MessageType.Informational);
            }
            catch(Exception ex) {
                ApplicationDelegate.ShowError(ex);
            }

            // Runs after a completed parse or a caught exception. The early returns inside the try
            // skip it.
            UpdateMultiPhotoButtons();
        }

        public void ParseSelectedLayer()
        {
            ParsePSD(GetSelectedLayer());
        }

        public void ParseLayerInCurrentFrame()
        {
            // The -1 check must come before the cast to nuint, which would otherwise turn -1 into
            // a huge index.
            if(Template == null || SelectedFrameIndex == -1) {
                return;
            }
            ParsePSD(Frames[(nuint)SelectedFrameIndex], GetSelectedLayer(), false);
        }

        public void ParseLayerInAllFrames()
        {
            ParsePSD(null, GetSelectedLayer(), false);
        }

        /// <summary>
        /// Forces remote processing and a fresh template upload before each batch. Returns false
        /// both when Tool reports failure and when an exception was shown to the user.
        /// </summary>
        public bool ProcessTestImages(IEnumerable<TestImageInfo> imageInfo)
        {
            try {
                Tool.Processing.UseLocalProcessing = false;
                Tool.Processing.ShouldUploadTemplateAgain = true;
                return Tool.ProcessTestImages(imageInfo);
            }
            catch(Exception ex) {
                ApplicationDelegate.ShowError(ex);
            }
            return false;
        }

        public void ShowMethodEditor(TemplateUserImageInfo userImage)
        {
            // Opens the editor for the layer's "MethodsList" property, using the layer property
            // grid's site as the editor context.
            var mrp = new PropertyEditorRunnerMac(userImage, "MethodsList", ((IComponent)LayersPropertyGrid).Site);
            mrp.Run();
        }

        public void EditActiveLayerDisplacementMap()
        {
            Tool.EditActiveLayerDisplacementMap();
        }

        public void EditDisplacementMap()
        {
            // Does nothing when no layer is selected or the selected layer is not a user image
            // layer. The same rule applies to ToggleFixedRatio below.
            if(GetSelectedLayer()?.TemplateLayer is TemplateUserImageInfo userImage) {
                Tool.EditDisplacementMap(userImage);
            }
        }

        public void ToggleFixedRatio()
        {
            if(GetSelectedLayer()?.TemplateLayer is TemplateUserImageInfo userImage) {
                Tool.ToggleFixedRatioMode(userImage);
            }
        }

        /// <summary>
        /// These two typed overloads each bind the value to its own property name, DynamicMask or
        /// DynamicPosition. They then cast the editor's result back to the caller's type.
        /// </summary>
        bool EditDynamicMaskApplyInfo(
            TemplateLayerInfoBase context,
            DynamicMaskApplyInfo currentValue,
            out DynamicMaskApplyInfo newValue)
        {
            var result = EditDynamicMaskApplyInfo(
                context,
                currentValue,
                nameof(TemplateDynamicMaskInfo.DynamicMask),
                out var _newValue);
            newValue = (DynamicMaskApplyInfo)_newValue;
            return result;
        }

        bool EditDynamicMaskApplyInfo(
            TemplateLayerInfoBase context,
            DynamicPositionMaskInfo currentValue,
            out DynamicPositionMaskInfo newValue)
        {
            var result = EditDynamicMaskApplyInfo(
                context,
                currentValue,
                nameof(TemplateDynamicMaskInfo.DynamicPosition),
                out var _newValue);
            newValue = (DynamicPositionMaskInfo)_newValue;
            return result;
        }

        /// <summary>
        /// Reports a change only when the editor hands back a different instance. An editor that
        /// modifies the same object in place yields false.
        /// </summary>
        bool EditDynamicMaskApplyInfo(
            TemplateLayerInfoBase context,
            DynamicMaskGeometry currentValue,
            string propName,
            out DynamicMaskGeometry newValue)
        {
            var site = ((IComponent)LayersPropertyGrid).Site;
            PropertyEditorRunnerMac mrp = new TestToolMac.CustomUI.PropertyEditorRunnerMac(context, propName, site);
            newValue = (DynamicMaskGeometry)mrp.Run();
            return !ReferenceEquals(currentValue, newValue);
        }

        /// <summary>
        /// Asks Photoshop for its open document count; if that call throws, no greeting is shown.
        /// The count is read even when the form is then skipped. The form appears only for a
        /// temporary project when the user has not turned it off, and its Parse button is enabled
        /// only if at least one document is open.
        /// </summary>
        public void ShowGreetingsFormIfNeeded()
        {
            int documentsCount = 0;
            try {
                PsAppStore.BorrowApplication(true, application => {
                    documentsCount = application.Documents.Count;
                });
            }
            catch(Exception) {
                return;
            }

            if(Tool.Project.IsTemporary && !PhotoTestTool2.Properties.Settings.Default.DoNotShowGreetingsForm) {
                using(var wc = new TestToolMac.GreetingsForm.GreetingsFormController(this)) {
                    wc.ParseButtonEnabled = documentsCount > 0;
                    wc.ShowWindow(this);
                }
            }
        }

        public void ShowLayerDependenciesScheme(NSObject sender)
        {
            if(Template == null) {
                ApplicationDelegate.ShowError(StringResources.MainFormMBReloadPSDFirst);
                return;
            }

            // The graph is built from the selected frame's info for the current orientation. The
            // controller is disposed once ShowWindow returns.
            using(var controller =
                    MaskDependenciesGraphController.CreateMasksAndPositionDependencyGraphVisualizationForm(
                        Template.Frames[SelectedFrameIndex].GetOrientationInfo((TemplateOrientation)SelectedOrientation)
                        )) {
                // No window opens when graph creation failed.
                if(controller.GraphCreated) {
                    controller.ShowWindow(sender);
                }
            }
        }

        /// <summary>
        /// Both detector-settings lookups forward to the project, which holds the detector
        /// versions.
        /// </summary>
        DetectorSettings IDetectorVersionProvider.GetDetectorSettings(DynamicMaskType detectorType)
        {
            return ((IDetectorVersionProvider)Project).GetDetectorSettings(detectorType);
        }

        DetectorSettings IDetectorVersionProvider.GetDetectorSettings(DynamicMaskKind detectorKind)
        {
            return ((IDetectorVersionProvider)Project).GetDetectorSettings(detectorKind);
        }

        /// <summary>
        /// Item lists depend on the current orientation and frame, so they change whenever the user
        /// switches either one.
        /// </summary>
        IEnumerable<TemplateImageLayerInfo> IItemsProvider<TemplateImageLayerInfo>.GetItems()
        {
            return Tool.GetTemplateImageLayers((TemplateOrientation)SelectedOrientation, SelectedFrameIndex);
        }

        IEnumerable<GradientMap> IItemsProvider<GradientMap>.GetItems()
        {
            return Tool.GetGradientMapItems((TemplateOrientation)SelectedOrientation, SelectedFrameIndex);
        }

        bool IItemsProviderEx<GradientMap>.Supported => Tool.IsGradientMapPsdSupported((TemplateOrientation)SelectedOrientation, SelectedFrameIndex);

        /// <summary>
        /// Checks happen in order. Three items stay enabled even during processing. Every other
        /// item is then disabled while processing runs, and identifiers not listed below default to
        /// enabled.
        /// </summary>
        bool INSMenuValidation.ValidateMenuItem(NSMenuItem menuItem)
        {
            //Validate some menus even when processing in progress
            switch(menuItem.Identifier) {
                case "quitApplication":
                case "onlineHelp":
                case "additionalPhotos":
                    return true;
            }

            if(ProcessingInProgress) {
                return false;
            }

            switch(menuItem.Identifier) {
                case "reparseFrame":
                case "reparseFrameDelays":
                case "duplicateAnimationFrame":
                case "tweenFrames":
                    return IsAnimated;

                case "processMultiPhoto":
                    return MultiProcessingEnabled;
                case "joinDocuments":
                    // Joining needs a non-empty project, a loaded template, and approval from the
                    // orientation manager for both the project and the template. Splitting follows
                    // the same pattern with the split checks.
                    return !Tool.Project.IsEmpty && Tool.Template != null &&
                        TemplateOrientationManager.CanJoinProject(Tool.Project) &&
                        TemplateOrientationManager.CanJoinTemplate(Tool.Template);
                case "splitDocuments":
                    return !Tool.Project.IsEmpty && Tool.Template != null &&
                        TemplateOrientationManager.CanSplitProject(Tool.Project) &&
                        TemplateOrientationManager.CanSplitTemplate(Tool.Template);
                case "dependenciesScheme":
                    return !Tool.Project.IsEmpty && Tool.Template != null;

                case "reparseLayer":
                case "reparseLayerAnim":
                    // Enabled only while a table row is selected; SelectedRow is -1 when nothing
                    // is.
                    return LayersTableView.SelectedRow >= 0;

                case "enableDisplacement":
                case "editMethods":
                case "enableFixedRatio":
                case "dynamicMaskCreationParameters":
                    return GetSelectedLayer()?.TemplateLayer is TemplateUserImageInfo;

                case "dynamicMaskApplyParameters":
                    return GetSelectedLayer()?.TemplateLayer is IDynamicMaskTarget;

                case "dynamicPositionParameters":
                    return GetSelectedLayer()?.TemplateLayer is IDynamicPositionTarget;

                case "addRasterization":
                case "changeRasterization":
                    return GetSelectedLayer()?.TemplateLayer is TemplateSpriteInfo;

                case "selectLayerInPhotoshop":
                    return LayersTableView.SelectedRow >= 0;

                case "changeLayerType":
                    return LayersTableView.SelectedRow >= 0 && IsChangeToTypeEnabled();

                case "changeLayerTypeFace":
                case "changeLayerTypeFrame":
                case "changeLayerTypeFigure":
                case "changeLayerTypeFigureCropped":
                    // userImageTypes maps each of these four menu identifiers to its target layer
                    // type.
                    return IsChangeToTypeEnabled(userImageTypes[menuItem.Identifier]);

                default:
                    return true;
            }
        }

        #region Actions
        [Action("OnParsePSDButtonClick:")]
        void OnParsePSDButtonClick(NSObject sender)
        {
            // The null is cast to NSLayerInfo to choose the layer overload, which reloads the
            // whole document.
            ParsePSD((NSLayerInfo)null);
        }

        [Action ("AddClicked:")]
        void AddClicked (NSButton sender)
        {
            // The file dialog is limited to the test-photo extensions the tool supports. A null
            // result means the user cancelled.
            var selectFileToReadOptions = new SelectFileToReadOptions();
            selectFileToReadOptions.SetFilter(PhotoTestTool2.Core.TestTool.TestPhotosSupportedExtensions);

            var testPhotosPaths = UserInteractionProvider.SelectFileToRead(selectFileToReadOptions);
            if(testPhotosPaths != null) {
                LoadTestPhotos(testPhotosPaths);
            }
        }

        [Action ("CancelClicked:")]
        void CancelClicked (NSButton sender)
        {
            try {
                Tool.CancelProcessing();
            }
            catch(Exception ex) {
                ApplicationDelegate.ShowError(ex);
            }
        }

        [Action ("DeleteClicked:")]
        void DeleteClicked (NSButton sender)
        {
            // The user must confirm first; the message states how many photos are selected.
            if(testPhotosCollectionView.SelectionIndexes.Count > 0) {
                var msg = string.Format(StringResources.MainFormMBDeletePhotosFmt1, testPhotosCollectionView.SelectionIndexes.Count);
                if(!ShowOkCancelDialog(msg, "")) {
                    return;
                }

                // The items are captured before removal, because the selection indexes stop
                // matching FilteredTestPhotos once RemoveObjectsAtIndexes runs.
                var testPhotosToDelete = testPhotosCollectionView.SelectionIndexes
                                            .Select(index => FilteredTestPhotos[index])
                                            .ToList();
                // Wrapping the removal in will/did-change notifications lets the bound collection
                // view see the change.
                this.WillChangeValue(x => x.FilteredTestPhotos);
                FilteredTestPhotos.RemoveObjectsAtIndexes(testPhotosCollectionView.SelectionIndexes);
                this.DidChangeValue(x => x.FilteredTestPhotos);

                // Each deleted photo is removed from the local list and from Tool.TestImages, then
                // its image is disposed.
                foreach(var nstp in testPhotosToDelete) {
                    testPhotos.Remove(nstp);
                    var observedImage = nstp.TestImage;
                    Tool.TestImages.Remove(observedImage);
                    observedImage.Dispose();
                }
                testPhotosCollectionView.DeselectAll(sender);
            }
        }

        [Action ("FilterParametersClick:")]
        void FilterParametersClick (NSButton sender)
        {
            FilterPopover.Show(sender.Bounds, sender, NSRectEdge.MaxYEdge);
        }

        [Action ("LayersTable_Click:")]
        void LayersTable_Click (NSTableView sender)
        {
            SwitchViewTab(LayerTabNumber);
        }

        [Action ("LayersTable_DoubleClick:")]
        void LayersTable_DoubleClick (NSTableView sender)
        {
            var layer = GetClickedLayer();
            // Double-clicks are ignored while processing runs or when the click did not land on a
            // layer row.
            if(ProcessingInProgress || layer == null) {
                return;
            }
            EditMethodsForLayer(layer);
        }

        [Action ("OnExportButtonClick:")]
        void OnExportButtonClick (NSButton sender)
        {
            // The exporter is created on first use and reused afterwards. The project's results
            // path is updated only when an export succeeds.
            if(resultExporter == null) {
                resultExporter = new ResultExporter(Tool.UserInteractionProvider, Tool.Project);
            }

            if(resultExporter.Export(Tool.TestImages)) {
                Tool.Project.ResultsPath = resultExporter.ExportPath;
            }
        }

        [Action("OnParseFrameButtonClick:")]
        void OnParseFrameButtonClick(NSObject sender)
        {
            ReparseCurrentFrame();
        }

        [Action ("OnProcessAllClick:")]
        void OnProcessAllClick (NSButton sender)
        {
            // Only photos that were never processed or that failed are queued. For example,
            // filtered photos in states Processed, NotProcessed, ProcessingError and Processed
            // queue only indices 1 and 2. ProcessingInProgress is set before the loop, which also
            // disables most menu items.
            if(CanProcess(true)) {
                ProcessingInProgress = true;
                for(nuint i = 0; i < FilteredTestPhotos.Count; i++) {
                    var state = FilteredTestPhotos[i].TestImage.ViewState;
                    if(state == TestImageInfo.State.NotProcessed || state == TestImageInfo.State.ProcessingError) {
                        ProcessImage(i);
                    }
                }
            }
        }

        [Action ("OnProcessButtonClick:")]
        void OnProcessButtonClick (NSButton sender)
        {
            // Processes every selected photo regardless of its state, using the same filtered-list
            // indices as OnProcessAllClick.
            if(CanProcess(false)) {
                ProcessingInProgress = true;
                foreach(var i in testPhotosCollectionView.SelectionIndexes) {
                    ProcessImage(i);
                }
            }
        }

        [Action("OnProcessMultiPhotoClick:")]
        void OnProcessMultiPhotoClick(NSMenuItem sender)
        {
            ProcessMultiPhoto();
        }

        [Action ("ParseLayerInAllFrames:")]
        void ParseLayerInAllFrames (NSObject sender)
        {
            // These context-menu actions use the clicked layer rather than the selected one. This
            // lets a right-click act on a row without selecting it.
            var layer = GetClickedLayer();
            if(layer != null) {
                // The null is cast to the frame type to choose the three-argument overload, which
                // reparses the layer in all frames.
                ParsePSD((MainWindowController.NSTemplateFrameInfo)null, layer, false);
            }
        }

        [Action ("ParseLayerInCurrentFrame:")]
        void ParseLayerInCurrentFrame (NSObject sender)
        {
            var layer = GetClickedLayer();
            if(layer != null) {
                ParsePSD(Frames[(nuint)SelectedFrameIndex], layer, false);
            }
        }

        [Action ("ReparseSelectedLayer:")]
        void ReparseSelectedLayer(NSObject sender)
        {
            var layer = GetClickedLayer();
            if(layer != null) {
                ParsePSD(layer);
            }
        }

        [Action ("SelectLayerInPhotoshop:")]
        void SelectLayerInPhotoshop (NSObject sender)
        {
            SelectLayerInPhotoshop(GetClickedLayer());
        }

        [Action("ShowDetectionSettingsEditorForCurrentLayer:")]
        void ShowDetectionSettingsEditorForCurrentLayer(NSObject sender)
        {
            ShowDetectionSettingsEditor(GetClickedLayer());
        }

        [Action("ShowDynamicMaskApplyEditorForClickedLayer:")]
        void ShowDynamicMaskApplyEditorForClickedLayer(NSObject sender)
        {
            ShowDynamicMaskApplyEditor(GetClickedLayer());
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // When disposing, this stops listening to settings changes, disposes Tool and the
            // observers, and releases the outlets. The base class is always called.
            if(disposing) {
                PhotoTestTool2.Properties.Settings.Default.PropertyChanged -= Default_PropertyChanged;
                Tool.Dispose();
                observers.Dispose();
                ReleaseDesignerOutlets();
            }
            base.Dispose(disposing);
        }

        #region Outlets
        /// <summary>
        /// Outlet properties are connected to their controls from the window's interface file when
        /// it loads.
        /// </summary>
        [Outlet]
        NSButton addButton { get; set; }

        [Outlet]
        NSMenuItem AddRasterizationMenuItem { get; set; }

        [Outlet]
        NSButton cancelButton { get; set; }

        /// <summary>
        /// This constraint and the animation-controls constraints below size or hide parts of the
        /// layout from code.
        /// </summary>
        [Outlet]
        NSLayoutConstraint CancelButtonZeroWidthConstarint { get; set; }

        [Outlet]
        NSTabView centerTabView { get; set; }

        [Outlet]
        NSMenuItem ChangeRasterizationMenuItem { get; set; }

        [Outlet]
        NSButton exportButton { get; set; }

        [Outlet]
        TestToolMac.MultiPhotoForm.FilterOptionsViewController FilterOptions { get; set; }

        [Outlet]
        NSPopover FilterPopover { get; set; }

        [Outlet]
        NSArrayController framesArrayController { get; set; }

        [Outlet]
        NSLayoutConstraint hideAnimationControlsConstraints { get; set; }

        [Outlet]
        PanAndZoomImageView layerImageView { get; set; }

        [Outlet]
        NSArrayController LayersArrayController { get; set; }

        /// <summary>
        /// This grid's site is the context passed to every PropertyEditorRunnerMac opened from this
        /// window.
        /// </summary>
        [Outlet]
        MacPropertyGrid.VDPropertyGridView LayersPropertyGrid { get; set; }

        [Outlet]
        NSTableView LayersTableView { get; set; }

        [Outlet]
        NSMenu layerViewMenu { get; set; }

        [Outlet]
        NSArrayController orientationArrayController { get; set; }

        [Outlet]
        NSSegmentedControl OrientationSelectionControl { get; set; }

        [Outlet]
        NSButton parsePSDButton { get; set; }

        [Outlet]
        PanAndZoomImageView previousResultImageView { get; set; }

        [Outlet]
        ControlLibraryMac.AVPlayerUtils.AVPlayerClickableView previousResultPlayerView { get; set; }

        [Outlet]
        NSButton processButton { get; set; }

        [Outlet]
        PanAndZoomImageView resultImageView { get; set; }

        [Outlet]
        ControlLibraryMac.AVPlayerUtils.AVPlayerClickableView resultPlayserView { get; set; }

        [Outlet]
        NSLayoutConstraint showAnimationControlsConstraints { get; set; }

        [Outlet]
        PanAndZoomImageView sourceImageView { get; set; }

        [Outlet]
        NSArrayController TestPhotosArrayController { get; set; }

        /// <summary>
        /// Selection indexes in this view feed the delete and process actions and map to positions
        /// in FilteredTestPhotos.
        /// </summary>
        [Outlet]
        NSCollectionView testPhotosCollectionView { get; set; }

        [Outlet]
        ControlLibraryMac.DragAndDroppableView WindowView { get; set; }
        #endregion
    }
}
