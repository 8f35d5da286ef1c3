/*
 * Edits where a sticker (a rasterization method's sprite) is placed, sized and rotated, and
 * previews the result on test pictures before writing it back. The constructor finds the edited
 * method from the form's context. It links every method whose sprite shares its group, and notes
 * which of them carry differing parameter sets. Form events write into the shared
 * EditableParamsCopy and restart the update timer. BeforeProcessing gives the copy to preview
 * clones of the visible linked methods, adds any imported sprites, and builds a temporary test
 * template for the base processing. Save asks for confirmation and validates, then assigns the
 * copy to every linked original method, recording the old values with the cancellation service.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ControlLibrary.Sprite;
using GeometryPrimitives;
using PhotoTestTool2.CustomUI.MenuDescriptor;
using SysLib;
using SystemDialogs;
using PhotoTestTool2.Core;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using Photoshop;
using SixLabors.ImageSharp;
using SpriteLib;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Entities;
using Point = System.Drawing.Point;
using GA = PhotoTestTool2.GoogleAnalytics.GA;
using AsyncTask = System.Threading.Tasks.Task;
using System.ComponentModel;
using System.Security.AccessControl;
using PhotoTestTool2.PositionEditors.StickerEditor;
using PhotoTestTool2.CustomUI;
using DocumentInfo = PhotoTestTool2.TemplateExport.DocumentInfo;



namespace PhotoTestTool2.PositionEditors.StickerEditor
{
    /// <summary>
    /// Works through the base editor's EditableParamsCopy: one parameter set is edited, previewed
    /// on clones of the linked methods, and on save handed to every linked original method alike.
    /// </summary>
    public class SpriteEditor : PositionEditorCommons<SQMethodRasterization.EditableParams>
    {
        /// <summary>
        /// Pairs a linked original method with a working clone, so the preview can change
        /// parameters and blending without touching the original until Save.
        /// </summary>
        public class MethodDisplayInfo
        {
            public SQMethodRasterization method;
            // The original method
            public SQMethodRasterization originalMethod;
            /// <summary>
            /// Index into DifferentParams of the parameter set this method shares; methods with
            /// equal indexes have settings equal by RasterizationEquals.
            /// </summary>
            public int diffIndex; // to know which stickers will truly use only the selected face point

            public MethodDisplayInfo(SQMethodRasterization method)
            {
                this.originalMethod = method;
                // The preview clone is made through IRasterizationBlendingOverride, which lets
                // BeforeProcessing later update or override its blending on the clone only.
                this.method = ((IRasterizationBlendingOverride)method).Clone(true);
                // The clone is given the original's EditableParamsHack, so the preview starts from
                // the same settings as the saved method.
                this.method.EditableParamsHack = method.EditableParamsHack;
                // Disabled methods start hidden in the preview; the constructor then forces the
                // edited method itself visible.
                this.Visible = method.Enabled;
                this.UseBlending = true;
            }

            /// <summary>
            /// The disabled marker follows the original method's Enabled flag, not the clone's, so
            /// the caption reflects the saved state.
            /// </summary>
            public string Name => (this.originalMethod.Enabled ? "" : StringResources.SpriteEditorDisabledSticker) + this.method.Sprite.Name;
            /// <summary>
            /// Does the method render itself the stickers that can be seen and linked?
            /// </summary>
            public bool Visible { get; set; }
            /// <summary>
            /// Use or not the blending of the method (in case it doesn't have one, turn off this cb)
            /// </summary>
            public bool UseBlending { get; set; }

            /// <summary>
            /// Does this method use the same position as the one in the Editor
            /// (can we group it with this one?)
            /// </summary>
            public bool PositionUsed { get; set; }
        }
        /// <summary>
        /// Face feature value with its captions for the face and skeleton modes.
        /// </summary>
        [DebuggerDisplay("{Value.ToString()}")]
        public struct FaceFeatureItem
        {
            public SQMethodRasterization.FaceFeature Value { get; set; }
            public string FaceCaption { get; set; }
            public string SkeletonCaption { get; set; }
        }
        /// <summary>
        /// One item per distinct enum value, built once for all editors; WIDTH and HEIGHT get their
        /// own skeleton captions, every other value shows its friendly name in both modes.
        /// </summary>
        private static readonly FaceFeatureItem[] faceFeatures = Enum.GetValues<SQMethodRasterization.FaceFeature>().Distinct()
            .Select(x => new FaceFeatureItem()
            {
                Value = x,
                FaceCaption = x.GetFriendlyName(),
                SkeletonCaption = x switch
                {
                    SQMethodRasterization.FaceFeature.WIDTH => StringResources.RasterizationFaceFeatureWidthSkeleton,
                    SQMethodRasterization.FaceFeature.HEIGHT => StringResources.RasterizationFaceFeatureHeightSkeleton,
                    _ => x.GetFriendlyName()
                }
            }).ToArray();
        /// <summary>
        /// Relies on the enum's declared order: Face mode offers values up to EYES, Tattoo,
        /// Skeleton and Head offer values up to WIDTH, and any other mode, AnimalFace included,
        /// throws InvalidOperationException, so this getter must only be read in those four modes.
        /// </summary>
        public FaceFeatureItem[] FaceFeatures => PositionMode switch
        {
            SQMethodRasterization.PositionModeEnum.Face => faceFeatures
                .Where((x) => x.Value <= SQMethodRasterization.FaceFeature.EYES)
                .ToArray(),
            SQMethodRasterization.PositionModeEnum.Tattoo or SQMethodRasterization.PositionModeEnum.Skeleton or SQMethodRasterization.PositionModeEnum.Head => faceFeatures
                .Where((x) => x.Value <= SQMethodRasterization.FaceFeature.WIDTH)
                .ToArray(),
            _ => throw new InvalidOperationException()
        };
        /// <summary>
        /// The method being edited, resolved once in the constructor; its sprite decides the group
        /// and its user image roots both menus and the imported template.
        /// </summary>
        private SQMethodRasterization rasterization;
        private TemplateSpriteInfo spriteInfo;
        public string StickerName => rasterization?.Sprite?.Name;

        /// <summary>
        /// Null when the edited sprite belongs to no group; then only the edited method is linked.
        /// </summary>
        public TemplateSpriteGroupInfo SpriteGroup { get; private set; }
        /// <summary>
        /// One entry per method previewed and updated on save, in the order they appear in the
        /// editor list.
        /// </summary>
        public List<MethodDisplayInfo> LinkedMethods { get; private set; } = [];
        /// <summary>
        /// One representative method per distinct parameter set found among the group's methods.
        /// </summary>
        public List<SQMethodRasterization> DifferentParams { get; private set; } = [];
        /// <summary>
        /// Set only for an ungrouped sprite, from that sprite's layer PNG.
        /// </summary>
        public string StickerViewImagePath { get; }
        // Layers optionally imported within additional layers operation
        private readonly List<TemplateLayerInfo> importedGraphicLayers = [];
        /// <summary>
        /// Sprites toggled in through the additional-layers menu; each preview run appends a fresh
        /// clone of each with its own parameters.
        /// </summary>
        private readonly List<SQMethodRasterization> importedSprites = [];
        /// <summary>
        /// Set when the group's methods carry more than one parameter set, so Save asks before
        /// making them all equal.
        /// </summary>
        private bool showWarningOnSave;

        /// <summary>
        /// Tattoo and Face modes use the base test images; Skeleton and AnimalFace use six pictures
        /// each from their own data folders; Head and any other mode throw
        /// InvalidOperationException.
        /// </summary>
        protected override string[] TestImages
        {
            get
            {
                // Curried resolver: getPath("skeletonTest")("1.jpg") resolves the path segments
                // Data, skeletonTest, 1.jpg.
                Func<string, string> getPath(string folderName) => (string name) =>
                    FileResourcesPathResolver.Resolve(
                                [
                                "Data",
                                folderName,
                                name
                                ]);
                var getFaceDataPath = getPath("skeletonTest");
                var getAnimalFaceDataPath = getPath("animalTest");

                return PositionMode switch
                {
                    SQMethodRasterization.PositionModeEnum.Tattoo or SQMethodRasterization.PositionModeEnum.Face => base.TestImages,
                    SQMethodRasterization.PositionModeEnum.Skeleton => [getFaceDataPath("1.jpg"), getFaceDataPath("2.jpg"), getFaceDataPath("3.jpg"), getFaceDataPath("4.jpg"), getFaceDataPath("5.jpg"), getFaceDataPath("6.jpg")],
                    SQMethodRasterization.PositionModeEnum.AnimalFace => [getAnimalFaceDataPath("0.jpg"), getAnimalFaceDataPath("1.jpg"), getAnimalFaceDataPath("2.jpg"), getAnimalFaceDataPath("3.jpg"), getAnimalFaceDataPath("4.jpg"), getAnimalFaceDataPath("5.jpg")],
                    _ => throw new InvalidOperationException(),
                };
            }
        }

        public IEnumerable<PredefinedPosition> PredefinedFacePositions { get; }
        public PredefinedPosition DefaultFacePosition { get; }
        public IEnumerable<PredefinedPosition> PredefinedSkeletonPositions { get; }
        public PredefinedPosition DefaultSkeletonPosition { get; }
        public IEnumerable<PredefinedPosition> PredefinedAnimalFacePositions { get; }
        public IEnumerable<PredefinedPosition> PredefinedTattooFacePositions { get; }
        public PredefinedPosition DefaultAnimalFacePosition { get; }
        public PredefinedPosition DefaultTattooFacePositions { get; }

        public SQMethodRasterization.PositionModeEnum PositionMode { get; set; }
        protected IStickerPositionEditorUI stickerEditorForm;

        /// <summary>
        /// The edited method is found from the form's context before anything else, since
        /// everything below reads its sprite and group.
        /// </summary>
        public SpriteEditor(IStickerPositionEditorUI stickerEditorForm, object value, IServiceProvider provider, bool useLocalProcessing = true) : base(stickerEditorForm, value, provider, useLocalProcessing)
        {
            this.stickerEditorForm = stickerEditorForm;

            // The context is either the rasterization method itself or a
            // RasterizationManagerMethodWrapper carrying it in its method field.
            rasterization = stickerEditorForm.ContextInstance as SQMethodRasterization;
            if (rasterization == null)
            {
                if (stickerEditorForm.ContextInstance is RasterizationManagerMethodWrapper stickerWrapper)
                {
                    rasterization = stickerWrapper.method;
                }
            }

            spriteInfo = rasterization.Sprite;
            SpriteGroup = spriteInfo.group;
            // Grouped case: every rasterization in the current editor list whose sprite shares the
            // group is linked, so one save updates all of them.
            if (SpriteGroup != null)
            {
                foreach (SQMethodRasterization rm in currentEditorList.OfType<SQMethodRasterization>().Where((rm) => (rm.Sprite.group == rasterization.Sprite.group)))
                {
                    MethodDisplayInfo methodInfo = new MethodDisplayInfo(rm);

                    // The edited method is always previewed, even when it is disabled.
                    if (rm == rasterization)
                    {
                        methodInfo.Visible = true;
                    }
                    // Deduplicates parameter sets: for methods A, B, C where A equals C, A gets
                    // diffIndex 0, B gets 1, C gets 0, and DifferentParams ends as [A, B].
                    SQMethodRasterization alreadyExisting = DifferentParams
                        .Find(x => x.RasterizationEquals(rm));

                    if (alreadyExisting != null)
                    {
                        methodInfo.diffIndex = DifferentParams.IndexOf(alreadyExisting);
                    }
                    else
                    {
                        methodInfo.diffIndex = DifferentParams.Count;
                        DifferentParams.Add(rm);
                    }

                    LinkedMethods.Add(methodInfo);
                }
                // Pre-select the point used in the sprite
                var rasterizationSimilar = DifferentParams.Find(x => x.RasterizationEquals(rasterization));
                // Marks PositionUsed on each link whose set matches the edited method's; in the
                // example above, editing C marks A and C but not B.
                if (rasterizationSimilar != null)
                {
                    int crtName = DifferentParams.IndexOf(rasterizationSimilar);
                    foreach (var link in LinkedMethods)
                    {
                        link.PositionUsed = link.diffIndex == crtName;
                    }
                }

                // Differing sets mean a save will overwrite some members' own parameters with the
                // edited ones.
                if (DifferentParams.Count > 1)
                {
                    showWarningOnSave = true;
                }
            }
            else
            {
                // Ungrouped case: only the edited method is linked and shown.
                StickerViewImagePath = spriteInfo.LayerPngPath;
                MethodDisplayInfo methodInfo = new MethodDisplayInfo(rasterization);
                methodInfo.Visible = true;
                LinkedMethods.Add(methodInfo);
            }

            // Each mode's list and its default are built once here; the single out variable is
            // reused for every mode's default.
            PredefinedFacePositions = GetPredefinedPositions(out PredefinedPosition basePosition);
            DefaultFacePosition = basePosition;
            PredefinedSkeletonPositions = GetPredefinedSkeletonPositions(out basePosition);
            DefaultSkeletonPosition = basePosition;
            PredefinedAnimalFacePositions = GetPredefinedAnimalFacePositions(out basePosition);
            DefaultAnimalFacePosition = basePosition;

            PredefinedTattooFacePositions = GetPredefinedTattooPositions(out basePosition);
            DefaultTattooFacePositions = basePosition;

            // Size and centre-offset edits are handled below, each writing into the params copy
            // and restarting the debounced preview.
            stickerEditorForm.SizeValueChanged += new EventHandler(sizeValue_ValueChanged);
            stickerEditorForm.CenterOffsetValueChanged += new EventHandler(offsetXY_ValueChanged);
        }

        /// <summary>
        /// The form's mode is set from the params copy before base.UIReady runs; the feature
        /// caption is then taken from the edited method's saved size, and the form is refreshed
        /// from the copy.
        /// </summary>
        public override void UIReady()
        {
            stickerEditorForm.PositionMode = this.EditableParamsCopy.PositionMode;
            base.UIReady();

            stickerEditorForm.FaceFeaturesSelectedItem = rasterization.Size.Feature.GetFriendlyName();
            stickerEditorForm.UpdateSettingsFromEditableParams(this.EditableParamsCopy);
        }
        /// <summary>
        /// Base class reads the copy's position and aim point through these two overrides.
        /// </summary>
        protected override List<PositionPoint> EditableParamsCopyPosition => EditableParamsCopy.Position;
        protected override Point EditableParamsCopyInnerRectPoint => EditableParamsCopy.InnerRectPoint;
        /// <summary>
        /// Builds a Frame &gt; Orientation &gt; User image &gt; Sticker menu over the whole
        /// template the edited user image belongs to; a level with no stickers beneath it is left
        /// out, and the root is disabled when no frame has any.
        /// </summary>
        protected override void FillCopyFromMenu()
        {
            var template = rasterization.UserImage.Parent.TemplateFrame.parent;
            var frameMenuDescriptor = new MenuDescriptor();
            foreach (var frame in template.Frames)
            {
                // Frame captions are one-based: frame index 0 shows as 1 in the format.
                var frameMenuItemDescriptor = new MenuItemDescriptor(
                    string.Format(StringResources.SpriteFormCopyPositionFrameNameFmt1, frame.index + 1)
                    );
                int orientationsCount = 0;
                foreach (var orientation in frame.orientations)
                {
                    var orientationMenuDescriptor = new MenuItemDescriptor(orientation.Key.GetFriendlyName());
                    int userImagesCount = 0;
                    foreach (var userImage in orientation.Value.UserImages)
                    {
                        var userImageMenuItemDescriptor = new MenuItemDescriptor(userImage.Name);
                        int rasterizationCount = 0;
                        // For the edited user image, the editor's current list is used instead of
                        // the stored methods list, so the menu reflects unsaved edits.
                        var methodsListForUserImage = rasterization.UserImage != userImage ? userImage.MethodsList : currentEditorList;

                        foreach (SQMethodRasterization rs in methodsListForUserImage.OfType<SQMethodRasterization>())
                        {
                            var caption = rs.Sprite.Name;
                            // The edited method's own entry is captioned through
                            // InitialValuesFmt1, so copying from it restores its starting values.
                            if (rs == rasterization)
                            {
                                caption = string.Format(StringResources.InitialValuesFmt1, caption);
                            }
                            var spriteSubmenu = new MenuItemDescriptor
                            {
                                Name = caption,
                                Handler = copyPositionFromItem_Click,
                                Tag = rs
                            };

                            userImageMenuItemDescriptor.SubMenus.Add(spriteSubmenu);
                            rasterizationCount++;
                        }
                        if (rasterizationCount > 0)
                        {
                            orientationMenuDescriptor.SubMenus.Add(userImageMenuItemDescriptor);
                            userImagesCount++;
                        }
                    }
                    if (userImagesCount > 0)
                    {
                        frameMenuItemDescriptor.SubMenus.Add(orientationMenuDescriptor);
                        orientationsCount++;
                    }
                }
                if (orientationsCount > 0)
                {
                    frameMenuDescriptor.Add(frameMenuItemDescriptor);
                }
            }
            frameMenuDescriptor.Enabled = frameMenuDescriptor.Count > 0;
            stickerEditorForm.FillCopyFromMenu(frameMenuDescriptor);
        }

        /// <summary>
        /// Offers two toggle lists: graphic layers of the edited orientation, and stickers from all
        /// its user images that are not already in the preview.
        /// </summary>
        protected override void FillAdditionalLayersMenu()
        {
            MenuItemDescriptor miGraphicLayers = new (StringResources.SpriteFormImportGraphicLayersMenuItem);
            MenuItemDescriptor miRasterizations = new (StringResources.SpriteFormImportRasterizationsMenuItem);
            MenuDescriptor rootMenu = new ();
            rootMenu.Add(miGraphicLayers);
            rootMenu.Add(miRasterizations);

            // Every graphic layer starts unchecked each time the menu is rebuilt.
            foreach (var layer in rasterization.UserImage.Parent.Layers)
            {
                MenuItemDescriptor graphicLayerMenu = new(layer.Name)
                {
                    Tag = layer,
                    Checked = false,
                    Handler = showLayersToolStripMenuItem_DropDownItemClicked
                };
                miGraphicLayers.SubMenus.Add(graphicLayerMenu);
            }
            miGraphicLayers.Enabled = miGraphicLayers.SubMenus.Count > 0;

            var additionalGroupRasterizations = currentEditorList.OfType<SQMethodRasterization>().ToList();
            foreach (var subsizeUserImage in rasterization.UserImage.Parent.UserImages)
            {
                // The edited user image uses the editor's current list rather than its stored one;
                // stickers with no sprite are skipped.
                var rasterizations = (subsizeUserImage == rasterization.UserImage
                    ? additionalGroupRasterizations
                    : subsizeUserImage.MethodsList.OfType<SQMethodRasterization>()).Where((r) => r.Sprite != null);
                foreach (var r in rasterizations)
                {
                    if (r != rasterization)
                    {
                        // A sticker is offered when the edited sprite is ungrouped, when the
                        // sticker lies in another group, or when no method in the current list
                        // uses its sprite; same-group stickers already in the list are linked and
                        // previewed, so they are left out.
                        if (SpriteGroup == null || SpriteGroup != r.Sprite.group || !additionalGroupRasterizations.Any(x => x.Sprite == r.Sprite))
                        {
                            MenuItemDescriptor rasterizationMenu = new(r.Sprite.Name + " > " + subsizeUserImage.Name)
                            {
                                Tag = r,
                                Checked = false,
                                Handler = showSpritesToolStripMenuItem_DropDownItemClicked
                            };
                            miRasterizations.SubMenus.Add(rasterizationMenu);
                        }
                    }
                }
            }
            miRasterizations.Enabled = miRasterizations.SubMenus.Count > 0;

            stickerEditorForm.FillAdditionalLayersMenu(rootMenu);
        }

        /// <summary>
        /// The menu item's Tag carries the source method, set when the copy-from menu was built.
        /// </summary>
        private void copyPositionFromItem_Click(MenuItemDescriptor descriptor)
        {
            SQMethodRasterization r = (SQMethodRasterization)descriptor.Tag;
            CopyPositionFromItem(r);
        }

        /// <summary>
        /// Toggles the layer in or out of the imported set and refreshes the preview; any non-empty
        /// set switches the test template to the imported one.
        /// </summary>
        private void showLayersToolStripMenuItem_DropDownItemClicked(MenuItemDescriptor descriptor)
        {
            if (descriptor?.Tag is TemplateLayerInfo layer)
            {
                if (importedGraphicLayers.Contains(layer))
                {
                    importedGraphicLayers.Remove(layer);
                }
                else
                {
                    importedGraphicLayers.Add(layer);
                }
                this.DoPreviewIfAllowed();
            }
        }

        /// <summary>
        /// Toggles the sticker in or out of the imported set and refreshes the preview.
        /// </summary>
        private void showSpritesToolStripMenuItem_DropDownItemClicked(MenuItemDescriptor descriptor)
        {
            if (descriptor.Tag is SQMethodRasterization sprite)
            {
                if (importedSprites.Contains(sprite))
                {
                    importedSprites.Remove(sprite);
                }
                else
                {
                    importedSprites.Add(sprite);
                }
                this.DoPreviewIfAllowed();
            }
        }

        /// <summary>
        /// The timer is stopped before the write and restarted after, so a run of size changes
        /// produces one preview.
        /// </summary>
        private void sizeValue_ValueChanged(object sender, EventArgs e)
        {
            updateTimer.Stop();
            var value = (uint)stickerEditorForm.SizeValue;
            EditableParamsCopy.Size.Value = value;
            RestartUpdateTimer();
        }
        /// <summary>
        /// Same debounce as the size handler; the decimals are cast to int, which truncates, so 2.7
        /// becomes 2.
        /// </summary>
        private void offsetXY_ValueChanged(object sender, EventArgs e)
        {
            updateTimer.Stop();
            (decimal, decimal) offsetXY = stickerEditorForm.CenterOffset;
            var x = (int)offsetXY.Item1;
            var y = (int)offsetXY.Item2;
            // The form's Y offset is stored with the opposite sign: a form offset of (5, 3)
            // becomes Point(5, -3).
            y = -y;
            EditableParamsCopy.SpriteCenterOffset = new Point(x, y);
            RestartUpdateTimer();
        }

        /// <summary>
        /// Adds an extra ungrouped sticker to the test user image: its sprite copies the bounds of
        /// the last visible linked method's sprite and gets a random five-character layer name, and
        /// its method starts from that method's parameters. The update callback draws on a
        /// transparent width by height image and may change the method, then the image is written
        /// as the sprite's PNG.
        /// </summary>
        private SQMethodRasterization AddFakeSticker(
            TemplateUserImageInfo userImage,
            string resourcesPath,
            int width,
            int height,
            ulong persistentId,
            Action<SixLabors.ImageSharp.Image, SQMethodRasterization> update)
        {
            TemplateOrientationInfo template = userImage.Parent;
            // In the shown call path BeforeProcessing returns before this point when no linked
            // method is visible, so Last() finds an element.
            SQMethodRasterization parentMethod = this.LinkedMethods.Where(mi => mi.Visible).Select(mi => mi.method).Last();
            TemplateSpriteInfo parentSprite = parentMethod.Sprite;
            var fakeSpriteLayerName = $"FakeSticker_{LangUtils.CreateRandomAlphaNumericString(5)}";
            var layerInfo = new LayerInfo(-1, PsBlendMode.Normal, 255, [fakeSpriteLayerName], 0, true);
            // The new sprite's index is the count of sprites before it is added, so it follows the
            // existing ones.
            TemplateSpriteInfo fakeSprite = new TemplateSpriteInfo(template, (uint)template.Sprites.Count, layerInfo);
            fakeSprite.Bounds = parentSprite.Bounds;
            fakeSprite.group = null;
            fakeSprite.LayerPersistentId = persistentId;
            template.Sprites.Add(fakeSprite);
            fakeSprite.LayerPngPath = Path.Combine(resourcesPath, Path.GetFileName(fakeSprite.ExportFileName));
            SQMethodRasterization fakeMethod = new SQMethodRasterization(userImage, fakeSprite);
            fakeMethod.EditableParamsHack = parentMethod.EditableParamsHack;
            // Detection errors on the test pictures are not to fail this sticker.
            fakeMethod.FailOnDetectionErrors = false;

            using (SixLabors.ImageSharp.Image transparentImage = Magick.CreateTransparentImage(width, height))
            {
                using (FileStream layerWriter = new FileStream(fakeSprite.LayerPngPath, FileMode.OpenOrCreate))
                {
                    // The callback runs before SaveAsPng, so whatever it draws is in the saved
                    // file and its method changes are in place before the method is registered.
                    update(transparentImage, fakeMethod);
                    transparentImage.SaveAsPng(layerWriter);
                }
            }

            // Registered on the user image last, after its PNG exists.
            fakeMethod.UserImage.MethodsList.Add(fakeMethod);

            return fakeMethod;
        }

        /// <summary>
        /// Builds the throwaway project and template for one preview run: the imported-layers
        /// template when any graphic layer is toggled in, otherwise the simple one, with optional
        /// border and aim stickers added. On any failure the project folder is deleted and the
        /// exception rethrown; on success the caller owns and disposes the project.
        /// </summary>
        private (TemplateInfo, Ptt2Project) PrepareRasterizationTestTemplate(IEnumerable<SQMethodRasterization> methods, bool drawBorderAndAim)
        {
            Ptt2Project project = CreateTemporaryProject();
            project.Type = ProjectType.STICKER;
            string resourcesPath = project.ResourcesPath;
            Directory.CreateDirectory(resourcesPath);

            TemplateInfo template = null;
            try
            {
                if (importedGraphicLayers.Count > 0)
                {
                    template = CreateImportedRasterizationTestTemplate(resourcesPath, methods);
                    // The feature event is sent only while AdditionalLayersStatSent is false, and
                    // the flag is set at once so it is not sent again.
                    if (!AdditionalLayersStatSent)
                    {
                        GA.FeatureEvent.Send("use", "Additional layers in SpriteEditor");
                        AdditionalLayersStatSent = true;
                    }
                }
                else
                {
                    template = CreateSimpleRasterizationTestTemplate(resourcesPath, methods);
                }

                if (drawBorderAndAim)
                {
                    // The fake stickers go on the first user image of the first orientation of
                    // frame 0 of the new template.
                    var test0 = template.Frames[0].orientations.Values.First().UserImages[0];
                    // Copy the settings from the last
                    TemplateSpriteInfo lastSprite = this.LinkedMethods
                        .Where(mi => mi.Visible)
                        .Select(mi => mi.method)
                        .Last()
                        .Sprite;

                    // Gives the two fake stickers persistent ids 0 and 1 through the
                    // post-increments.
                    ulong id = 0UL;

                    AddFakeSticker(test0, resourcesPath,
                                   Convert.ToInt32(lastSprite.Bounds.Width), Convert.ToInt32(lastSprite.Bounds.Height),
                                   id++,
                                   (image, method) =>
                                   {

                                       // Border scale from the fake method's size: TOTAL gives
                                       // Value / 100, so 150 gives 1.5; HEIGHT gives Value / 66.6,
                                       // so 100 gives about 1.5; any other feature keeps 1.
                                       float scale = 1f;
                                       if (method.Size.Feature == SQMethodRasterization.FaceFeature.TOTAL)
                                           scale = (float)method.Size.Value / 100;
                                       if (method.Size.Feature == SQMethodRasterization.FaceFeature.HEIGHT)
                                           scale = method.Size.Value / 66.6f; // YES THIS IS THE NUMBER FROM OLD PREVIEW
                                       Magick.DrawSpriteBorder(image, scale);
                                   }
                    );
                    // Second fake sticker: a 48 by 48 anchor image, placed with no centre offset,
                    // sized by WIDTH with value 4.
                    AddFakeSticker(test0, resourcesPath, 48, 48, id++,
                                                (image, method) =>
                                                {
                                                    Magick.DrawSpriteAnchor(image, 48, 34);
                                                    method.RelativeSpriteCenterOffset = new Point2D(0, 0);
                                                    method.Size.Feature = SQMethodRasterization.FaceFeature.WIDTH;
                                                    method.Size.Value = 4;
                                                    // Like that, on the central coordinate, rotation is 0.
                                                    method.UseRotation = false;
                                                });
                }

            }
            catch (Exception)
            {
                Directory.Delete(project.BasePath, true);
                throw;
            }

            return (template, project);
        }
        /// <summary>
        /// Builds a minimal one-frame 1024 by 1024 template with a Universal orientation and a
        /// single FRAME user image covering the whole frame; each method is cloned onto that user
        /// image, enabled and with detection errors not failing.
        /// </summary>
        private TemplateInfo CreateSimpleRasterizationTestTemplate(string resourcesPath, IEnumerable<SQMethodRasterization> methods)
        {
            SizeD frameSize = new SizeD(1024, 1024);

            TemplateInfo template = new TemplateInfo(1, null);
            TemplateFrameInfo frame = template.Frames[0];
            TemplateOrientationInfo orientation = new TemplateOrientationInfo(frame, TemplateOrientation.Universal);
            frame.AddOrientationInfo(TemplateOrientation.Universal, orientation);
            Directory.CreateDirectory(resourcesPath);

            template.Documents[TemplateOrientation.Universal] = new DocumentInfo("FakeSpriteDoc", frameSize.Width, frameSize.Height, null);
            // The background basis layer is exported into the resources folder at the document's
            // main size.
            ImageExporter.ExportBasisLayerMainSize(orientation.BackgroundBasisLayer, resourcesPath);

            LayerInfo layerInfo = new LayerInfo(0, PsBlendMode.Normal, 255, ["FakeSpriteUserImage"], 0, true);
            TemplateUserImageInfo userImage = new TemplateUserImageInfo(orientation, 0, layerInfo, Entities.UserImage.UserImageType.FRAME);
            // Persistent id 1 leaves 0 to the background layer, as the existing note says.
            userImage.LayerPersistentId = 1; // 0 for background layer
            userImage.LayerPngPath = Path.Combine(resourcesPath, userImage.ExportFileName);
            Quadrangle region = new Quadrangle(
                new Point2D(0, 0),
                new Point2D(frameSize.Width, 0),
                new Point2D(frameSize.Width, frameSize.Height),
                new Point2D(0, frameSize.Height));
            userImage.Region = region;
            orientation.UserImages.Add(userImage);

            // Maps each source sprite Id to its copy, so stickers sharing a sprite share one
            // copied PNG; for three methods whose sprites have Ids 7, 7 and 9, two sprites are
            // made with indexes 0 and 1.
            Dictionary<uint, TemplateSpriteInfo> originalSpriteToNew = new ();
            uint currentIndex = 0;

            foreach (SQMethodRasterization r in methods)
            {
                TemplateSpriteInfo spriteInfo = r.Sprite;

                TemplateSpriteInfo newSpriteInfo;
                SQMethodRasterization method;

                // A sprite is copied only the first time its Id is seen, and only then is
                // currentIndex advanced.
                if (!originalSpriteToNew.TryGetValue(spriteInfo.Id, out newSpriteInfo) || newSpriteInfo == null)
                {
                    LayerInfo spriteLayerInfo = new LayerInfo(spriteInfo.LayerInfo);
                    newSpriteInfo = new TemplateSpriteInfo(orientation, currentIndex++, spriteLayerInfo);

                    newSpriteInfo.group = null;
                    newSpriteInfo.Bounds = spriteInfo.Bounds;
                    newSpriteInfo.LayerPersistentId = 0xFFFFffff;
                    newSpriteInfo.LayerPngPath = Path.Combine(resourcesPath, Path.GetFileName(newSpriteInfo.ExportFileName));
                    // The source sprite's PNG is copied into the temporary resources folder, so
                    // the preview never reads or writes the template's own files.
                    File.Copy(spriteInfo.LayerPngPath, newSpriteInfo.LayerPngPath);
                    originalSpriteToNew[spriteInfo.Id] = newSpriteInfo;
                    orientation.Sprites.Add(newSpriteInfo);
                }

                // Every method, shared sprite or not, gets its own clone bound to the test user
                // image.
                method = r.Clone(userImage, newSpriteInfo);
                method.Enabled = true;
                method.FailOnDetectionErrors = false;
                userImage.MethodsList.Add(method);
            }
            
            return template;
        }
        public override void ShowHelpInBrowser()
        {
            SystemUtils.OpenHyperlink(StringResources.SpriteFormMainHelpLink);
        }
        /// <summary>
        /// The first failing check's message, or an empty string when all pass, is shown in every
        /// preview slot with no image; the result is true only when no check failed.
        /// </summary>
        protected override bool ValidatePosition()
        {
            // ValidationChecks is a lazy iterator, so FirstOrDefault stops at the first message
            // and later checks are not evaluated.
            var restOfMessages = ValidationChecks().FirstOrDefault(x => x != null);
            var positionIsValid = restOfMessages == null;
            if (restOfMessages == null) restOfMessages = string.Empty;

            for (int i = 0; i < TestImages.Length; i++)
            {
                // For each preview IView it apply the message or the image.
                stickerEditorForm.SetPreview(i, null, restOfMessages);
            }

            return positionIsValid;
        }
        /// <summary>
        /// Checks in order: at least one selected point; Skeleton and Head need a rotation pair;
        /// Tattoo, Skeleton and Head need a size base pair.
        /// </summary>
        private IEnumerable<string> ValidationChecks()
        {
            if (stickerEditorForm.GetPosition().SelectedPoints.Count == 0)
            {
                yield return StringResources.SpriteFormNoFacePointError;
            }
            if ((PositionMode == SQMethodRasterization.PositionModeEnum.Skeleton || PositionMode == SQMethodRasterization.PositionModeEnum.Head) && stickerEditorForm.GetRotation() == null)
            {
                yield return StringResources.SpriteFormRotation2PointsExpected;
            }
            if ((PositionMode == SQMethodRasterization.PositionModeEnum.Tattoo || PositionMode == SQMethodRasterization.PositionModeEnum.Skeleton || PositionMode == SQMethodRasterization.PositionModeEnum.Head) && stickerEditorForm.GetSize().SizeBase == null)
            {
                yield return StringResources.SpriteFormSize2PointsExpected;
            }
        }

        /// <summary>
        /// Returns false without saving when the user cancels the group warning or validation
        /// fails; otherwise base.Save runs first and only on its success is the copy handed to the
        /// linked methods.
        /// </summary>
        public override bool Save()
        {
            // If we're about to save a group of stickers
            if (showWarningOnSave)
            {
                if (stickerEditorForm.Show(StringResources.SpriteEditorMBUnitedStickers, StringResources.MBTitleWarning,
                                          UserResponseOption.OKCancel, MessageType.Question, MessageDefaultButton.Btn1) == UserResponse.CancelBtn)
                {
                    return false;
                }
            }

            if (!this.ValidatePosition())
            {
                stickerEditorForm.Show(StringResources.SpriteEditorMBNoFaceFeature, StringResources.MBTitleError,
                                      UserResponseOption.OK, MessageType.Error);
                return false;
            }

            var result = base.Save();

            // Save to all method instances
            if (result)
            {
                try
                {
                    // Each linked original method gets the same params copy, its previous value
                    // first stored with the cancellation service so it can be restored.
                    foreach (MethodDisplayInfo link in this.LinkedMethods)
                    {
                        cancellationService.StoreOriginalValue(link.originalMethod, nameof(SQMethodRasterization.EditableParamsHack), link.originalMethod.EditableParamsHack);
                        link.originalMethod.EditableParamsHack = this.EditableParamsCopy;
                    }
                }
                catch (Exception e)
                {
                    string message = string.Format(StringResources.SpriteEditorMBStickerSetErrorFmt1, e.Message);
                    stickerEditorForm.Show(message, StringResources.MBTitleError,
                                          UserResponseOption.OK, MessageType.Error);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a test template from a clone of the real one, cut down to the edited user image's
        /// frame (renumbered to 0, with no delay), its orientation and document, that user image
        /// alone and only the toggled graphic layers. Masks, displacement map and subsizes are
        /// dropped, and the methods are the first face insertion, if any, plus clones of the given
        /// methods.
        /// </summary>
        private TemplateInfo CreateImportedRasterizationTestTemplate(string resourcesPath, IEnumerable<SQMethodRasterization> methods)
        {
            var orientation = rasterization.UserImage.Orientation;
            var originalUserImage = rasterization.UserImage;

            var frame = originalUserImage.Parent.TemplateFrame;
            var frameTemplate = CloneTemplateWithoutMethods(frame.parent);
            var frameTemplateFrame = frameTemplate.Frames[frame.index];
            frameTemplate.Frames.Clear();
            frameTemplateFrame.index = 0;
            frameTemplateFrame.delay = 0;
            frameTemplate.Frames.Add(frameTemplateFrame);
            // Keys are copied to an array first because the dictionary is changed inside the loop.
            var orientationKeysToRemove = frameTemplateFrame.orientations.Keys.Where((k) => k != orientation).ToArray();
            foreach (var k in orientationKeysToRemove)
            {
                frameTemplateFrame.orientations.Remove(k);
                frameTemplate.Documents.Remove(k);
            }

            var frameTemplateFrameOrientation = frameTemplateFrame.orientations[orientation];
            // The user image is matched by Id, since the clone holds separate objects from the
            // original template.
            var frameTemplateFrameOrientationUserImage = frameTemplateFrameOrientation.UserImages.First((u) => u.Id == originalUserImage.Id);
            frameTemplateFrameOrientation.UserImages.Clear();
            frameTemplateFrameOrientation.UserImages.Add(frameTemplateFrameOrientationUserImage);
            frameTemplateFrameOrientationUserImage.ImageIndex = 0;

            var graphicLayerIds2Import = importedGraphicLayers.Select(l => l.Id).ToHashSet();
            // Graphic layers are matched to the toggled ones by Id for the same reason.
            var layers = frameTemplateFrameOrientation.Layers.Where(l => graphicLayerIds2Import.Contains(l.Id)).ToArray();
            frameTemplateFrameOrientation.Layers.Clear();
            frameTemplateFrameOrientation.Layers.AddRange(layers);

            frameTemplateFrameOrientationUserImage.DynamicMask.DynamicMasks.Clear();
            frameTemplateFrameOrientationUserImage.DynamicMask.IgnorePSDMask = false;
            foreach (var l in frameTemplateFrameOrientation.Layers)
            {
                l.DynamicMask.DynamicMasks.Clear();
                l.DynamicMask.IgnorePSDMask = false;
            }

            frameTemplateFrameOrientationUserImage.ClearLocalMask();
            frameTemplateFrameOrientationUserImage.DisplacementMap = null;
            frameTemplate.Subsizes.Clear();

            var spriteIds2Import = new HashSet<ulong>();
            // A face insertion on the original user image is cloned in ahead of the stickers, so
            // the stickers render over the inserted face.
            var faceInsertion = SQMethodFaceInsertion.FirstOrNull(originalUserImage);
            frameTemplateFrameOrientationUserImage.MethodsList.Clear();
            if (faceInsertion != null)
            {
                frameTemplateFrameOrientationUserImage.MethodsList.Add(faceInsertion.Clone(frameTemplateFrameOrientationUserImage));
            }
            foreach (var originalMethod in methods)
            {
                // Each method is rebound to the cloned sprite with the same Id, and that Id is
                // kept for the sprite trimming below.
                var s = frameTemplateFrameOrientation.Sprites.First((sprite) => sprite.Id == originalMethod.Sprite.Id);
                var method = originalMethod.Clone(frameTemplateFrameOrientationUserImage, s);
                method.Enabled = true;
                frameTemplateFrameOrientationUserImage.MethodsList.Add(method);
                spriteIds2Import.Add(s.Id);
            }
            var sprites = frameTemplateFrameOrientation.Sprites.Where(s => spriteIds2Import.Contains(s.Id)).ToArray();
            // Only groups that a kept sprite belongs to are kept.
            var spriteGroupIds2Import = sprites.Where(s => s.group != null).Select(s => s.group!.Id).ToHashSet();
            var spriteGroups = frameTemplateFrameOrientation.SpriteGroups.Where(
                sg => spriteGroupIds2Import.Contains(sg.Id)
             ).ToArray();

            frameTemplateFrameOrientation.Sprites.Clear();
            frameTemplateFrameOrientation.SpriteGroups.Clear();
            frameTemplateFrameOrientation.Sprites.AddRange(sprites);
            frameTemplateFrameOrientation.SpriteGroups.AddRange(spriteGroups);
            // Every remaining layer's PNG is copied into the temporary resources folder and its
            // path pointed there.
            foreach (var l in frameTemplateFrameOrientation.EnumerateLayers())
            {
                CopyLayerPngAndUpdatePath(l, resourcesPath);
            }

            // The background basis layer is copied too, and its path then set to the resources
            // folder joined with its export file name.
            CopyLayerPngAndUpdatePath(frameTemplateFrameOrientation.BackgroundBasisLayer, resourcesPath);
            frameTemplateFrameOrientation.BackgroundBasisLayer.LayerPngPath = Path.Combine(resourcesPath, frameTemplateFrameOrientation.BackgroundBasisLayer.ExportFileName);

            return frameTemplate;
        }
        /// <summary>
        /// Returns false without change when the user declines to overwrite current settings;
        /// otherwise loads the source's params, previews only if the result validates, and makes
        /// the loaded params the baseline for later conflict checks.
        /// </summary>
        public bool CopyPositionFromItem(SQMethodRasterization r)
        {
            //If the user has already touched something
            //We Confirm before anything
            if(!this.AskForCurrentSettingsOverwrite())
            {
                return false;
            }
            this.TakeSettingsFromRasterizationMethod(r);
            if (this.ValidatePosition())
            {
                this.DoPreviewIfAllowed();
            }
            this.conflictsResolutionBaseline = EditableParamsCopy;
            return true;
        }
        private void TakeSettingsFromRasterizationMethod(SQMethodRasterization r)
        {
            // The source's params become the editor's copy and the form is refreshed from them, so
            // later UI edits start from the copied values.
            this.EditableParamsCopy = r.EditableParamsHack;
            stickerEditorForm.UpdateSettingsFromEditableParams(this.EditableParamsCopy);
        }
        /// <summary>
        /// Writes the form's position into the params copy only when it is complete for the mode:
        /// at least one weighted point always, a size base and rotation for Skeleton and Head, a
        /// size base for Tattoo. An incomplete state returns early and leaves the last complete
        /// params in place.
        /// </summary>
        protected override void UpdatePositionData()
        {
            var face = stickerEditorForm.GetWeighedPosition();
            SQMethodRasterization.SpriteSize size = stickerEditorForm.GetSize();
            var rotation = stickerEditorForm.GetRotation();

            if (face.Count == 0)
                return;

            if ((PositionMode == SQMethodRasterization.PositionModeEnum.Skeleton || PositionMode == SQMethodRasterization.PositionModeEnum.Head) && (size.SizeBase == null || rotation == null))
                return;

            if (PositionMode == SQMethodRasterization.PositionModeEnum.Tattoo && size.SizeBase == null)
                return;

            EditableParamsCopy.Position = face;
            EditableParamsCopy.InnerRectPoint = stickerEditorForm.GetPosition().AimPosition;
            EditableParamsCopy.Rotation = rotation;
            EditableParamsCopy.PositionMode = stickerEditorForm.PositionMode;
            EditableParamsCopy.Size = size;
        }
        /// <summary>
        /// Each visible link's clone, reused between runs, gets the current params copy and either
        /// its own blending or a forced Normal blend; with nothing visible no preview runs.
        /// </summary>
        protected override bool BeforeProcessing(CancellationToken token)
        {
            var stickerMethods = LinkedMethods.Where(methodInfo => methodInfo.Visible)
                .Select( methodInfo => {
                    var stickerClone = methodInfo.method;
                    stickerClone.EditableParamsHack  = EditableParamsCopy;
                    if (methodInfo.UseBlending)
                    {
                        ((IRasterizationBlendingOverride)stickerClone).UpdateBlending();
                    }
                    else
                    {
                        ((IRasterizationBlendingOverride)stickerClone).BlendingOverride = PsBlendMode.Normal;
                    }
                    return stickerClone;
                })
                .ToList();
            if (stickerMethods.Count == 0)
                return false;

            // Imported stickers keep their own params and are appended as fresh clones each run.
            foreach (var sprite in importedSprites)
            {
                stickerMethods.Add(sprite.Clone());
            }

            (TemplateInfo template, Ptt2Project project) = PrepareRasterizationTestTemplate(stickerMethods, stickerEditorForm.DrawBordersAndAimCheckboxChecked);
            // The using disposes the temporary project once base processing returns.
            using (project)
            {
                return BeforeProcessing(token, template, project);
            }
        }

        #region Predefined positions

        // A position by the points of a generator's picture: the sticker's aim at the points' centre, in the
        // coordinates of the picture's area (as the position views place it).
        private static PredefinedPosition CreatePredefinedPosition(IFacePointsGenerator generator, string caption, FacePoint[] points,
            Tuple<FacePoint, FacePoint> rotation = null, Tuple<FacePoint, FacePoint> sizeBase = null)
        {
            // The aim is the points' average position, given in 0 to 1 units, scaled to the area:
            // points at (0.4, 0.5) and (0.6, 0.5) in a 200 by 100 area give aim (100, 50). Average
            // throws on an empty sequence, so at least one point must match the generator.
            var infos = generator.FacePoints.Where(x => points.Contains(x.id)).ToList();
            var aim = new Point(
                (int)Math.Round(infos.Average(x => x.x) * generator.PointsAreaSize.Width),
                (int)Math.Round(infos.Average(x => x.y) * generator.PointsAreaSize.Height));
            return new PredefinedPosition(points, aim, rotation, sizeBase, caption);
        }

        /// <summary>
        /// Face positions: Custom comes first, and the nose, returned as the default, is the same
        /// object that appears in the list.
        /// </summary>
        private static IEnumerable<PredefinedPosition> GetPredefinedPositions(out PredefinedPosition basePosition)
        {
            var face = SpritePointsGenerators.Face;
            basePosition = CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionNose,
                new[] { FacePoint.N1, FacePoint.N2, FacePoint.N3, FacePoint.N4, FacePoint.N5, FacePoint.N6, FacePoint.N7, FacePoint.N8, FacePoint.N9 });

            return new List<PredefinedPosition>
            {
                new PredefinedPosition(StringResources.SpriteSettingsPositionCustom),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionCap, new[] { FacePoint.T1, FacePoint.T2, FacePoint.T3, FacePoint.T4, FacePoint.T5 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionForehead, new[] { FacePoint.EP1, FacePoint.EP2, FacePoint.EP3, FacePoint.EP4, FacePoint.EP5 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionLeftEye, new[] { FacePoint.E1, FacePoint.E2, FacePoint.E3, FacePoint.E4, FacePoint.E5, FacePoint.E6 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionRigthEye, new[] { FacePoint.E7, FacePoint.E8, FacePoint.E9, FacePoint.E10, FacePoint.E11, FacePoint.E12 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionLeftPupil, new[] { FacePoint.L1 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionRightPupil, new[] { FacePoint.R1 }),
                basePosition,
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionLeftCheek, new[] { FacePoint.L4, FacePoint.L5 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionRightCheek, new[] { FacePoint.R2, FacePoint.R5 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionMoustache, new[] { FacePoint.N7, FacePoint.S2, FacePoint.S3, FacePoint.S4, FacePoint.S5, FacePoint.S6 }),
                CreatePredefinedPosition(face, StringResources.SpriteSettingsPositionBeard, new[] { FacePoint.C6, FacePoint.C7, FacePoint.C8, FacePoint.C9, FacePoint.C10 }),
            };
        }

        /// <summary>
        /// Shoulders serve as both rotation and size base for the neck and corpus positions; the
        /// forearm position uses the right shoulder and its lower checker point as its points,
        /// rotation and size base.
        /// </summary>
        private static IEnumerable<PredefinedPosition> GetPredefinedSkeletonPositions(out PredefinedPosition basePosition)
        {
            var skeleton = SpritePointsGenerators.Skeleton;
            var shoulders = Tuple.Create(FacePoint.pos_skeleton_right_shoulder, FacePoint.pos_skeleton_left_shoulder);
            var forearm = Tuple.Create(FacePoint.pos_skeleton_right_shoulder, FacePoint.pos_skeleton_right_shoulder_checker_bottom);
            basePosition = CreatePredefinedPosition(skeleton, StringResources.SpriteEditor_GetPredefinedSkeletonPositions_OnNeck,
                new[] { FacePoint.pos_skeleton_neck }, shoulders, shoulders);

            return new List<PredefinedPosition>
            {
                new PredefinedPosition(StringResources.SpriteSettingsPositionCustom),
                basePosition,
                CreatePredefinedPosition(skeleton, StringResources.SpriteEditor_GetPredefinedSkeletonPositions_Corpus,
                    new[] { FacePoint.pos_skeleton_neck, FacePoint.pos_skeleton_spine, FacePoint.pos_skeleton_pelvis_up }, shoulders, shoulders),
                CreatePredefinedPosition(skeleton, StringResources.SpriteEditor_GetPredefinedSkeletonPositions_Forearm,
                    new[] { forearm.Item1, forearm.Item2 }, forearm, forearm),
            };
        }

        /// <summary>
        /// The animal's two eyes serve as both rotation and size base for every animal face
        /// position; the nose is the default.
        /// </summary>
        private static IEnumerable<PredefinedPosition> GetPredefinedAnimalFacePositions(out PredefinedPosition basePosition)
        {
            var animalFace = SpritePointsGenerators.AnimalsFace;
            var eyes = Tuple.Create(FacePoint.AnimalL1, FacePoint.AnimalR1);
            basePosition = CreatePredefinedPosition(animalFace, StringResources.SpriteSettingsPositionNose, new[] { FacePoint.Nose }, eyes, eyes);

            return new List<PredefinedPosition>
            {
                new PredefinedPosition(StringResources.SpriteSettingsPositionCustom),
                CreatePredefinedPosition(animalFace, StringResources.SpriteSettingsPositionLeftEye, new[] { FacePoint.AnimalL1 }, eyes, eyes),
                CreatePredefinedPosition(animalFace, StringResources.SpriteSettingsPositionRigthEye, new[] { FacePoint.AnimalR1 }, eyes, eyes),
                basePosition,
            };
        }

        // The tattoo's picture has no named parts: its positions are the user's own.
        private static IEnumerable<PredefinedPosition> GetPredefinedTattooPositions(out PredefinedPosition basePosition)
        {
            // The Custom entry is both the default and the only entry.
            basePosition = new PredefinedPosition(StringResources.SpriteSettingsPositionCustom);
            return new List<PredefinedPosition> { basePosition };
        }

        #endregion
    }
}
