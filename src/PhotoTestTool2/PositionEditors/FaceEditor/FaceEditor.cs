/*
 * Lets the user pick weighted face landmarks and an aim point that place a face-insertion method's
 * image, checks the pick and renders previews from a throwaway test template. The constructor
 * takes the face-insertion method from the form's context and builds the per-mode preset
 * positions. Every position change re-runs validation. Before processing, the form's position is
 * copied into EditableParamsCopy and a temporary project and template are built for the base class
 * to render. The layers menu toggles entries in importedGraphicLayers, and that set decides
 * whether the test template is a bare 1024×1024 document or a trimmed copy of the real template.
 */
using ControlLibrary;
using ControlLibrary.Sprite;
using GeometryPrimitives;
using PhotoTestTool2.CustomUI.MenuDescriptor;
using PhotoTestTool2.Entities;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using SpriteLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

using static PhotoTestTool2.Methods.SQMethodFaceInsertion;

namespace PhotoTestTool2.PositionEditors.FaceEditor
{
    public class FaceEditor : PositionEditorCommons<EditableParams>, ISpritePositionValidator
    {
        /// <summary>
        /// The face-insertion method being edited; it supplies the user image, its template and the
        /// method that test templates clone.
        /// </summary>
        private readonly SQMethodFaceInsertion faceInsertion;
        protected readonly IFacePositionEditorUI faceEditorForm;

        /// <summary>
        /// Makes sure the zero-opacity warning is shown at most once per editor instance.
        /// </summary>
        private bool opacityWarningShown = false;
        private bool disposed;

        /// <summary>
        /// Per position mode, the presets offered to the user: a custom entry, the eyes-and-mouth
        /// default and an eyes-only preset.
        /// </summary>
        public IReadOnlyDictionary<FacePositionMode, IEnumerable<PredefinedPosition>> PredefinedPositions { get; }
        public IReadOnlyDictionary<FacePositionMode, PredefinedPosition> DefaultPosition { get; }

        protected override List<PositionPoint> EditableParamsCopyPosition =>
            EditableParamsCopy.Position!;

        protected override Point EditableParamsCopyInnerRectPoint =>
            EditableParamsCopy.InnerRectPoint;

        #region Extra layer management

        /// <summary>
        /// Layers the user has chosen to render with the preview; a non-empty set switches
        /// PrepareTestTemplate to the imported-template path.
        /// </summary>
        private readonly List<TemplateLayerInfo> importedGraphicLayers = [];

        #endregion

        /// <summary>
        /// Precondition: the form's ContextInstance must be an SQMethodFaceInsertion; otherwise the
        /// as-cast yields null and the first use of faceInsertion throws.
        /// </summary>
        public FaceEditor(IFacePositionEditorUI faceEditorForm, object value, IServiceProvider provider, bool useLocalProcessing = true)
            : base(faceEditorForm, value, provider, useLocalProcessing)
        {
            this.faceEditorForm = faceEditorForm;
            faceInsertion = (faceEditorForm.ContextInstance as SQMethodFaceInsertion)!;
            PredefinedPositions = GetPredefinedPositions(out var defaultPosition);
            DefaultPosition = defaultPosition;
        }

        public override void UIReady()
        {
            // The saved method's position mode is pushed to the form before base setup runs, and a
            // preview follows once the UI is ready.
            faceEditorForm.PositionMode = faceInsertion.PositionMode;
            base.UIReady();
            DoPreviewIfAllowed();
        }

