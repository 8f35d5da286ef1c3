/*
 * Handles photo filtering and processing for the main window, plus the context-menu and editor
 * actions for template layers. Processing is gated by ValidateTemplateBeforeProcessing, which
 * passes ShowValidationErrorDialog to the tool as its error callback and clears
 * shouldValidateTemplateBeforeProcessing once validation passes or the user suppresses it. A layer
 * action takes its target either from the clicked row of the layers table (context menu) or from
 * the array controller's selection (main menu). Rasterization submenus are rebuilt on demand, and
 * each item carries its payload in RepresentedObject for an exported selector. Computed bindable
 * properties are refreshed through explicit will/did change notifications, and confirmed editor
 * results are written back to the project through the savers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using ControlLibraryMac;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Core;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.DataSavers;
using TestToolMac.CustomUI;
using TestToolMac.MultiPhotoForm;
using SixLabors.ImageSharp;
using CoreGraphics;
using MacPropertyGrid;
using CoreUI.GoogleAnalytics;
using SystemDialogs;
using TestToolMac.MethodEditor;
using static CocoaUtils.CocoaExtensions;
using TestToolMac.CocoaUtils;
using static TestToolMac.CocoaUtils.NSObjectExtensions;

namespace TestToolMac
{
    public partial class MainWindowController : NSGaTrackedWindowController, INSWindowDelegate, INSMenuValidation,
        MethodEditor.MethodEditor.IEditorChangeNotificationReceiver, IDetectorVersionProvider,
        IItemsProvider<TemplateImageLayerInfo>, IItemsProviderEx<GradientMap>, IItemsProvider<GradientMap>
    {
        /// <summary>
        /// Backing field for EditRasterizationMenuEnabled, recomputed each time the
        /// edit-rasterization submenu for the clicked layer is rebuilt.
        /// </summary>
        private bool editRasterizationMenuEnabled;

        /// <summary>
        /// Re-applies FilterOptions from testPhotos into FilteredTestPhotos and keeps whatever part
        /// of the old selection survives. The selection is captured first, before the filtered
        /// collection changes.
        /// </summary>
        private void FilterPhotos()
        {
            var nsSelectedPhotos = TestPhotosArrayController.SelectedObjects.Cast<NSTestPhoto>().ToArray();
            // The filter writes into FilteredTestPhotos, so bound views need this explicit
            // will/did pair to re-read it.
            this.WillChangeValue(x => x.FilteredTestPhotos);
            FilterOptions.FilterPhotos(testPhotos, FilteredTestPhotos, Tool);
            this.DidChangeValue(x => x.FilteredTestPhotos);
            OnFilteredTestPhotosUpdate();

            // Only photos that were selected and are still visible get reselected. For example,
            // with A and B selected and B filtered out, only A stays selected.
            var nsPhotosToSelect = nsSelectedPhotos.Intersect(FilteredTestPhotos).ToArray();

            // Clearing first makes AddSelectedObjects produce exactly the intersection instead of
            // adding to a stale selection.
            testPhotosCollectionView.DeselectAll(this);
            TestPhotosArrayController.AddSelectedObjects(nsPhotosToSelect);
        }

        /// <summary>
        /// The index is a position in FilteredTestPhotos (the displayed list), not in testPhotos.
        /// </summary>
        void ProcessImage(nuint index)
        {
            var photo = FilteredTestPhotos[index];
            ProcessTestImages(new[] {photo.TestImage});
        }

        /// <summary>
        /// Checks preconditions in order: a template is loaded, then at least one photo is in scope
        /// (all filtered photos when allPhotos is true, otherwise the collection view selection),
        /// then template validation. Each of the first two failures shows an error and returns
        /// false.
        /// </summary>
        bool CanProcess(bool allPhotos)
        {
            if (Template == null)
            {
                ApplicationDelegate.ShowError(
                    StringResources.MainFormMBReloadPSDFirst, StringResources.MBTitleError);
                return false;
            }

            var photoCount = allPhotos ? FilteredTestPhotos.Count : testPhotosCollectionView.SelectionIndexes.Count;
            if ( photoCount == 0)
            {
                ApplicationDelegate.ShowError(StringResources.MainFormMBSelectTestPhotoFirst, StringResources.MBTitleError);
                return false;
            }

            // Validation can be skipped on later calls once it has passed or been suppressed; see
            // ValidateTemplateBeforeProcessing.
            return !TestTool.ValidationIsFailed(ValidateTemplateBeforeProcessing());
        }

        /// <summary>
        /// Unlike CanProcess, this checks only template validation before opening the multi-photo
        /// window.
        /// </summary>
        public void ProcessMultiPhoto()
        {
            if (TestTool.ValidationIsFailed(ValidateTemplateBeforeProcessing())) return;

            // Selection indexes are positions in FilteredTestPhotos, so each one is mapped through
            // that list. The projection is deferred LINQ and runs when the form enumerates it.
            var multiPhotoFormController = new MultiPhotoFormController(Tool,
                testPhotos,
                testPhotosCollectionView.SelectionIndexes.Select(i => FilteredTestPhotos.AsEnumerable().ElementAt((int) i)),
                FilterOptions,
                Array.Empty<string>()
                );
            
            multiPhotoFormController.ShowWindow(this);
        }
        /// <summary>
        /// If Tool or Template is null, the lifted comparison yields false. Otherwise it is true
        /// only when the template has more than one photo index.
        /// </summary>
        [Export("multiProcessingEnabled")]
        public bool MultiProcessingEnabled => Tool?.Template?.PhotoIndicesCount() > 1;

        /// <summary>
        /// The controller and the application delegate both expose MultiProcessingEnabled to
        /// bindings, so both get a change notification.
        /// </summary>
        public void UpdateMultiPhotoButtons()
        {
            this.WillDidChangeValue( x => x.MultiProcessingEnabled);
            ApplicationDelegate.WillDidChangeValue( x => x.MultiProcessingEnabled);
        }


        /// <summary>
        /// These visibility flags are computed from the clicked row and never notify on their own,
        /// so MenuWillOpen re-raises them.
        /// </summary>
        [Export("ShouldShowEditMethodsItem")]
        public bool ShouldShowEditMethodsItem => GetClickedLayer()?.TemplateLayer is TemplateUserImageInfo;
        [Export("ShouldShowApplyDynamicMaskItems")]
        public bool ShouldShowApplyDynamicMaskItems => GetClickedLayer()?.TemplateLayer is IDynamicMaskTarget;
        [Export("ShouldShowDetectionSettingsItem")]
        public bool ShouldShowDetectionSettingsItem =>
            GetClickedLayer()?.TemplateLayer is TemplateUserImageInfo;
        [Export("ShouldShowRasterizationItems")]
        public bool ShouldShowRasterizationItems => GetClickedLayer()?.TemplateLayer is TemplateSpriteInfo;

        /// <summary>
        /// Only user-image layers carry a methods list, so any other layer type is ignored.
        /// </summary>
        void EditMethodsForLayer(NSLayerInfo layer)
        {
            if (layer.TemplateLayer is TemplateUserImageInfo imageInfo)
            {
                ShowMethodEditor(imageInfo);
            }
        }

        public void EditMethodsForSelectedLayer()
        {
            EditMethodsForLayer(GetSelectedLayer());
        }

        /// <summary>
        /// Runs only for the layers context menu. It rebuilds both rasterization submenus for the
        /// clicked row and re-announces the visibility properties, because ClickedRow changes
        /// without any KVO notice.
        /// </summary>
        [Export("menuWillOpen:")]
        public void MenuWillOpen(NSMenu menu)
        {
            if (menu == layerViewMenu)
            {
                UpdateEditRasterizationMenuForClickedLayer();
                UpdateAddRasterizationMenu();
                this.WillDidChangeValue(x => x.ShouldShowApplyDynamicMaskItems);
                this.WillDidChangeValue( x => x.ShouldShowDetectionSettingsItem);
                this.WillDidChangeValue( x => x.ShouldShowEditMethodsItem);
                this.WillDidChangeValue( x => x.ShouldShowRasterizationItems);
            }
        }

        /// <summary>
        /// ClickedRow is negative when the click was not on a row, and then this returns null.
        /// Otherwise the row indexes the layers of the currently selected frame and orientation.
        /// </summary>
        private NSLayerInfo GetClickedLayer()
        {
            var clickedRow = LayersTableView.ClickedRow;
            if (clickedRow < 0)
                return null;
            return Frames[(nuint)SelectedFrameIndex].Orientations[(nuint)(uint)SelectedOrientationSegmentIndex].Layers[(nuint)clickedRow].LayerInfo;
        }

        /// <summary>
        /// Returns null when nothing is selected or when the first selected object is not an
        /// NSLayerInfoWrapper.
        /// </summary>
        private NSLayerInfo GetSelectedLayer() => (LayersArrayController.SelectedObjects.FirstOrDefault() as NSLayerInfoWrapper)?.LayerInfo;

        /// <summary>
        /// Main-menu variant: items added here dispatch to addRasterizationSelectedLayer:, while
        /// the context menu uses addRasterizationClickedLayer:.
        /// </summary>
        public void UpdateRasterizationMenusForSelectedLayer(NSMenuItem addMenu, NSMenuItem editMenu)
        {
            UpdateAddRasterizationMenu(addMenu, this.GetExportName(nameof(AddRasterizationSelectedLayer)));
            UpdateEditRasterizationMenu(editMenu, GetSelectedLayer());
        }

        /// <summary>
        /// Previews are square, 128 by 128, because Size(int) sets both sides. Each loaded photo is
        /// reported through AddTestPhoto.
        /// </summary>
        void LoadTestPhotos(IEnumerable<string> fileNames)
        {
            const int previewSideSize = 128;
            var previewSize = new Size(previewSideSize);
            
            Tool.LoadTestPhotos(fileNames, previewSize, AddTestPhoto);
            
        }
       

        /// <summary>
        /// Returns true only when the user answers OK; Cancel or any other response gives false.
        /// </summary>
        private bool ShowOkCancelDialog(string message, string caption = "") =>
            UserInteractionProvider.Show(message, caption, UserResponseOption.OK | UserResponseOption.Cancel, MessageType.Question) ==
            UserResponse.OK;

        /// <summary>
        /// Photoshop is brought to the front only when the tool reports it selected the layer. If
        /// no Scripting Bridge object is returned for the bundle id, nothing is activated.
        /// </summary>
        private void SelectLayerInPhotoshop(NSLayerInfo layer)
        {
            if (layer == null)
                return;

            if (Tool.SelectLayerInPhotoshop(layer.TemplateLayer))
            {
                // The Scripting Bridge object is disposed when the method exits.
                using var sbObject = ScriptingBridge.SBApplication.GetApplication("com.adobe.photoshop");
                sbObject?.Activate();

            }
        }

        public void SelectSelectedLayerInPhotoshop() => SelectLayerInPhotoshop(GetSelectedLayer());

        /// <summary>
        /// Needs both a rasterization method with a sprite and a target layer; otherwise it does
        /// nothing. The RasterizationService is registered as the
        /// IStartupService&lt;SQMethodBase&gt; of a property-editor run over the layer's
        /// MethodsList, so that run gets the chosen method and sprite with the Edit action.
        /// </summary>
        private void EditRasterization(RasterizationLayerPair rasterizationLayerPair)
        {
            if (rasterizationLayerPair?.Method?.Sprite == null || rasterizationLayerPair?.Layer == null)
                return;
            var templateLayer = rasterizationLayerPair.Layer;
            var startupService = new RasterizationService(templateLayer, rasterizationLayerPair.Method.Sprite,
                rasterizationLayerPair.Method, RasterizationService.StartupAction.Edit);

            var objectsLayersPropertyView = LayersPropertyGrid.Site;
            var editRunner = new PropertyEditorRunnerMac(templateLayer, nameof(TemplateUserImageInfo.MethodsList), objectsLayersPropertyView);

            editRunner.AddService( typeof(IStartupService<SQMethodBase>), startupService);

            editRunner.Run();
        }

        /// <summary>
        /// The submenu item's RepresentedObject wraps the user-image layer that receives the
        /// method, and targetLayer supplies the sprite. The editor opens only when targetLayer
        /// wraps a TemplateSpriteInfo. It runs with the Create action and no existing method.
        /// </summary>
        void AddRasterization(NSMenuItem sender, NSLayerInfo targetLayer)
        {
            var imageInfo = (sender.RepresentedObject as ObjectWrapper<TemplateUserImageInfo>).WrappedObject;
            if (targetLayer.WrappedObject is TemplateSpriteInfo sprite && imageInfo != null)
            {
                var layer = imageInfo;
                var objectsLayersPropertyView = LayersPropertyGrid.Site;
                var editRunner = new PropertyEditorRunnerMac(layer, nameof(TemplateUserImageInfo.MethodsList), objectsLayersPropertyView);
                var startupService = new RasterizationService(layer, sprite, null, RasterizationService.StartupAction.Create);
                editRunner.AddService(typeof(IStartupService<SQMethodBase>), startupService );
                editRunner.Run();
            }
        }

        /// <summary>
        /// The two exported actions differ only in where the sprite layer comes from: the clicked
        /// row or the table selection.
        /// </summary>
        [Export("addRasterizationClickedLayer:")]
        void AddRasterizationClickedLayer(NSObject sender) => AddRasterization(sender as NSMenuItem, GetClickedLayer());
        [Export("addRasterizationSelectedLayer:")]
        void AddRasterizationSelectedLayer(NSObject sender) =>AddRasterization(sender as NSMenuItem, GetSelectedLayer());

        /// <summary>
        /// The payload is the RasterizationLayerPair set by UpdateEditRasterizationMenu. Only items
        /// whose sprite name matches the target sprite are given this action.
        /// </summary>
        [Export("editRasterizationAction:")]
        void EditRasterizationAction(NSObject sender)
        {
            var pair = (sender as NSMenuItem).RepresentedObject as RasterizationLayerPair;
            EditRasterization(pair);
        }
        /// <summary>
        /// Lists each user-image layer of the current frame and orientation. selectorName decides
        /// which exported action the items trigger; callers pass it through GetExportName so it
        /// matches an Export attribute. Items go into menu.Submenu, which this method does not
        /// create.
        /// </summary>
        public void UpdateAddRasterizationMenu(NSMenuItem menu, string selectorName)
        {
            menu.Clear();

            // With no template or no selected frame, the menu is left empty after clearing.
            if (Template == null || SelectedFrameIndex == -1) return;

            var imageLayers =
                Frames[(nuint)SelectedFrameIndex].Orientations[(nuint)(uint)SelectedOrientationSegmentIndex].Layers.AsEnumerable()
                    .Where(layer => layer.LayerInfo.TemplateLayer.LayerType == TemplateLayerType.UserImage);

            foreach (var layer in imageLayers)
            {
                menu.Submenu.AddItem(new NSMenuItem(layer.LayerInfo.Name)
                {
                    Target = this,
                    Image = layer.LayerInfo.Preview,
                    RepresentedObject = new ObjectWrapper<TemplateUserImageInfo>(layer.LayerInfo.TemplateLayer as TemplateUserImageInfo),
                    Action = new Selector(selectorName)
                });
            }
        }

        private void UpdateAddRasterizationMenu()
        {
            UpdateAddRasterizationMenu(AddRasterizationMenuItem,
                this.GetExportName(nameof(AddRasterizationClickedLayer)));
        }
        [Export("editRasterizationMenuEnabled")]
        public bool EditRasterizationMenuEnabled
        {
            get => editRasterizationMenuEnabled;
            set => this.SetProperty(ref editRasterizationMenuEnabled, value, nameof(EditRasterizationMenuEnabled));
        }
        /// <summary>
        /// The enabled flag follows whether the submenu ended up with any items after the rebuild.
        /// </summary>
        private void UpdateEditRasterizationMenuForClickedLayer()
        {
            UpdateEditRasterizationMenu(ChangeRasterizationMenuItem, GetClickedLayer());  
            EditRasterizationMenuEnabled = ChangeRasterizationMenuItem.Submenu.Items.Any();

        }
        

        /// <summary>
        /// For a sprite target, this lists each user-image layer in the current frame and
        /// orientation that has a rasterization method whose sprite Equals the target. Each layer's
        /// submenu shows all of its methods, and rasterization titles get the sprite name appended.
        /// Example: layer Photo with Crop, Rasterization(Star) and Rasterization(Moon), target
        /// Star. The result is Photo with three entries, and only the Star entry has an action.
        /// </summary>
        public void UpdateEditRasterizationMenu(NSMenuItem menu, NSLayerInfo targetLayer)
        {
            //Clicked layer is not sprite 
            var spriteInfo = targetLayer?.WrappedObject;
            if (!(spriteInfo is TemplateSpriteInfo clickedSprite)) return;

            var imageLayers = Frames[(nuint)SelectedFrameIndex].Orientations[(nuint)(uint)SelectedOrientationSegmentIndex].Layers
                .AsEnumerable()
                .Where(layer =>
                    layer.LayerInfo.TemplateLayer.LayerType == TemplateLayerType.UserImage &&
                    ((TemplateUserImageInfo) layer.LayerInfo.TemplateLayer).MethodsList
                    .Any(method => method is SQMethodRasterization rasterizationMethod && rasterizationMethod.Sprite.Equals(clickedSprite))
                    );
                
            // Clearing happens only after the sprite check, so a non-sprite target returns with
            // the submenu unchanged.
            menu.Clear();

            foreach (var layer in imageLayers)
            {
                var item = new NSMenuItem(layer.LayerInfo.Name)
                {
                    Target = this,
                    Image = layer.LayerInfo.Preview,
                    Submenu = new NSMenu()
                };

                foreach (var method in ((TemplateUserImageInfo)layer.LayerInfo.TemplateLayer).MethodsList)
                {
                    var methodItem = new NSMenuItem(method.FriendlyName);

                    if (method is SQMethodRasterization rasterizationMethod)
                    {
                        methodItem.Title += " " + rasterizationMethod.Sprite.Name;
                        // The match here compares sprite names, whereas the layer filter above
                        // compares sprites with Equals.
                        if (rasterizationMethod.Sprite.Name.Equals(spriteInfo.Name))
                        {
                            var imageInfo = (TemplateUserImageInfo)layer.LayerInfo.TemplateLayer;
                            methodItem.Target = this;
                            methodItem.Action = new Selector("editRasterizationAction:");
                            methodItem.RepresentedObject = new RasterizationLayerPair
                            {
                                Method = rasterizationMethod, Layer = imageInfo
                            };
                        }
                    }

                    item.Submenu.AddItem(methodItem);

                }

                // Creates the submenu on first use when the menu item has none.
                menu.Submenu ??= new NSMenu();
                menu.Submenu.AddItem(item);
            }
        }

        [Export("ExportEnabled")]
        public bool ExportEnabled => Tool.AnyImageProcessed();

        /// <summary>
        /// This is the error callback for Tool.ValidateTemplateBeforeProcessing. When
        /// instructionMessage is empty it returns false without showing anything. Otherwise it
        /// shows a modal critical alert and returns true only if the result, cast to UserResponse,
        /// equals UserResponse.OK.
        /// </summary>
        private bool ShowValidationErrorDialog(string message,  string instructionMessage)
        {

            var proceed = false;
            if (string.IsNullOrEmpty(instructionMessage)) return proceed;


            using var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                InformativeText = message,
                MessageText = instructionMessage,
                Window =
                {
                    Title = StringResources.MBTitleError
                }
            };

            alert.AddButton(StringResources.MainFormDlgContinueAnyway);
            alert.Buttons[0].Tag = 0;
            alert.Buttons[0].ToolTip = StringResources.MainFormDlgUnexpectedResult;

            alert.AddButton(StringResources.ButtonCancel);
            // Gives the second button the tag UserResponse.Cancel, so choosing it casts to Cancel
            // below.
            alert.Buttons[1].Tag = (int)UserResponse.Cancel;
            alert.Buttons[1].ToolTip = StringResources.MainFormDlgDontProcessPhoto;

            alert.ShowsHelp = true;
            // The help button opens the multi-photo help link; returning true marks help as
            // handled.
            alert.ShowHelp = (localAlert) =>
            {
                SysLib.SystemUtils.OpenHyperlink(StringResources.MainFormMultiPhotoHelpLink);
                return true;
            };

            alert.ShowsSuppressionButton = true;
            alert.SuppressionButton.Title = StringResources.MainFormDlgCheckIgnoreValidationErrors;

            var choice = (UserResponse) (int) alert.RunModal();
            proceed = choice == UserResponse.OK;

            // Ticking the suppression box turns off further template validation for this
            // controller, unless the choice was Cancel.
            if (alert.SuppressionButton.State == NSCellStateValue.On && choice != UserResponse.Cancel)
            {
                shouldValidateTemplateBeforeProcessing = false;
            }

            return proceed;
        }

        /// <summary>
        /// Validates only while shouldValidateTemplateBeforeProcessing is set. A passing result
        /// clears the flag, so later calls return Ok without validating while it stays false.
        /// </summary>
        ValidationResult ValidateTemplateBeforeProcessing()
        {
            var result = ValidationResult.Ok;
            if (shouldValidateTemplateBeforeProcessing)
            {
                result = Tool.ValidateTemplateBeforeProcessing(
                    ShowValidationErrorDialog, showModal: true);
                if (result == ValidationResult.Ok)
                {
                    shouldValidateTemplateBeforeProcessing = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Persists a layer after its dynamic settings change, choosing the saver by runtime type.
        /// Any type other than the two handled ones throws.
        /// </summary>
        private void UpdateDynamicMaskTarget(TemplateLayerInfoBase target)
        {
            switch (target)
            {
                case TemplateUserImageInfo userImageInfo:
                    UserImageSaver.UpdateUserImageInfo(userImageInfo, Tool.Project);
                    return;
                case TemplateLayerInfo layerInfo:
                    GraphicLayerSaver.UpdateGraphicLayerInfo(layerInfo, Tool.Project);
                    return;
                default:
                    throw new InvalidOperationException("Unsupported target type");

            }
        }

        public void ShowDynamicMaskApplyEditorForSelectedLayer()
        {
            ShowDynamicMaskApplyEditor(GetSelectedLayer());
        }

        public void ShowDynamicPositionEditorForSelectedLayer()
        {
            ShowDynamicPositionEditor(GetSelectedLayer());
        }

        /// <summary>
        /// Reuses the dynamic-mask editor for the DynamicPosition value. The new value is stored
        /// and saved only when the edit is confirmed.
        /// </summary>
        private void ShowDynamicPositionEditor(NSLayerInfo layer)
        {
            var templateInfo = layer?.TemplateLayer;
            if (templateInfo is IDynamicPositionTarget target &&
                EditDynamicMaskApplyInfo(templateInfo, target.DynamicPosition, out var newValue))
            {
                target.DynamicPosition = newValue;
                UpdateDynamicMaskTarget(templateInfo);
            }
        }

        private void ShowDynamicMaskApplyEditor(NSLayerInfo layer)
        {
            var templateInfo = layer?.TemplateLayer;
            if (templateInfo is IDynamicMaskTarget target)
            {
                // The old value is kept so a change in IgnorePSDMask can be detected after the
                // edit.
                var oldValue = target.DynamicMask;
                if (EditDynamicMaskApplyInfo(templateInfo, target.DynamicMask, out var newValue))
                {
                    target.DynamicMask = newValue;
                    UpdateDynamicMaskTarget(templateInfo);
                    SuggestLayerReloadAfterDynamicMaskSettingsChanged(oldValue, newValue, layer);
                }
            }
        }

        /// <summary>
        /// Prompts only when IgnorePSDMask changed. If the user confirms, the PSD is re-parsed for
        /// that layer. Returns whether a re-parse was started.
        /// </summary>
        private bool SuggestLayerReloadAfterDynamicMaskSettingsChanged(DynamicMaskApplyInfo oldVal,
            DynamicMaskApplyInfo newVal, NSLayerInfo layer)
        {
            if (oldVal.IgnorePSDMask == newVal.IgnorePSDMask) return false;
            var message = string.Format(StringResources.SuggestLayerReloadAfterDynamicMaskSettingsChangedFmt,
                StringResources.DynamicMaskEditorIgnorePsMask);
            if (UserInteractionProvider.Show(message,
                    StringResources.MBTitleConfirm, UserResponseOption.OK | UserResponseOption.Cancel,
                    MessageType.Question) == UserResponse.OK)
            {
                ParsePSD(layer);
                return true;
            }

            return false;
        }

        public void ShowDetectionSettingsEditorForSelectedLayer()
        {
            ShowDetectionSettingsEditor(GetSelectedLayer());
        }

        /// <summary>
        /// Opens a property editor on DetectionInfo. The result is saved to the project only when
        /// it compares unequal (!=) to the current value.
        /// </summary>
        private void ShowDetectionSettingsEditor(NSLayerInfo layer)
        {
            if (layer?.TemplateLayer is TemplateUserImageInfo userImageInfo)
            {
                var siteForProps = LayersPropertyGrid.Site;
                var props = new PropertyEditorRunnerMac(userImageInfo, nameof(TemplateUserImageInfo.DetectionInfo), siteForProps);
                var result = (DynamicMaskCreationInfo)props.Run();
                if (result != userImageInfo.DetectionInfo)
                {
                    userImageInfo.DetectionInfo = result;
                    UserImageSaver.UpdateUserImageInfo(userImageInfo, Tool.Project);
                }
            }
        }

        /// <summary>Parses current file if layerToParse == null</summary>
        public void ParsePSD(NSLayerInfo layerToParse = null)
        {
            // Forwards to the three-argument overload with null first and false last; the layer,
            // possibly null, is passed through unchanged.
            ParsePSD(null, layerToParse, false);
        }
    }
}
