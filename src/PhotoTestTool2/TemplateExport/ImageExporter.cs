/*
 * Writes the layers of a Photoshop document as PNG files into an export folder, plus one subfolder
 * per subsize. ExportImagesToFolder creates the folders and routes each layer kind to its own
 * export method. That method either renders through Photoshop or copies files already made for the
 * same layer in an earlier animation frame. The nested makers do the file work: MakeAll writes the
 * main image and records its path in LayerPngPath, then derives one file per subsize folder from
 * it. The main image must therefore exist before subsize images are made, and the subsize folders
 * must exist before either step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeometryPrimitives;
using IOLib;
using Photoshop;
using PhotoTestTool2.Core;
using PhotoTestTool2.PhotoshopInterop;
using static PhotoTestTool2.PhotoshopInterop.DataStructs.AnimatedProperties;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Advanced;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using Color = SixLabors.ImageSharp.Color;
using Document = Photoshop.Document;
using Point = SixLabors.ImageSharp.Point;
using Size = System.Drawing.Size;

namespace PhotoTestTool2.TemplateExport;

public class ImageExporter : IDisposable
{
    /// <summary>
    /// Only cleared by Dispose; export methods take the application from the document or layer.
    /// </summary>
    private Application application;
    private readonly Ptt2Project project;
    /// <summary>
    /// Sizes that each get their own subfolder; every maker writes one file per entry.
    /// </summary>
    private readonly ISet<int> subsizes;
    /// <summary>
    /// Per document type, a list indexed by frame number, each entry mapping a Photoshop layer id
    /// to that layer's animated properties.
    /// </summary>
    private readonly IDictionary<PhotoTestTool2.Project.Xml.Document.TYPE, IList<IDictionary<int, AnimatedLayerInfo>>> animationData;
    /// <summary>
    /// Together with timelineType, decides whether layers may be copied from earlier frames instead
    /// of exported again.
    /// </summary>
    private readonly bool parseAllFrames;
    private readonly TimelineType timelineType;
    private bool disposed;

    public ImageExporter(
            Application application, Ptt2Project project, ISet<int> subsizes,
            IDictionary<PhotoTestTool2.Project.Xml.Document.TYPE, IList<IDictionary<int, AnimatedLayerInfo>>> animationData,
            bool parseAllFrames, TimelineType timelineType)
    {
        this.application = application;
        this.project = project;
        this.subsizes = subsizes;
        this.animationData = animationData;
        this.parseAllFrames = parseAllFrames;
        this.timelineType = timelineType;
    }

    public void ExportImagesToFolder(
        string path, IDictionary<TemplateOrientation, TemplateOrientationInfo> orientations,
        ExclusiveVisibility exclusiveVisibility)
    {
        // The subsize folders must exist before any maker runs, because MakeSubsizeImages throws
        // when one is missing.
        Directory.CreateDirectory(path);
        foreach (int size in this.subsizes)
        {
            _ = Directory.CreateDirectory(Path.Combine(path, PhotoTestTool2.Xml.Subsizes.FolderName(size)));
        }

        foreach (KeyValuePair<TemplateOrientation, TemplateOrientationInfo> entry in orientations)
        {
            this.ExportLayers(entry.Value, exclusiveVisibility, path);
        }
    }

    /// <summary>
    /// Exports a single layer. The ExclusiveVisibility created for it is disposed when its branch
    /// ends.
    /// </summary>
    public void ExportImagesToFolder(string path, TemplateLayerInfoBase info, Document document)
    {
        // The sprite branch must stay ahead of the TemplateLayerSetInfoBase branch, since a sprite
        // is also accepted as a TemplateLayerSetInfoBase and would otherwise take the plain
        // graphic path.
        if (info is TemplateUserImageInfo userImage)
        {
            using ExclusiveVisibility disabler = ExclusiveVisibility.Create(userImage.FindPsLayer(document));
            this.ExportUserImageLayer(
                document, disabler, path, userImage);
        }
        else if (info is TemplateSpriteInfo sprite)
        {
            LayerSet set = sprite.FindPsLayerSet(document);
            List<TemplateSpriteInfo> spriteByGroup;
            // When the group's bounds changed, every sprite of the group is exported again, not
            // just this one. All of them share the visibility state of this sprite's layer set.
            if (sprite.group != null && sprite.group.BoundsWereChanged)
            {
                spriteByGroup = sprite.group.Sprites;
            }
            else
            {
                spriteByGroup = [sprite];
            }

            using ExclusiveVisibility disabler = ExclusiveVisibility.Create(set);
            foreach (TemplateSpriteInfo spriteLayerInfo in spriteByGroup)
            {
                this.ExportCroppedGraphicalLayer(document, disabler, path, spriteLayerInfo);
            }
        }
        else if (info is TemplateLayerSetInfoBase graphicsLayerSet)
        {
            using ExclusiveVisibility disabler =
                ExclusiveVisibility.Create(graphicsLayerSet.FindPsLayerSet(document));
            this.ExportGraphicLayer(document, disabler, path, graphicsLayerSet);
        }
        else if (info is TemplateFaceWarpMeshInfo faceWarpMeshInfo)
        {
            this.ExportFaceWarpMesh(document, path, faceWarpMeshInfo);
        }
        else
        {
            throw new ArgumentException(
                string.Format(StringResources.ImageSaveErUnsupportedTypeFmt1, info.GetType()),
                nameof(info));
        }
    }

    /// <summary>
    /// Composes sprite PNGs onto one transparent canvas. Bounds are rounded with a floor of 1, so
    /// 0.4 by 10.6 gives a 1 by 11 image.
    /// </summary>
    public static Image MakeImage(IEnumerable<TemplateSpriteInfo> sprites, RectangleD bounds)
    {
        bool isMetadataCopied = false;
        int width = Math.Max(1, (int)Math.Round(bounds.Width));
        int height = Math.Max(1, (int)Math.Round(bounds.Height));
        Image<Bgra32> result = new Image<Bgra32>(width, height);
        foreach (TemplateSpriteInfo sprite in sprites)
        {
            using Image spriteImg = Image.Load(sprite.LayerPngPath);
            // Resolution metadata is taken from the first sprite only. With no sprites, the blank
            // canvas keeps default metadata.
            if (!isMetadataCopied)
            {
                result.Metadata.ResolutionUnits = spriteImg.Metadata.ResolutionUnits;
                result.Metadata.HorizontalResolution = spriteImg.Metadata.HorizontalResolution;
                result.Metadata.VerticalResolution = spriteImg.Metadata.VerticalResolution;
                isMetadataCopied = true;
            }

            // Each sprite is drawn at the origin at full opacity, so later sprites cover earlier
            // ones.
            result.Mutate(x => x.DrawImage(spriteImg, new Point(0), 1));
        }

        return result;
    }

    /// <summary>
    /// Children count as equal only when the key sequences match in the same order and every child
    /// pair compares equal, checked recursively down the tree.
    /// </summary>
    private bool ChildrenAreEqual(AnimatedLayerInfo left, AnimatedLayerInfo right)
    {
        if (left.children.Count != right.children.Count)
        {
            return false;
        }

        if (!left.children.Keys.SequenceEqual(right.children.Keys))
        {
            return false;
        }

        foreach (KeyValuePair<int, AnimatedLayerInfo> childEntry in left.children)
        {
            AnimatedLayerInfo leftChild = childEntry.Value;
            AnimatedLayerInfo rightChild = right.children[childEntry.Key];
            if (!leftChild.properties.Compare(rightChild.properties).equals)
            {
                return false;
            }

            if (!this.ChildrenAreEqual(leftChild, rightChild))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Lazily yields the earlier frame indices whose copy of this layer may be reused, in ascending
    /// order. Nothing is checked until the caller enumerates.
    /// </summary>
    public IEnumerable<int> GetFrameIndicesToCopyFrom(TemplateLayerInfoBase info)
    {
        // Reuse applies only to frame animation with all frames parsed; otherwise the sequence is
        // empty.
        if (this.timelineType != TimelineType.FRAME_ANIMATION || !this.parseAllFrames)
        {
            yield break;
        }

        int layerId = info.PsLayerId;
        int frameIndex = info.Parent.TemplateFrame.index;
        PhotoTestTool2.Project.Xml.Document.TYPE docType = this.project.GetDocumentInfoByOrientation(info.Parent.Orientation).Type;
        IList<IDictionary<int, AnimatedLayerInfo>> docAnimationData = this.animationData[docType];

        if (!docAnimationData[frameIndex].TryGetValue(layerId, out AnimatedLayerInfo? currentAnimationData) ||
            currentAnimationData == null)
        {
            yield break;
        }

        // Only user images and masks can be reused.
        if (!(info is TemplateUserImageInfo or TemplateMaskInfo))
        {
            yield break;
        }

        for (int i = 0; i < frameIndex; i++)
        {
            ComparationResult compareResult = docAnimationData[i][layerId].properties
                .Compare(currentAnimationData.properties);
            // Masks need canCopyMask and user images need canCopyImageIgnoringMask. Any other
            // frame is skipped.
            if (!((compareResult.canCopyMask && info is TemplateMaskInfo) ||
                  (compareResult.canCopyImageIgnoringMask && info is TemplateUserImageInfo)))
            {
                continue;
            }

            yield return i;
        }
    }

    private void ExportLayers(
        TemplateOrientationInfo templateOrientationInfo,
        ExclusiveVisibility exclusiveVisibility,
        string path)
    {
        Document doc = exclusiveVisibility.doc;
        // The background basis layer is appended so that it is exported after all enumerated
        // layers.
        foreach (TemplateLayerInfoBase layerInfoBase in templateOrientationInfo.EnumerateLayers()
                     .Append(templateOrientationInfo.BackgroundBasisLayer))
        {
            if (layerInfoBase is TemplateBasisLayerInfo basisLayer)
            {
                this.ExportBasisLayer(basisLayer, path);
            }
            else if (layerInfoBase is TemplateLayerInfo or TemplateImageLayerInfo)
            {
                this.ExportGraphicLayer(doc, exclusiveVisibility, path, (TemplateLayerSetInfoBase)layerInfoBase);
            }
            else if (layerInfoBase is TemplateUserImageInfo userImage)
            {
                this.ExportUserImageLayer(doc, exclusiveVisibility, path, userImage);
            }
            else if (layerInfoBase is TemplateSpriteInfo sprite)
            {
                this.ExportCroppedGraphicalLayer(doc, exclusiveVisibility, path, sprite);
            }
            else if (layerInfoBase is TemplateFaceWarpMeshInfo meshInfo)
            {
                this.ExportFaceWarpMesh(doc, path, meshInfo);
            }
            else
            {
                throw new InvalidOperationException(
                    string.Format(
                        StringResources.ImageSaveErUnsupportedTypeFmt1, layerInfoBase.GetType()));
            }
        }
    }

    private void ExportFaceWarpMesh(Document document, string path, TemplateFaceWarpMeshInfo meshInfo)
    {
        // In frame animation with all frames parsed, every mesh after frame 0 reuses the frame 0
        // files. A missing frame 0 counterpart is an error, not a fallback to extraction.
        if (this.timelineType == TimelineType.FRAME_ANIMATION && this.parseAllFrames &&
            meshInfo.Parent.TemplateFrame.index > 0)
        {
            var templateFoldedInfo = TemplateParser.TryGetSameLayerInFrame(
                meshInfo.Parent.TemplateFrame.parent, meshInfo, 0);
            if (templateFoldedInfo == null)
            {
                throw new PsExportException($"Can't copy mesh {meshInfo.Name} from frame 0");
            }

            this.CopyLayerImages(templateFoldedInfo, meshInfo, path);
        }
        else
        {
            // The extracted mesh must set LayerPngPath, because CopyOriginalMaker copies that file
            // unscaled into each subsize folder.
            FaceWarpMeshExport.ExtractMesh(document, path, meshInfo);

            var maker = new CopyOriginalMaker(meshInfo, path, this.subsizes);
            maker.MakeSubsizeImages();
        }
    }

    private void ExportBasisLayer(TemplateBasisLayerInfo templateBasisLayerInfo, string path)
    {
        ExportBasisLayerMainSize(templateBasisLayerInfo, path, this.project.Transparent);
        // No document is passed, so only subsize images are made; they are resized from the PNG
        // written just above.
        var maker = new ExportMaker(null, templateBasisLayerInfo, this.subsizes, path);
        maker.MakeSubsizeImages();
    }

    public static void ExportBasisLayerMainSize(
        TemplateBasisLayerInfo templateBasisLayerInfo,
        string path,
        bool transparency = false)
    {
        // The image takes the size of the document for this orientation and is filled with white,
        // or with transparent pixels when requested.
        Size mainImageSize = templateBasisLayerInfo.Parent.TemplateFrame.parent
            .Documents[templateBasisLayerInfo.Orientation].IntegerSize;
        string path1 = Path.Combine(path, templateBasisLayerInfo.ExportFileName);
        // LayerPngPath is recorded before saving, so later steps can resize from it.
        templateBasisLayerInfo.LayerPngPath = path1;

        Color color = transparency ? Color.Transparent : Color.White;
        using var image = new Image<Bgra32>(mainImageSize.Width, mainImageSize.Height, (Bgra32)color);
        image.Save(path1);
    }

    private void ExportUserImageLayer(
        Document document,
        ExclusiveVisibility exclusiveVisibility,
        string path,
        TemplateUserImageInfo userImage)
    {
        // A disabled user image gets only the placeholder main file. No subsize files, mask or
        // displacement map are made for it.
        if (!userImage.Enabled)
        {
            userImage.LayerPngPath = CreatePlaceholder(path, userImage.ExportFileName);
            return;
        }

        ArtLayer layer = userImage.FindPsLayer(document);
        exclusiveVisibility.showLayer(layer);

        // Reuse is attempted only from enabled user images in earlier frames. Otherwise the layer
        // is exported with its mask off, and the mask is restored when this block ends.
        if (!this.CopyInsteadOfExport(userImage, path, CanCopy))
        {
            using var ignoreMask = new RestorableState(layer).DisableMask();
            this.SaveLayerInFile(document, userImage, path);
        }

        // The mask is written as its own file, so the image above is exported without it.
        if (userImage.Mask != null)
        {
            this.ExportSingleMaskFast(document, layer, exclusiveVisibility, userImage.Mask, path);
        }

        if (userImage.DisplacementMap != null)
        {
            this.ExportDisplacementMap(userImage.DisplacementMap, path);
        }

        // Rejects disabled images, which hold only a placeholder.
        static bool CanCopy(TemplateLayerInfoBase anotherLayer)
        {
            return anotherLayer is TemplateUserImageInfo anotherUserImage && anotherUserImage.Enabled;
        }
    }

    private static string CreatePlaceholder(string path, string exportFileName)
    {
        string srcPath = FileResourcesPathResolver.Resolve("Data", "Placeholder_ru.png");
        var dst = Path.Combine(path, exportFileName);
        // An existing file at the destination is overwritten.
        File.Copy(srcPath, dst, true);
        return dst;
    }

    private bool CopyInsteadOfExport(TemplateLayerInfoBase layerInfo, string path)
    {
        return this.CopyInsteadOfExport(layerInfo, path, _ => true);
    }

    private bool CopyInsteadOfExport(
        TemplateLayerInfoBase layerInfo, string path, Func<TemplateLayerInfoBase, bool> canCopy)
    {
        // Frames come in ascending order, so the earliest frame that has the same layer and passes
        // canCopy wins. Returns false when none qualifies.
        foreach (int frameIndex in this.GetFrameIndicesToCopyFrom(layerInfo))
        {
            var templateFoldedInfo = TemplateParser.TryGetSameLayerInFrame(
                layerInfo.Parent.TemplateFrame.parent, layerInfo, frameIndex);
            if (templateFoldedInfo == null || !canCopy(templateFoldedInfo))
            {
                continue;
            }

            this.CopyLayerImages(templateFoldedInfo, layerInfo, path);
            return true;
        }

        return false;
    }

    private void ExportGraphicLayer(
        Document document, ExclusiveVisibility exclusiveVisibility,
        string path, TemplateLayerSetInfoBase layerInfo)
    {
        bool ignorePSDMask = false;
        if (layerInfo is TemplateLayerInfo templateLayerInfo)
        {
            if (!templateLayerInfo.Enabled)
            {
                templateLayerInfo.LayerPngPath = CreatePlaceholder(path, templateLayerInfo.ExportFileName);
                return;
            }

            // The PSD mask is switched off only when the dynamic mask asks for it. The using
            // declaration restores it after SaveLayerInFile finishes.
            ignorePSDMask = ((TemplateLayerInfo)layerInfo).DynamicMask.IgnorePSDMask;
        }

        LayerSet set = layerInfo.FindPsLayerSet(document);
        exclusiveVisibility.showSet(set);
        using var state = new RestorableState(set);
        if (ignorePSDMask)
        {
            state.DisableMask();
        }

        this.SaveLayerInFile(document, layerInfo, path);
    }

    private void ExportCroppedGraphicalLayer(
        Document document, ExclusiveVisibility exclusiveVisibility,
        string path, TemplateLayerSetInfoBase layerInfo)
    {
        Application app = document.Application;
        LayerSet psLayerSet = layerInfo.FindPsLayerSet(document);
        using RulerUnitsKeeper unitKeeper = new RulerUnitsKeeper(app, PsUnits.psPixels);
        // Work happens in a duplicate document, which later code reaches as app.ActiveDocument.
        // The original layers are never trimmed or cropped.
        LayerSet psLayerSetDuplicate = LayerUtils.DuplicateInNewDocument(psLayerSet);
        psLayerSetDuplicate.Visible = true;
        if (psLayerSetDuplicate.Layers.Count > 0)
        {
            LayerUtils.MergeCorrected(psLayerSetDuplicate);
        }

        // Non-sprite sets keep zero bounds and are always trimmed. For sprites, the group's bounds
        // take precedence over the sprite's own.
        RectangleD bounds = default;
        if (layerInfo is TemplateSpriteInfo templateSpriteInfo)
        {
            bounds = templateSpriteInfo.group != null
                ? templateSpriteInfo.group.Bounds
                : templateSpriteInfo.Bounds;
        }

        // A width or height below 1e-7 counts as empty, so transparent edges are trimmed instead
        // of cropping.
        if (bounds.Width < 0.0000001 || bounds.Height < 0.0000001)
        {
            //Trim transparent pixels in new Document and export it
            PhotoUtils.TrimTransparentPixels(app);
        }
        else
        {
            //Crop bounds in new Document and export it
            PhotoUtils.Crop(app, bounds);
        }

        // All subsize files are resized from the saved PNG before the duplicate is closed. Closing
        // without saving then drops it, and the original document becomes active again.
        SaveLayerInFile(app.ActiveDocument, layerInfo, path);
        app.ActiveDocument.Close(PsSaveOptions.psDoNotSaveChanges);
        app.ActiveDocument = document;
    }

    public static void CopyAndResizePNG(string sourcePath, string destinationPath, double scale)
    {
        Magick.CopyAndResizePNG(sourcePath, destinationPath, scale);
    }

    private void CopyLayerImages(TemplateLayerInfoBase src, TemplateLayerInfoBase dst, string path)
    {
        var maker = new CopyFromOtherLayerMaker(src, dst, path, this.subsizes);
        maker.MakeAll();
    }

    private void SaveLayerInFile(Document doc, TemplateLayerInfoBase layerInfo, string path)
    {
        var maker = new ExportMaker(doc, layerInfo, this.subsizes, path);
        maker.MakeAll();
    }

    private void ExportSingleMaskFast(
        Document document, ArtLayer layer, ExclusiveVisibility exclusiveVisibility,
        TemplateMaskInfo layerMaskInfo, string path)
    {
        // The mask is exported through a raw temporary file, which is deleted in every case.
        string tempFilePath = FilePathUtils.GetTempFilePath();
        try
        {
            Application app = layer.Application;
            PhotoUtils.SelectLayer(layer);
            exclusiveVisibility.showLayer(layer);
            using (var h = new RulerUnitsKeeper(app, PsUnits.psPixels))
            {
                PlugInUtils.ExportCurrentLayerMask(app, tempFilePath);
                var width = (int)Math.Round(document.Width, 0);
                var height = (int)Math.Round(document.Height, 0);
                using Image<L8> maskImage = Image.LoadPixelData<L8>(File.ReadAllBytes(tempFilePath), width, height);

                string path1 = Path.Combine(path, layerMaskInfo.ExportFileName);
                maskImage.Save(path1);
                layerMaskInfo.LayerPngPath = path1;
            }

            // Subsize masks are resized from the PNG just saved, at the document's scale.
            var maker = new ExportMaker(document, layerMaskInfo, this.subsizes, path);
            maker.MakeSubsizeImages();
        }
        catch (Exception exception)
        {
            string errMessage = exception.Message;
            // The plug-in's own message, when present, is appended so the wrapped error names both
            // the layer and the cause.
            if (exception is PlugInException plugInException &&
                !string.IsNullOrWhiteSpace(plugInException.PluginErrorMessage))
            {
                errMessage += $" ({plugInException.PluginErrorMessage}).";
            }

            throw new PsExportException(
                StringResources.ImageSaveErMaskErrorFmt2, exception, layer.Name, errMessage);
        }
        finally
        {
            _ = FilesystemUtils.DeleteFile(tempFilePath);
        }
    }

    private void ExportDisplacementMap(TemplateDisplacementMapInfo displacementMap, string path)
    {
        // The temporary file is consumed by the move below and the path is cleared, so a second
        // call for the same map throws.
        if (displacementMap.TempFilePath == null)
        {
            throw new PsExportException(StringResources.ImageSaveErDMErrorFmt1, displacementMap.UserImage.LayerPath);
        }

        string path1 = Path.Combine(path, displacementMap.ExportFileName);
        // An existing destination is removed first so that the move can succeed.
        _ = FilesystemUtils.DeleteFile(path1);
        File.Move(displacementMap.TempFilePath, path1);
        displacementMap.TempFilePath = null;
        displacementMap.LayerPngPath = path1;

        // Subsize folders get unscaled copies of the moved file.
        var maker = new CopyOriginalMaker(displacementMap, path, this.subsizes);
        maker.MakeSubsizeImages();
    }

    /// <summary>
    /// Only drops the application reference; repeated calls do nothing.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (this.disposed)
        {
            return;
        }

        if (disposing)
        {
            this.application = null;
        }

        this.disposed = true;
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    private abstract class MakerBase
    {
        private readonly ISet<int> subsizes;
        protected readonly string resourcesPath;

        public abstract void MakeMainImage();

        protected abstract string FileName { get; }

        protected abstract void MakeSubsizeImage(int size, string filepath);

        protected MakerBase(ISet<int> subsizes, string resourcesPath)
        {
            this.subsizes = subsizes;
            this.resourcesPath = resourcesPath;
        }

        /// <summary>
        /// Each subsize file goes to its own subfolder under resourcesPath, named by
        /// Subsizes.FolderName. A missing folder aborts with an error.
        /// </summary>
        public void MakeSubsizeImages()
        {
            foreach (int size in this.subsizes)
            {
                string subsizeFolder = PhotoTestTool2.Xml.Subsizes.FolderName(size);
                var resourceDir = Path.Combine(this.resourcesPath, subsizeFolder);
                if (!Directory.Exists(resourceDir))
                {
                    throw new PsExportException(StringResources.ImageSaveErNoSubsizeFolderFmt1, size);
                }

                string filepath = Path.Combine(resourceDir, this.FileName);
                this.MakeSubsizeImage(size, filepath);
            }
        }

        /// <summary>
        /// The main image must come first, because the subsize steps read the LayerPngPath it sets.
        /// </summary>
        public void MakeAll()
        {
            this.MakeMainImage();
            this.MakeSubsizeImages();
        }
    }

    private class ExportMaker : MakerBase
    {
        private readonly Document doc;
        private readonly TemplateLayerInfoBase layerInfo;

        public ExportMaker(
            Document doc, TemplateLayerInfoBase layerInfo, ISet<int> subsizes, string resourcesPath)
            : base(subsizes, resourcesPath)
        {
            this.doc = doc;
            this.layerInfo = layerInfo;
        }

        protected override string FileName => this.layerInfo.ExportFileName;

        public override void MakeMainImage()
        {
            string filepath = Path.Combine(this.resourcesPath, this.FileName);
            PhotoUtils.ExportAsPngFast(this.doc, filepath);
            this.layerInfo.LayerPngPath = filepath;
        }

        protected override void MakeSubsizeImage(int size, string filepath)
        {
            DocumentInfo documentInfo = this.layerInfo.Parent.TemplateFrame.parent
                .Documents[this.layerInfo.Parent.Orientation];
            // Resizes the main PNG by the scale computed for this size and the layer's
            // orientation.
            ImageExporter.CopyAndResizePNG(
                this.layerInfo.LayerPngPath, filepath, PhotoTestTool2.Xml.Subsizes.CalculateScale(size, documentInfo));
        }
    }

    private class CopyFromOtherLayerMaker : MakerBase
    {
        private readonly TemplateLayerInfoBase src;
        private readonly TemplateLayerInfoBase dst;

        public CopyFromOtherLayerMaker(
            TemplateLayerInfoBase src, TemplateLayerInfoBase dst, string path, ISet<int> subsizes)
            : base(subsizes, path)
        {
            this.src = src;
            this.dst = dst;
        }

        public override void MakeMainImage()
        {
            string filepath = Path.Combine(this.resourcesPath, this.FileName);
            // The main file takes the destination's name but copies the source's PNG, which may
            // sit anywhere.
            File.Copy(this.src.LayerPngPath, filepath, true);
            this.dst.LayerPngPath = filepath;
        }

        protected override string FileName => this.dst.ExportFileName;

        protected override void MakeSubsizeImage(int size, string filepath)
        {
            // Copies the source's file from the same subsize folder, so the source must already
            // have been exported into this resourcesPath.
            File.Copy(
                Path.Combine(Path.Combine(this.resourcesPath, PhotoTestTool2.Xml.Subsizes.FolderName(size)), this.src.ExportFileName),
                filepath,
                true);
        }
    }

    private class CopyOriginalMaker : MakerBase
    {
        private readonly TemplateLayerInfoBase layerInfo;

        public CopyOriginalMaker(TemplateLayerInfoBase layerInfo, string resourcesPath, ISet<int> subsizes)
            : base(subsizes, resourcesPath)
        {
            this.layerInfo = layerInfo;
        }

        public override void MakeMainImage()
        {
            // This maker serves only MakeSubsizeImages; LayerPngPath must already point to an
            // existing file.
            throw new NotSupportedException();
        }

        protected override string FileName => this.layerInfo.ExportFileName;

        protected override void MakeSubsizeImage(int size, string filepath)
        {
            File.Copy(this.layerInfo.LayerPngPath, filepath, true);
        }
    }
}