        protected override void FillCopyFromMenu()
        {
            // Walks from the edited user image up to its whole template, so positions can be
            // copied from any frame and orientation.
            var templateInfo = faceInsertion.UserImage!.Parent!.TemplateFrame!.parent!;
            var menu = new MenuDescriptor();
            foreach (var frameInfo in templateInfo.Frames)
            {
                // Frames are numbered from one in the menu, so index 0 shows as frame 1.
                var frameMenu = new MenuItemDescriptor(string.Format(StringResources.SpriteFormCopyPositionFrameNameFmt1, frameInfo.index + 1));

                var orientationCount = 0;
                foreach (var orientation in frameInfo.orientations)
                {
                    var orientationMenu = new MenuItemDescriptor(orientation.Key.GetFriendlyName());

                    var userImagesCount = 0;
                    foreach (var userImageInfo in orientation.Value.UserImages)
                    {
                        var name = userImageInfo.Name!;

                        // For the user image being edited, the editor's working method list is
                        // used instead of the stored one, so its entry reflects the editor's
                        // initial values rather than other images' saved ones.
                        var methods = faceInsertion.UserImage == userImageInfo ? currentEditorList : userImageInfo.MethodsList;

                        var method = methods.OfType<SQMethodFaceInsertion>().FirstOrDefault();
                        // Only user images that carry a face-insertion method become menu items;
                        // the others cannot supply a face position.
                        if (method != null)
                        {
                            if (userImageInfo == faceInsertion.UserImage)
                            {
                                name = string.Format(StringResources.InitialValuesFmt1, name);
                            }

                            var menuItem = new MenuItemDescriptor
                            {
                                Name = name,
                                Handler = copyPositionFromItem_Click,
                                Tag = method
                            };
                            orientationMenu.SubMenus.Add(menuItem);
                            userImagesCount++;
                        }
                    }
                    // Orientations with no usable user image are dropped, and frames with no
                    // remaining orientation are dropped below, so the menu never holds empty
                    // branches.
                    if (userImagesCount > 0)
                    {
                        frameMenu.SubMenus.Add(orientationMenu);
                        orientationCount++;
                    }
                }
                if (orientationCount > 0)
                {
                    menu.Add(frameMenu);
                }
            }

            // With no source at all, the whole menu is disabled rather than shown empty.
            menu.Enabled = menu.Count > 0;
            faceEditorForm.FillCopyFromMenu(menu);
        }

        protected override void FillAdditionalLayersMenu()
        {
            var showGraphicLayersMenu = new MenuDescriptor();
            // Lists every layer of the edited user image's parent, each unchecked; which ones are
            // selected is tracked in importedGraphicLayers, not in the items.
            foreach (var layerInfo in faceInsertion.UserImage!.Parent!.Layers)
            {
                var item = new MenuItemDescriptor(layerInfo.Name!)
                {
                    Tag = layerInfo,
                    Checked = false,
                    Handler = showLayersToolStripMenuItem_DropDownItemClicked
                };
                showGraphicLayersMenu.Add(item);
            }

            showGraphicLayersMenu.Enabled = showGraphicLayersMenu.Count > 0;
            faceEditorForm.FillAdditionalLayersMenu(showGraphicLayersMenu);
        }

        private void copyPositionFromItem_Click(MenuItemDescriptor descriptor)
        {
            // The Tag was set to the source face-insertion method when the copy-from menu was
            // built.
            var r = (SQMethodFaceInsertion)descriptor.Tag!;
            CopyPositionFromItem(r);
        }

        private void showLayersToolStripMenuItem_DropDownItemClicked(MenuItemDescriptor descriptor)
        {
            if (descriptor?.Tag is TemplateLayerInfo layerInfo)
            {
                // Clicking toggles the layer: a second click on the same layer removes it from the
                // set.
                if (importedGraphicLayers.Contains(layerInfo))
                {
                    importedGraphicLayers.Remove(layerInfo);
                }
                else
                {
                    importedGraphicLayers.Add(layerInfo);
                }

                // A fully transparent user image would make layer previews look empty, so the user
                // is warned once before the new preview is rendered.
                ShowWarningIfUserImageTransparent(faceInsertion.UserImage);
                
                DoPreviewIfAllowed();
            }
        }

        private void ShowWarningIfUserImageTransparent(TemplateUserImageInfo userImage)
        {
            if (!opacityWarningShown)
            {
                // A null user image, or opacity below double.Epsilon (zero in practice), counts as
                // transparent.
                if (userImage == null || userImage.Opacity < double.Epsilon)
                {
                    opacityWarningShown = true;
                    faceEditorForm.Show(
                        StringResources.FaceEditorOpacityZeroWarning,
                        StringResources.MBTitleWarning,
                        SystemDialogs.UserResponseOption.Ok,
                        SystemDialogs.MessageType.Warning);
                }
            }
        }

        protected override void EditorForm_PositionChanged(object sender, EventArgs e)
        {
            // Validation runs after the base handling on every position change, so the preview
            // slots always show the current error text.
            base.EditorForm_PositionChanged(sender, e);
            ValidatePosition();
        }

        private (TemplateInfo templateInfo, Ptt2Project tempProject) PrepareTestTemplate()
        {
            // The temporary project is typed FACE and owned by the caller, which disposes it after
            // processing.
            var tempProject = CreateTemporaryProject();
            tempProject.Type = ProjectType.FACE;
            
            string resourcesPath = tempProject.ResourcesPath!;
            Directory.CreateDirectory(resourcesPath);
            TemplateInfo templateInfo;
            try
            {
                // Uses the trimmed real template when layers are selected; the analytics event is
                // sent only the first time that path is used while AdditionalLayersStatSent is
                // false.
                if (importedGraphicLayers.Count > 0)
                {
                    templateInfo = CreateImportedRasterizationTestTemplate(resourcesPath);
                    if (!AdditionalLayersStatSent)
                    {
                        GA.FeatureEvent.Send("use", "Additional layers in SpriteEditor");
                        AdditionalLayersStatSent = true;
                    }
                }
                else
                {
                    templateInfo = CreateSimpleTestTemplate(resourcesPath);
                }
            }
            catch (Exception)
            {
                // On any failure while building the template, the whole temporary project folder
                // is deleted recursively and the exception is rethrown, so no half-built folder is
                // left behind.
                Directory.Delete(tempProject.BasePath!, true);
                throw;
            }
                
            return (templateInfo, tempProject);
        }

        private TemplateInfo CreateSimpleTestTemplate(string resourcesPath)
        {
            // A 1024×1024 document with one frame and a single Universal orientation is enough to
            // render the face placement on its own.
            var docSize = new SizeD(1024, 1024);
            var templateInfo = new TemplateInfo(1, null);
            var frameInfo = templateInfo.Frames[0];
            var orientationInfo = new TemplateOrientationInfo(frameInfo, TemplateOrientation.Universal);
            frameInfo.AddOrientationInfo(TemplateOrientation.Universal, orientationInfo);

            // Creating an existing directory does nothing, so this call is harmless after
            // PrepareTestTemplate's call.
            Directory.CreateDirectory(resourcesPath);

            // Main image
            templateInfo.Documents[TemplateOrientation.Universal] = new DocumentInfo("FakeSpriteDoc", docSize.Width, docSize.Height, null);
            ImageExporter.ExportBasisLayerMainSize(orientationInfo.BackgroundBasisLayer, resourcesPath);

            // User images
            var userImageLayerInfo = new LayerInfo(0,
                Photoshop.PsBlendMode.psNormalBlend, 255, ["FakeSpriteUserImage"], 0,
                copyPathArray: true);
            var userImageInfo = new TemplateUserImageInfo(orientationInfo, 0, userImageLayerInfo, UserImage.UserImageType.FRAME, false)
                {
                    LayerPersistentId = 1
                };
            // The user image region spans the full document, corners (0,0), (1024,0), (1024,1024)
            // and (0,1024), so the photo fills the test canvas.
            Quadrangle quadrangle = new Quadrangle(new Point2D(0, 0), new Point2D(docSize.Width, 0),
                new Point2D(docSize.Width, docSize.Height), new Point2D(0, docSize.Height));
            userImageInfo.Region = quadrangle;

            orientationInfo.UserImages.Add(userImageInfo);

            // The clone carries EditableParamsCopy, so previews use the unsaved edits; MaskFace
            // NONE turns off the dynamic face mask for the test render.
            var clone = faceInsertion.Clone(userImageInfo);
            clone.EditableParamsHack = EditableParamsCopy;
            clone.MaskFace = DynamicMaskKind.NONE;
            userImageInfo.MethodsList.Add(clone);

            return templateInfo;
        }

        private TemplateInfo CreateImportedRasterizationTestTemplate(string resourcesPath)
        {
            var orientation = this.faceInsertion.UserImage!.Orientation;
            var originalUserImage = this.faceInsertion.UserImage!;
            var originalFrameInfo = originalUserImage.Parent!.TemplateFrame!;
            // The source template is cloned without methods and cut down to the edited frame,
            // orientation and user image plus the chosen layers.
            var templateInfo = CloneTemplateWithoutMethods(originalFrameInfo.parent!);
            templateInfo.Subsizes.Clear();
            templateInfo.AutoResize.Enabled = false;
            
            // Only the edited frame is kept, renumbered to 0 with no delay, so the test template
            // has a single still frame.
            var frameInfo = templateInfo.Frames[originalFrameInfo.index];
            templateInfo.Frames.Clear();
            frameInfo.index = 0;
            frameInfo.delay = 0;
            templateInfo.Frames.Add(frameInfo);
            
            // ToArray snapshots the keys first, because removing entries from the dictionary while
            // enumerating its Keys would throw; the matching document is removed with each
            // orientation.
            foreach (var orientationToRemove in frameInfo.orientations.Keys.Where(k => k != orientation).ToArray())
            {
                frameInfo.orientations.Remove(orientationToRemove);
                templateInfo.Documents!.Remove(orientationToRemove);
            }
            var orientationInfo = frameInfo.orientations[orientation];

            // The user image is found by Id; First throws if no user image in the cloned
            // orientation has the edited image's Id.
            var userImageInfo = orientationInfo.UserImages.First(u => u.Id == originalUserImage.Id);
            orientationInfo.UserImages.Clear();
            orientationInfo.UserImages.Add(userImageInfo);
            userImageInfo.ImageIndex = 0;

            // Layers are matched by Id, so the selection made on the source template's layers
            // carries over to this template's layer objects.
            var graphicLayerIds2Import = importedGraphicLayers.Select(l => l.Id).ToHashSet();
            var layers = orientationInfo.Layers.Where(l => graphicLayerIds2Import.Contains(l.Id)).ToArray();
            orientationInfo.Layers.Clear();
            orientationInfo.Layers.AddRange(layers);

            // Dynamic masks, the local mask and the displacement map are removed from the user
            // image and kept layers, so the preview shows only the plain placement.
            userImageInfo.DynamicMask.DynamicMasks.Clear();
            userImageInfo.DynamicMask.IgnorePSDMask = false;

            foreach (var layer in orientationInfo.Layers)
            {
                layer.DynamicMask.DynamicMasks.Clear();
                layer.DynamicMask.IgnorePSDMask = false;
            }

            // Local mask
            userImageInfo.ClearLocalMask();
            userImageInfo.DisplacementMap = null;

            templateInfo.Subsizes.Clear();

            var clone = faceInsertion.Clone(userImageInfo);
            clone.EditableParamsHack = EditableParamsCopy;
            clone.MaskFace = DynamicMaskKind.NONE;
            // The cloned method replaces every method on the user image, so the test render
            // applies only the edited face insertion.
            userImageInfo.MethodsList.Clear();
            userImageInfo.MethodsList.Add(clone);

            // Sprites and sprite groups are removed so only the face insertion and chosen layers
            // are rendered.
            orientationInfo.Sprites.Clear();
            orientationInfo.SpriteGroups.Clear();

            // Each kept layer's PNG is copied into the temporary resources folder; the background
            // basis layer's path is then set to its export file name in that folder.
            foreach (var layer in orientationInfo.EnumerateLayers())
            {
                CopyLayerPngAndUpdatePath(layer, resourcesPath);
            }
            CopyLayerPngAndUpdatePath(orientationInfo.BackgroundBasisLayer, resourcesPath);
            orientationInfo.BackgroundBasisLayer.LayerPngPath =
                Path.Combine(resourcesPath, orientationInfo.BackgroundBasisLayer.ExportFileName!);

            return templateInfo;
        }

        protected override bool ValidatePosition()
        {
            var errorMessage = string.Empty;
            var positionIsValid = true;
            // At least two weighted points are needed; fewer sets the two-points error, otherwise
            // the mass-center check runs.
            var weighedPosition = faceEditorForm.GetWeighedPosition();
            if (weighedPosition.Count < 2)
            {
                errorMessage = StringResources.FaceEditorErrorTwoPointsNeeded;
                positionIsValid = false;
            }
            else
            {
                if (ValidatePosition(weighedPosition).Any())
                {
                    errorMessage = StringResources.FaceEditorErrorMassCenterNearMarkerPoint;
                    positionIsValid = false;
                }
            }
            // Every preview slot is cleared and given the message; when the position is valid the
            // message is empty.
            for (var i = 0; i < TestImages.Length; i++)
            {
                faceEditorForm.SetPreview(i, null, errorMessage);
            }
            return positionIsValid;
        }

        /// <summary>
        /// Face and refined-face landmarks are merged into one lookup by id; ToDictionary throws if
        /// both sets share an id, and a lookup of an id absent from both throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly IReadOnlyDictionary<FacePoint, FacePointInfo> allPossibleFacePointsInfos =
            SpritePointsGenerators.Face.FacePoints.Concat(SpritePointsGenerators.RefinedFace.FacePoints)
                .ToDictionary(p => p.id, p => p);

        /// <summary>
        /// Returns the chosen landmarks lying within 0.01 of the weighted mass center. For example,
        /// eyes weighted 1 and 0 put the center exactly on the first eye, which is then returned;
        /// two eyes with equal weights put it midway and nothing is returned.
        /// </summary>
        public IEnumerable<FacePoint> ValidatePosition(IEnumerable<PositionPoint> position)
        {
            var massCenter = GetMassCenter(position);
            return position
                .Select(pp => pp.facePoint)
                .Select(p => allPossibleFacePointsInfos[p])
                .Select(fp => (fp.id, (new VectorD(fp.x, fp.y) - new VectorD(massCenter.X, massCenter.Y)).Length))
                .Where(item => item.Length < 1e-2)
                .Select(x => x.id)
                .ToList();
        }

        /// <summary>
        /// Computes sum(w·x)/sum(w) and sum(w·y)/sum(w) over the landmark coordinates; an empty
        /// position returns (0,0). Example: x = 0 with weight 1 and x = 10 with weight 3 give (0 +
        /// 30) / 4 = 7.5.
        /// </summary>
        public Point2D GetMassCenter(IEnumerable<PositionPoint> pos)
        {
            var xs = new List<double>();
            var ys = new List<double>();
            var ws = new List<double>();
            if (!pos.Any())
            {
                return new Point2D(0, 0);
            }

            foreach (var item in pos)
            {
                var facePoint = allPossibleFacePointsInfos[item.facePoint];
                xs.Add(item.weight * facePoint.x);
                ys.Add(item.weight * facePoint.y);
                ws.Add(item.weight);
            }

            // Each list is sorted before summing, so the floating-point sums come out the same
            // whatever order the points arrive in; pairing is not needed because only the totals
            // are used.
            xs.Sort();
            ys.Sort();
            ws.Sort();

            var sw = ws.Sum();
            return new Point2D(xs.Sum() / sw, ys.Sum() / sw);
        }

        public override void ShowHelpInBrowser()
        {
            SysLib.SystemUtils.OpenHyperlink(StringResources.FaceFormMainHelpLink);
        }
        
        public override bool Save()
        {
            // Saving is refused with an error dialog while the position fails validation.
            if (!ValidatePosition())
            {
                faceEditorForm.Show(
                    StringResources.FaceEditorUnableSaveNoFeaturesSelected,
                    StringResources.MBTitleError,
                    SystemDialogs.UserResponseOption.Ok,
                    SystemDialogs.MessageType.Error);
                return false;
            }

            return base.Save();
        }

        #region Form actions

        private void CopyPositionFromItem(SQMethodFaceInsertion r)
        {
            // Nothing changes if the user declines to overwrite the current settings.
            if (!AskForCurrentSettingsOverwrite())
            {
                return;
            }

            TakeSettingsFromRasterizationMethod(r);
            // The preview is only rendered when the copied position passes validation.
            if (ValidatePosition())
            {
                DoPreviewIfAllowed();
            }

            // The copied parameters become the conflict-resolution baseline.
            conflictsResolutionBaseline = EditableParamsCopy;
        }

        private void TakeSettingsFromRasterizationMethod(SQMethodFaceInsertion r)
        {
            // Takes the source method's parameters and shows its position and aim point in the
            // form.
            EditableParamsCopy = r.EditableParamsHack;
            faceEditorForm.SetPosition(EditableParamsCopy.Position!, EditableParamsCopy.InnerRectPoint);
        }

        #endregion

        #region Default predefined position

        /// <summary>
        /// Eyes-and-mouth presets for each mode, with all four landmarks equally weighted; each
        /// mode has its own aim point and landmark set.
        /// </summary>
        public static IReadOnlyDictionary<FacePositionMode, (List<PositionPoint> Position, Point RotateAimPosition )> GetDefaultFacePosition()
        {
            return new Dictionary<FacePositionMode, (List<PositionPoint> Position, Point RotateAimPosition )>
            {
                [FacePositionMode.Face] = (new List<PositionPoint>
                    {
                        new PositionPoint
                        {
                            facePoint = FacePoint.EyeLeftShadedWhiteCenter,
                            weight = 1,
                        },
                        new PositionPoint
                        {
                            facePoint = FacePoint.EyeRightShadedWhiteCenter,
                            weight = 1,
                        },
                        new PositionPoint
                        {
                            facePoint = FacePoint.MouthUpperlip,
                            weight = 1,
                        },
                        new PositionPoint
                        {
                            facePoint = FacePoint.MouthJawshut,
                            weight = 1,
                        },
                    },
                    new Point(26900, 53375)),
                [FacePositionMode.RefinedFace] = (new List<PositionPoint>
                    {
                        new PositionPoint
                        {
                            facePoint = FacePoint.RefinedEyeLeftShadedWhiteCenter,
                            weight = 1,
                        },
                        new PositionPoint
                        {
                            facePoint = FacePoint.RefinedEyeRightShadedWhiteCenter,
                            weight = 1,
                        },
                        new PositionPoint
                        {
                            facePoint = FacePoint.RefinedMouthUpperlip,
                            weight = 1,
                        },
                        new PositionPoint
                        {
                            facePoint = FacePoint.RefinedMouthJawshut,
                            weight = 1,
                        },
                    },
                    new Point(21300, 40530))
            };
        }

        private static IReadOnlyDictionary<FacePositionMode, IEnumerable<PredefinedPosition>>
            GetPredefinedPositions(out IReadOnlyDictionary<FacePositionMode, PredefinedPosition> defaultPosition)
        {
            // The default entry is derived from GetDefaultFacePosition, so the default preset and
            // the preset list use the same landmarks and aim point.
            var presetPositions = GetDefaultFacePosition();
            defaultPosition = presetPositions.ToDictionary(
                kv => kv.Key,
                kv => new PredefinedPosition(
                    kv.Value.Position.Select(x => x.facePoint),
                    kv.Value.RotateAimPosition,
                    null,
                    null,
                    StringResources.FaceEditorPredefinedPositionEyesMouth));

            // Each mode's list starts with the custom entry, then the default, then the eyes-only
            // preset with its own aim point.
            return new Dictionary<FacePositionMode, IEnumerable<PredefinedPosition>>
            {
                [FacePositionMode.Face] = new List<PredefinedPosition>
                {
                    new PredefinedPosition(StringResources.SpriteSettingsPositionCustom),
                    defaultPosition[FacePositionMode.Face],

                    new PredefinedPosition(new[] { FacePoint.EyeLeftShadedWhiteCenter, FacePoint.EyeRightShadedWhiteCenter}, new Point(26900, 38264), null, null, StringResources.FaceEditorPredefinedPositionEyesOnly)
                },
                [FacePositionMode.RefinedFace] = new List<PredefinedPosition>
                {
                    new PredefinedPosition(StringResources.SpriteSettingsPositionCustom),
                    defaultPosition[FacePositionMode.RefinedFace],

                    new PredefinedPosition(new[] { FacePoint.RefinedEyeLeftShadedWhiteCenter, FacePoint.RefinedEyeRightShadedWhiteCenter}, new Point(21300, 32608), null, null, StringResources.FaceEditorPredefinedPositionEyesOnly)
                }
            };
        }

        #endregion

        protected override void UpdatePositionData()
        {
            // Reads mode, weighted landmarks and aim point from the form into the working
            // parameters.
            EditableParamsCopy.PositionMode = faceEditorForm.PositionMode;
            EditableParamsCopy.Position = faceEditorForm.GetWeighedPosition();
            EditableParamsCopy.InnerRectPoint = faceEditorForm.GetPosition().AimPosition;
        }

        protected override bool BeforeProcessing(CancellationToken token)
        {
            var pos = faceEditorForm.GetWeighedPosition();
            // With no landmarks selected, processing is skipped and false is returned.
            if (pos.Count == 0)
            {
                return false;
            }

            EditableParamsCopy.Position = pos;
            EditableParamsCopy.InnerRectPoint = faceEditorForm.GetPosition().AimPosition;
            // The using block disposes the temporary project once the base processing call returns
            // or throws.
            var (testTemplate, tempProj) = PrepareTestTemplate();

            using (tempProj)
            {
                return BeforeProcessing(token, testTemplate, tempProj);
            }

        }

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // The flag only records disposal; cleanup is done by the base class, which is always
            // called.
            if (!disposed)
            {
                disposed = true;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
