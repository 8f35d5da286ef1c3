/*
 * Checks Photoshop template documents and parsed template frames against the rules the exporter
 * expects, and reports each problem as a result code. Document checks walk the root orientation
 * groups, their subgroups and art layers, classifying each by name. Per-orientation counts go into
 * OrientationStats and per-document settings and animation into DocumentStats, and these are then
 * compared across orientations and documents. ValidateProjectStructure lazily yields every problem
 * it finds, while ValidateSingleLayer and ValidateAnimationDelays each return one result;
 * ValidateTemplateFrames runs a fixed chain of method, mask, clock and image-index rules and stops
 * at the first failure. Several checks change Photoshop state (active document and layer, frame,
 * visibility, ruler units) inside using scopes or finally blocks.
 */
using GeometryPrimitives;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Xml;
using RestSharp;

using Path = System.IO.Path;
using DynamicMaskGeometry = PhotoTestTool2.TemplateExport.DynamicMaskGeometry;
using DynamicMaskInfo = PhotoTestTool2.TemplateExport.DynamicMaskInfo;

namespace PhotoTestTool2
{
    /// <summary>
    /// All members are static, and the static fields are limited to constants, the two look-alike
    /// letter tables, a time span and one shared HTTP client. Everything gathered during a run
    /// lives in the OrientationStats, DocumentStats and FrameOrientationStats instances that each
    /// validation method creates for itself.
    /// </summary>
    public static class Validator3000DeluxeEdition
    {
        /// <summary>
        /// Resolutions strictly below this value fail, so 9.99 gives TooLowResolution and 10
        /// passes. ValidateProjectStructure also attaches this value as data to that error.
        /// </summary>
        public const double MinimumValidResolution = 10;
        
        /// <summary>
        /// This wrapper and the ones below only forward a name, or layer.Name, to a name test of
        /// UserImage or Layers and add no logic of their own.
        /// </summary>
        private static bool IsFaceSmartObject(string layerName)
        {
            return UserImage.IsFaceName(layerName);
        }

        private static bool IsUserPhotoRegionName(string layerName)
        {
            return UserImage.IsUserImageName(layerName);
        }

        private static bool IsUserPhotoRegion(Photoshop.ArtLayer layer)
        {
            return IsUserPhotoRegionName(layer.Name);
        }

        private static bool IsSpriteName(string layerName)
        {
            return Entities.Layers.IsStickerName(layerName);
        }

        private static bool IsDisplacementMapUserPhotoRegion(Photoshop.ArtLayer layer)
        {
            return IsDisplacementMapUserPhotoRegion(layer.Name);
        }
        
        private static bool IsDisplacementMapUserPhotoRegion(string layerName)
        {
            return UserImage.IsDisplacementMapName(layerName);
        }
        
        /// <summary>
        /// Role of an art layer inferred purely from its name; NONE covers every name that matches
        /// none of the four tests.
        /// </summary>
        private enum ArtLayerRole
        {
            NONE, USER_PHOTO, SPRITE, IMAGE_LAYER, FACE_WARP_MESH
        }

        private static ArtLayerRole GetLayerRole(Photoshop.ArtLayer layer)
        {
            return GetLayerRole(layer.Name);
        }

        /// <summary>
        /// The tests run in the order user photo, sprite, image layer, face warp mesh, so a name
        /// matching more than one test gets the earliest role. ProposeSimilarLookingLayerName
        /// relies on a NONE result to decide whether a rename is worth suggesting.
        /// </summary>
        private static ArtLayerRole GetLayerRole(string layerName)
        {
            if (IsUserPhotoRegionName(layerName))
                return ArtLayerRole.USER_PHOTO;

            if (IsSpriteName(layerName))
                return ArtLayerRole.SPRITE;

            if (Layers.IsImageLayerName(layerName))
                return ArtLayerRole.IMAGE_LAYER;

            if (Layers.IsFaceWarpMeshLayerName(layerName))
                return ArtLayerRole.FACE_WARP_MESH;

            return ArtLayerRole.NONE;
        }
        
        /// <summary>
        /// Returns the first failure among three checks on a user-photo layer: a smart-filter mask
        /// that is not fully white on a displacement-map layer, a smart object whose content is a
        /// graphic image, and a linked smart object. Each later check runs only while the result is
        /// still OK. All work happens inside an ActiveDocKeeper scope for the layer's document,
        /// which is disposed on every exit path.
        /// </summary>
        private static DocumentStructureValidationResult ValidateUserPhotoRegionLayer(Photoshop.ArtLayer layer)
        {
            DocumentStructureValidationResult result = DocumentStructureValidationResult.OK;

            Photoshop.Document parentDoc = layer.GetParentDocument();
            using (new ActiveDocKeeper(parentDoc))
            {
                // The mask inspection runs only for displacement-map user photos that carry smart
                // filters; any other user photo goes straight to the smart-object checks.
                if (layer.GetLayerSmartFiltersCount() > 0 && IsDisplacementMapUserPhotoRegion(layer))
                {
                    Photoshop.Application app = layer.Application;
                    using (new ActiveLayerKeeper(parentDoc, layer))
                    {
                        try
                        {
                            // Enters the smart-filter mask of the active layer and builds a
                            // selection with SelectWhiteColor. The mask counts as full only when
                            // that selection is solid and its bounds equal the document rectangle
                            // (0, 0, Width, Height). If the mask cannot be selected, the call
                            // throws and the catch below treats the layer as having no mask.
                            PhotoUtils.SelectActiveLayerSmartFilterMask(app, true);

                            PhotoUtils.SelectWhiteColor(app);

                            Photoshop.Selection selection = parentDoc.Selection;
                            var rectDoc = new RectangleD(0, 0, parentDoc.Width, parentDoc.Height);
                            bool isFullMask = selection.Solid && selection.GetBoundsRect().ReallyEquals(rectDoc);

                            // The selection is dropped and the mask is left before the result is
                            // decided. This way the check does not leave a selection or mask
                            // target behind in the document.
                            selection.Deselect();

                            PhotoUtils.SelectActiveLayerSmartFilterMask(app, false);

                            // Any mask that is not one solid selection covering the whole canvas
                            // is reported as SmartFilterMaskIsForbidden. An example is a mask with
                            // a painted-out corner, whose selection bounds are smaller than the
                            // document. FixUnsupportedDMSmartFilterMask works on the same kind of
                            // layer.
                            if (!(isFullMask))
                            {
                                result = DocumentStructureValidationResult.SmartFilterMaskIsForbidden;
                            }
                        }
                        catch (Exception)
                        {
                            // если не обнаружилась маска - значит её там нет, так и должно быть
                            result = DocumentStructureValidationResult.OK;
                        }
                    }
                }
                // The code allows ForLayer to return null, and both smart-object checks are then
                // skipped. The graphic-image test comes first, so a smart object that is both
                // graphic and linked reports UserPhotoIsGraphicLayerSmartObject.
                PsSmartObjectInfo psSmartObject = PsSmartObjectInfo.ForLayer(layer);
                if ((result == DocumentStructureValidationResult.OK) && (psSmartObject != null) &&
                    psSmartObject.IsGraphicImage)
                {
                    result = DocumentStructureValidationResult.UserPhotoIsGraphicLayerSmartObject;
                }
                if ((result == DocumentStructureValidationResult.OK) && (psSmartObject != null) &&
                    psSmartObject.IsLinked)
                {
                    result = DocumentStructureValidationResult.UserPhotoLinkedSmartObject;
                }
            }
            return result;
        }
        
        /// <summary>
        /// A face warp mesh with any smart filter or any applied warp gives FaceWarpMeshWarp;
        /// otherwise the result is OK.
        /// </summary>
        private static DocumentStructureValidationResult ValidateFaceWarpMesh(Photoshop.ArtLayer layer)
        {
            DocumentStructureValidationResult result = DocumentStructureValidationResult.OK;

            if (layer.GetLayerSmartFiltersCount() != 0 || layer.GetWarpData().IsWarpApplied())
            {
                result = DocumentStructureValidationResult.FaceWarpMeshWarp;
            }

            return result;
        }

        /// <summary>
        /// Public routine that repaints the smart-filter mask of a displacement-map user photo with
        /// smart filters, in two passes over grey-range selections. Layers with other names, or
        /// without smart filters, are left unchanged. Failure to reach the mask is rethrown with a
        /// localized message and the original exception as inner exception. Failures of the
        /// individual fills are swallowed.
        /// </summary>
        public static void FixUnsupportedDMSmartFilterMask(Photoshop.ArtLayer layer)
        {
            Photoshop.Document parentDoc = layer.GetParentDocument();
            using (new ActiveDocKeeper(parentDoc))
            {
                if (IsDisplacementMapUserPhotoRegion(layer) && layer.GetLayerSmartFiltersCount() > 0)
                {
                    Photoshop.Application app = layer.Application;
                    using (new ActiveLayerKeeper(parentDoc, layer))
                    {
                        try
                        {
                            PhotoUtils.SelectActiveLayerSmartFilterMask(app, true);
                        }
                        catch (Exception exf)
                        {
                            throw new Exception(StringResources.ValidatorExFailed2SelectSFMask, exf);
                        }

                        try
                        {

                            // One SolidColor object, named black, serves both fills. It is first
                            // set to RGB 0,0,0 and used over the selection for grey range 1 to
                            // 127, then reset to 255,255,255 for range 127 to 254. Each fill is
                            // normal blend at 100 percent, and each pass deselects after a
                            // successful fill.
                            Photoshop.SolidColor black = PS.CreateSolidColor();

                            PhotoUtils.SelectGreyMidtoneColors(app, 1, 127);
                            try
                            {
                                black.RGB = PhotoUtils.CreateFillColor(0, 0, 0);

                                parentDoc.Selection.Fill(black, Photoshop.PsColorBlendMode.psNormalBlendColor, 100.0, false);

                                parentDoc.Selection.Deselect();
                            }
                            catch (Exception)
                            {
                                //бывает, по какой-то непонятной причине не срабатывает команда заливки
                            }

                            // The second pass runs even if the first fill failed, because each
                            // fill sits in its own try block.
                            PhotoUtils.SelectGreyMidtoneColors(app, 127, 254);
                            try
                            {
                                black.RGB = PhotoUtils.CreateFillColor(255, 255, 255);

                                parentDoc.Selection.Fill(black, Photoshop.PsColorBlendMode.psNormalBlendColor, 100.0, false);

                                parentDoc.Selection.Deselect();
                            }
                            catch (Exception)
                            {
                                //бывает, по какой-то непонятной причине не срабатывает команда заливки
                            }
                        }
                        finally
                        {
                            // Runs whether or not the fills succeeded, calling SelectLayer on the
                            // layer with false before the ActiveLayerKeeper and ActiveDocKeeper
                            // scopes close.
                            PhotoUtils.SelectLayer(layer, false);
                        }
                    }
                }

            }
        }
        
        /// <summary>
        /// Convenience overload that derives the role from the layer name first;
        /// ValidateSingleLayer uses it.
        /// </summary>
        private static DocumentValidationInfo ValidateSingleArtLayer(Photoshop.ArtLayer layer)
        {
            ArtLayerRole layerRole = GetLayerRole(layer);

            return ValidateSingleArtLayer(layer, layerRole);
        }

        /// <summary>
        /// Only user photos and face warp meshes have per-layer rules; sprites, image layers and
        /// NONE pass with OK. The returned info carries the layer name in every case, OK included,
        /// so callers can report it on failure.
        /// </summary>
        private static DocumentValidationInfo ValidateSingleArtLayer(Photoshop.ArtLayer layer, ArtLayerRole layerRole)
        {
            DocumentStructureValidationResult result;

            switch (layerRole)
            {
                case ArtLayerRole.USER_PHOTO:
                    result = ValidateUserPhotoRegionLayer(layer);
                    break;
                case ArtLayerRole.FACE_WARP_MESH:
                    result = ValidateFaceWarpMesh(layer);
                    break;
                default:
                    result = DocumentStructureValidationResult.OK;
                    break;
            }

            return new DocumentValidationInfo { result = result, layerName = layer.Name };
        }

        /// <summary>
        /// Walks one group's art layers in order and returns at the first problem. That is either a
        /// per-layer failure from ValidateSingleArtLayer, or a user photo or face warp mesh whose
        /// name was already seen. Each layer is classified once, and the role is reused for
        /// validation and duplicate tracking. If the loop finishes without a user photo, including
        /// for an empty collection, the result is UserPhotoRegionIsMissing without a layer name.
        /// </summary>
        public static DocumentValidationInfo ValidateArtLayers(Photoshop.ArtLayers artLayers)
        {
            var userPhotoRegionNames = new SortedSet<string>();
            var faceWarpMeshNames = new SortedSet<string>();
            bool userPhotoRegionFound = false;
            foreach (Photoshop.ArtLayer layer in artLayers)
            {
                ArtLayerRole layerRole = GetLayerRole(layer);

                DocumentValidationInfo validationInfo = ValidateSingleArtLayer(layer, layerRole);
                if (validationInfo.result != DocumentStructureValidationResult.OK)
                {
                    return validationInfo;
                }
                else if (layerRole == ArtLayerRole.USER_PHOTO)
                {
                    // Suppose two user-photo layers carry the same name: Add returns false on the
                    // second, which is reported by that name as UserPhotoRegionNameCollision.
                    // Names of other roles are not tracked here, so duplicate sprite or
                    // image-layer names pass.
                    if (!userPhotoRegionNames.Add(layer.Name))
                    {
                        return new DocumentValidationInfo { result = DocumentStructureValidationResult.UserPhotoRegionNameCollision, layerName = layer.Name };
                    }
                    userPhotoRegionFound = true;
                }
                else if (layerRole == ArtLayerRole.FACE_WARP_MESH)
                {
                    if (!faceWarpMeshNames.Add(layer.Name))
                    {
                        return new DocumentValidationInfo { result = DocumentStructureValidationResult.FaceWarpMeshNameCollision, layerName = layer.Name };
                    }
                }
            }

            // Success returns only the result, without a layer name.
            var result = DocumentStructureValidationResult.OK;
            if (!userPhotoRegionFound)
            {
                result = DocumentStructureValidationResult.UserPhotoRegionIsMissing;
            }

            return new DocumentValidationInfo { result = result };
        }

        /// <summary>
        /// Возвращает похожие на layerName имена слоёв
        /// </summary>
        private static IEnumerable<string> FindSimilarLookingLayerNames(string layerName)
        {
            // Builds at most two candidates by swapping look-alike letters in each direction
            // through the paired tables. Example: for "Tom" the first pass replaces T and o with
            // their partners, giving a different string that is yielded. The second pass finds no
            // letters from the other table, so that string is unchanged and nothing more is
            // yielded. A name with letters from neither table yields nothing.
            string enResult = layerName;
            for (int j = 0; j < SimilarLookingLettersEn.Length; j++)
            {
                enResult = enResult.Replace(SimilarLookingLettersEn[j], SimilarLookingLettersRu[j]);
            }
            if (enResult != layerName)
                yield return enResult;

            // Each pass starts from the original name, not from the first candidate. A name mixing
            // both alphabets therefore produces two independent candidates, each with every letter
            // of one table swapped to its partner.
            string ruResult = layerName;
            for (int j = 0; j < SimilarLookingLettersRu.Length; j++)
            {
                ruResult = ruResult.Replace(SimilarLookingLettersRu[j], SimilarLookingLettersEn[j]);
            }
            if (ruResult != layerName)
                yield return ruResult;
        }

        /// <summary>
        /// Entry j of this table and entry j of SimilarLookingLettersRu are a look-alike pair. Both
        /// tables must keep the same length and order because FindSimilarLookingLayerNames indexes
        /// them together.
        /// </summary>
        private static readonly string[] SimilarLookingLettersEn = { "a", "A", "B", "c", "C", "e", "E", "H",
                                                                      "K", "o", "O", "p", "P", "T", "x", "X", "y", "Y" };

        private static readonly string[] SimilarLookingLettersRu = { "а", "А", "В", "с", "С", "е", "Е", "Н",
                                                                      "К", "о", "О", "р", "Р", "Т", "х", "Х", "у", "У" };

        /// <summary>
        /// Only direct child groups are checked, and only for repeated names; the first repeat
        /// returns SubgroupNameCollision. An empty collection is OK.
        /// </summary>
        public static DocumentStructureValidationResult ValidateSubgroups(Photoshop.LayerSets subgroups)
        {
            var subgroupNames = new SortedSet<string>();
            foreach (Photoshop.LayerSet subgroup in subgroups)
            {
                string subgroupName = subgroup.Name;
                if (!subgroupNames.Add(subgroupName))
                {
                    return DocumentStructureValidationResult.SubgroupNameCollision;
                }
            }
            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Looks only at root groups whose names map to an orientation. Exactly one must map to the
        /// expected orientation, and none may map to another traditional orientation. Groups
        /// mapping to no orientation are ignored, as are groups mapping to a non-traditional
        /// orientation other than the expected one.
        /// </summary>
        public static DocumentStructureValidationResult ValidateRootGroupNames(Photoshop.LayerSets rootSets,
                                                                               TemplateOrientation orientation)
        {
            // Every traditional orientation except the expected one is forbidden at the root. When
            // the expected orientation is not in the traditional list, Remove changes nothing and
            // all traditional ones stay forbidden.
            var forbiddenOrientations = TemplateOrientationExtensions.GetTraditionalOrientations().ToList();
            forbiddenOrientations.Remove(orientation);
            
            bool validGroupNameFound = false;
            bool forbiddenGroupNameFound = false;
            foreach (Photoshop.LayerSet rootSet in rootSets)
            {
                TemplateOrientation? groupOrientation = TemplateOrientationExtensions.FromLayerSetName(rootSet.Name);
                if (groupOrientation != null)
                {
                    var currOrientation = groupOrientation.Value;
                    if (forbiddenOrientations.Contains(currOrientation))
                    {
                        forbiddenGroupNameFound = true;
                        continue;
                    }

                    // A second root group for the expected orientation is treated like a foreign
                    // one. Two groups both parsing to the expected orientation set both flags, so
                    // the result is UnexpectedGroupName rather than OK.
                    if (currOrientation == orientation)
                    {
                        if (validGroupNameFound)
                        {
                            forbiddenGroupNameFound = true;
                        }
                        else
                        {
                            validGroupNameFound = true;
                        }
                    }
                }
            }

            // A forbidden or repeated name is reported before a missing main group. A root holding
            // only a foreign orientation group therefore gives UnexpectedGroupName, not
            // MainGroupIsMissing.
            if (forbiddenGroupNameFound)
            {
                return DocumentStructureValidationResult.UnexpectedGroupName;
            }
            if (!validGroupNameFound)
            {
                return DocumentStructureValidationResult.MainGroupIsMissing;
            }

            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Color mode is checked before bit depth, so a non-RGB 16-bit document reports
        /// UnsupportedColorMode.
        /// </summary>
        private static DocumentStructureValidationResult ValidateDocumentSettings(Photoshop.Document doc)
        {
            if (doc.Mode != Photoshop.PsDocumentMode.psRGB)
                return DocumentStructureValidationResult.UnsupportedColorMode;

            if (doc.BitsPerChannel != Photoshop.PsBitsPerChannelType.psDocument8Bits)
                return DocumentStructureValidationResult.UnsupportedColorDepth;

            return DocumentStructureValidationResult.OK;
        }
        
        private static DocumentStructureValidationResult ValidateDocumentResolution(double resolution)
        {
            if (resolution < MinimumValidResolution)
                return DocumentStructureValidationResult.TooLowResolution;

            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Returns at the first document found in quick mask mode; an empty sequence is OK.
        /// </summary>
        public static DocumentStructureValidationResult ValidateDocumentsQuickMask(IEnumerable<Photoshop.Document> docs)
        {
            foreach (Photoshop.Document doc in docs)
            {
                if (doc.QuickMaskMode)
                    return DocumentStructureValidationResult.QuickMaskEnabled;
            }

            return DocumentStructureValidationResult.OK;
        }

        public static DocumentStructureValidationResult ValidateDocumentQuickMask(Photoshop.Document doc)
        {
            return ValidateDocumentsQuickMask(new[] { doc });
        }

        /// <summary>
        /// The orientation group must have full opacity, full fill opacity and pass-through
        /// blending, checked in that order, with a tolerance of 1e-5 below 100. Opacity 99.99 gives
        /// 100 - 99.99 = 0.01, which is above the tolerance, so MainGroupHasOpacity; 99.999999
        /// passes. Values above 100 give a negative difference and pass.
        /// </summary>
        private static DocumentStructureValidationResult ValidateMainGroupState(Photoshop.LayerSet set)
        {
            const double fullOpacity = 100.0;
            const double opacityTolerance = 1e-5;
            const Photoshop.PsBlendMode minMode = Photoshop.PsBlendMode.psPassThrough;

            if (fullOpacity - set.Opacity > opacityTolerance)
                return DocumentStructureValidationResult.MainGroupHasOpacity;

            if (fullOpacity - LayerUtils.GetFillOpacity(set) > opacityTolerance)
                return DocumentStructureValidationResult.MainGroupHasFillOpacity;
            
            // Any blend mode other than pass-through, Normal included, fails with
            // MainGroupHasBlending.
            if (set.BlendMode != minMode)
                return DocumentStructureValidationResult.MainGroupHasBlending;
            
            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Validates one single-orientation document in a fixed order: document present, root group
        /// names, main group state, then subgroups and art layers. The AllInOne type throws an
        /// ArgumentException because ValidateAllInOneDocumentStructure handles it. Orientation
        /// statistics are recorded as soon as the main group is known, before the state checks. As
        /// a result, the cross-orientation count checks in ValidateProjectStructure also see
        /// documents that fail a later check.
        /// </summary>
        private static DocumentStructureValidationResult ValidateDocumentStructure(Photoshop.Application app,
                                                                      Project.Xml.Document docInfo,
                                                                      OrientationStats orientationStats)
        {
            if (docInfo.Type == Project.Xml.Document.TYPE.AllInOne)
                throw new ArgumentException(StringResources.ValidatorExAllInOneOrientation, "docInfo");

            TemplateOrientation orientation = Ptt2Project.GetOrientationByDocType(docInfo.Type);
            Photoshop.Document doc = app.FindDocumentByPath(docInfo.Path);
            if (doc == null)
                return DocumentStructureValidationResult.DocumentNotFound;

            DocumentStructureValidationResult result = ValidateRootGroupNames(doc.LayerSets, orientation);
            if (result != DocumentStructureValidationResult.OK)
                return result;

            // Once ValidateRootGroupNames has returned OK, exactly one root group maps to the
            // orientation. This search finds it, so mainGroup is not null below.
            Photoshop.LayerSet mainGroup = null;
            foreach (Photoshop.LayerSet rootSet in doc.LayerSets)
            {
                TemplateOrientation? groupOrientation = TemplateOrientationExtensions.FromLayerSetName(rootSet.Name);
                if (groupOrientation == orientation)
                {
                    mainGroup = rootSet;
                    break;
                }
            }

            orientationStats.Calculate(docInfo, orientation, mainGroup.Name, mainGroup.LayerSets, mainGroup.ArtLayers);

            result = ValidateMainGroupState(mainGroup);
            if (result != DocumentStructureValidationResult.OK)
                return result;

            // Only the result code is kept; the layer name from ValidateArtLayers is dropped, and
            // the caller reports just the document and orientation.
            result = ValidateSubgroupsAndUserPhotoRegion(mainGroup.LayerSets, mainGroup.ArtLayers).result;
            if (result != DocumentStructureValidationResult.OK)
                return result;

            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Subgroup names are checked before art layers; a collision there returns without a layer
        /// name.
        /// </summary>
        private static DocumentValidationInfo ValidateSubgroupsAndUserPhotoRegion(Photoshop.LayerSets sets,
                                                                                  Photoshop.ArtLayers artLayers)
        {
            DocumentStructureValidationResult result;
            result = ValidateSubgroups(sets);
            if (result != DocumentStructureValidationResult.OK)
                return new DocumentValidationInfo { result = result };

            return ValidateArtLayers(artLayers);
        }

        /// <summary>
        /// Compares the first depth entries of two layer paths. With depth 1, paths [G1, S] and
        /// [G1, T] are the same, while [G1, S] and [G2, S] are not. A path shorter than depth
        /// returns false, so such a layer counts as coming from elsewhere.
        /// </summary>
        private static bool PathsAreSame(List<string> path1, List<string> path2, int depth)
        {
            if (Math.Min(path1.Count, path2.Count) < depth)
            {
                // путь слоя не достигает заданной глубины - это невозможно
                return false;
            }

            for (int i = 0; i < depth; i++)
            {
                if (path1[i] != path2[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reports LinkedSpritesFromDifferentOrientations when a sprite group is linked to a layer
        /// whose path differs from the path of the first group in sets. Only the first depth
        /// entries of the two paths are compared. A depth of zero or an empty collection returns OK
        /// without checking.
        /// </summary>
        private static DocumentStructureValidationResult ValidateLinkedSprites(Photoshop.LayerSets sets, int depth)
        {
            if ((depth > 0) && (sets.Count > 0))
            {
                IEnumerable<Photoshop.LayerSet> setList = sets.Cast<Photoshop.LayerSet>();
                List<string> path = setList.First().GetLayerPath();
                // Collects the linked layers of every group with a sprite name. LinkedLayers is
                // cast to object and filtered with OfType<IEnumerable<object>>, so a null or
                // non-sequence value contributes nothing. The results are flattened, de-duplicated
                // and wrapped so that GetLayerPath can be read from each.
                var layers =
                    setList
                        .Where(set => IsSpriteName(set.Name))
                        .Select(set => (object)set.LinkedLayers)
                        .OfType<IEnumerable<object>>()
                        .SelectMany(linkedLayers => linkedLayers)
                        .Distinct()
                        .Select(PsLayerOrSetWrapper.FromObject)
                        .ToArray();
                // Any single linked layer outside the reference path fails the whole collection;
                // the code does not report which sprite it came from.
                if (layers
                        .Where(layer => !PathsAreSame(path, layer.GetLayerPath(), depth))
                        .Any())
                {
                    return DocumentStructureValidationResult.LinkedSpritesFromDifferentOrientations;
                }
            }

            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Validates a document that holds several orientations as root groups. For each root group
        /// naming a traditional orientation, it rejects a repeat of that orientation, then checks
        /// the group state, records statistics, and checks subgroups, art layers and linked
        /// sprites. It returns at the first problem, using the group name as the orientation name.
        /// Other groups are skipped, and null means no problem was found.
        /// </summary>
        private static DocumentValidationInfo ValidateAllInOneDocumentStructure(Photoshop.Application app,
                                                                                Project.Xml.Document docInfo,
                                                                                OrientationStats orientationStats,
                                                                                Project.Xml.ProjectType projectType)
        {
            if (docInfo.Type != Project.Xml.Document.TYPE.AllInOne)
                throw new ArgumentException(StringResources.ValidatorExOnlyAllInOneSupported, nameof(docInfo));

            var orientationsInUse = TemplateOrientationExtensions.GetTraditionalOrientations();
            var orientationSets = new SortedDictionary<TemplateOrientation, Photoshop.LayerSet>();

            string layerName = null;
            Photoshop.Document doc = app.FindDocumentByPath(docInfo.Path);
            foreach (Photoshop.LayerSet rootSet in doc.LayerSets)
            {
                var setName = rootSet.Name;
                TemplateOrientation? groupOrientation = TemplateOrientationExtensions.FromLayerSetName(setName);
                if (groupOrientation != null)
                {
                    var currOrientation = groupOrientation.Value;
                    if (!orientationsInUse.Contains(currOrientation))
                        continue;

                    // A second root group for an orientation already accepted ends the check with
                    // UnexpectedGroupNameAllInOne before that group is examined further.
                    if (orientationSets.ContainsKey(currOrientation))
                        return new DocumentValidationInfo
                        {
                            docInfo = docInfo,
                            orientationName = setName,
                            result = DocumentStructureValidationResult.UnexpectedGroupNameAllInOne
                        };

                    // The orientation entry and statistics are recorded only when the group state
                    // is OK. A group failing its state check is reported at once and adds nothing
                    // to orientationStats.
                    DocumentStructureValidationResult result = ValidateMainGroupState(rootSet);
                    if (result == DocumentStructureValidationResult.OK)
                    {
                        orientationSets.Add(currOrientation, rootSet);

                        orientationStats.Calculate(docInfo, currOrientation, rootSet.Name, rootSet.LayerSets, rootSet.ArtLayers);

                        // A subgroup or art-layer failure keeps its layer name for the report. The
                        // linked-sprite check below runs only if this step passed.
                        DocumentValidationInfo validationInfo = ValidateSubgroupsAndUserPhotoRegion(rootSet.LayerSets, rootSet.ArtLayers);
                        result = validationInfo.result;
                        if (result != DocumentStructureValidationResult.OK)
                        {
                            layerName = validationInfo.layerName;
                        }
                    }
                    if (result == DocumentStructureValidationResult.OK)
                    {
                        result = ValidateLinkedSprites(rootSet.LayerSets, 1);
                    }
                    if (result != DocumentStructureValidationResult.OK)
                        return new DocumentValidationInfo
                        {
                            docInfo = docInfo,
                            orientationName = setName,
                            result = result,
                            layerName = layerName
                        };
                }
            }

            // если в документе AllInOne не было расположений, то мы анализируем его характеристики так, как будто в нём универсальные группы
            if (orientationSets.Count == 0)
            {
                // Statistics for the Universal entry are recorded before any failure is returned.
                // The reported orientation name is the friendly name just stored in
                // orientationStats.
                var orientation = TemplateOrientation.Universal;
                DocumentValidationInfo validationInfo = ValidateSubgroupsAndUserPhotoRegion(doc.LayerSets, doc.ArtLayers);
                DocumentStructureValidationResult result = validationInfo.result;
                if (result != DocumentStructureValidationResult.OK)
                {
                    layerName = validationInfo.layerName;
                }
                orientationStats.Calculate(docInfo, orientation, orientation.GetFriendlyName(), doc.LayerSets, doc.ArtLayers);
                if (result != DocumentStructureValidationResult.OK)
                    return new DocumentValidationInfo
                    {
                        docInfo = docInfo,
                        orientationName = orientationStats.orientationNames[TemplateOrientation.Universal],
                        result = result,
                        layerName = layerName
                    };
            }

            // Null, not an OK info, signals success; ValidateProjectStructure yields only non-null
            // results.
            return null;
        }

        /// <summary>
        /// Returns an info with the given error when the lists for different orientations differ in
        /// length. It returns null when all lengths match or the dictionary is empty. The first
        /// entry sets the expected count.
        /// </summary>
        public static DocumentValidationInfo ValidateLayerCountStat<T>(IDictionary<TemplateOrientation, List<T>> dict, DocumentStructureValidationResult error)
        {
            if (dict.Count > 0)
            {
                List<T> firstLayers = dict.First().Value;
                int count = firstLayers.Count;
                if (!dict.All(pair => pair.Value.Count == count))
                {
                    return new DocumentValidationInfo
                    {
                        docInfo = null,
                        orientationName = null,
                        result = error
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Same rule for plain counts: {A: 2, B: 2} returns null, while {A: 2, B: 3} returns the
        /// error. A mismatch belongs to the whole set, so no document or orientation is attached.
        /// </summary>
        public static DocumentValidationInfo ValidateLayerCountStat(IDictionary<TemplateOrientation, int> dict, DocumentStructureValidationResult error)
        {
            if (dict.Count > 0)
            {
                int firstLayersCount = dict.First().Value;

                if (!dict.All(pair => pair.Value == firstLayersCount))
                {
                    return new DocumentValidationInfo
                    {
                        docInfo = null,
                        orientationName = null,
                        result = error
                    };
                }
            }

            return null;
        }

        /// <summary>
        /// Validates one template layer in its document and returns one result. The plug-in is
        /// checked first. The document is then looked up through the template frame, and quick
        /// mask, resolution and color settings are checked inside an ActiveDocKeeper scope. Groups
        /// are checked only for blend modes, while art layers first pass ValidateSingleArtLayer.
        /// Unsupported modes found across the frames chosen by EnumerateFrames are reported
        /// together as UnsupportedBlendMode, with the collected info as data.
        /// </summary>
        public static DocumentValidationInfo ValidateSingleLayer(Photoshop.Application app, TemplateLayerInfoBase templateLayerInfo, Ptt2Project project, bool allFrames)
        {
            // проверяем сперва плагин - нет смысла в остальных проверках, если его нету
            DocumentStructureValidationResult pluginState = ValidatePlugIn(app);
            if (pluginState != DocumentStructureValidationResult.OK)
            {
                return new DocumentValidationInfo { result = pluginState };
            }

            Project.Xml.Document docInfo = project.GetDocumentInfoByOrientation(templateLayerInfo.Parent.Orientation);
            string orientationName = templateLayerInfo.Orientation.GetFriendlyName();
            TemplateFrameInfo frame = templateLayerInfo.Parent.TemplateFrame;

            // The result is filled up front with document, orientation name, frame index and layer
            // name. Every later early return therefore carries this context, and only the code
            // changes.
            var result = new DocumentValidationInfo { result = DocumentStructureValidationResult.OK, docInfo = docInfo, orientationName = orientationName, frameIndex = frame.index, layerName = templateLayerInfo.Name };

            var doc = templateLayerInfo.Parent.TemplateFrame.parent.Documents[templateLayerInfo.Parent.Orientation].TryFind(app);
            if (doc == null)
            {
                result.result = DocumentStructureValidationResult.DocumentNotFound;
                return result;
            }

            using (new ActiveDocKeeper(doc))
            {
                result.result = ValidateDocumentQuickMask(doc);
                if (result.result != DocumentStructureValidationResult.OK)
                {
                    result.docInfo = docInfo;
                    return result;
                }

                result.result = ValidateDocumentResolution(doc.Resolution);
                if (result.result != DocumentStructureValidationResult.OK)
                {
                    return result;
                }

                result.result = ValidateDocumentSettings(doc);
                if (result.result != DocumentStructureValidationResult.OK)
                {
                    return result;
                }

                // A template with more than one frame counts as animated. In that case each listed
                // frame is selected before its blend mode is read, and entries are stored under
                // that frame index; otherwise they go under -1.
                bool isPsdAnimated = frame.parent.FramesCount > 1;
                var blendingValidationInfo = new DocumentBlendingValidationInfo(docInfo, isPsdAnimated);
                if (templateLayerInfo is TemplateLayerSetInfoBase setInfo)
                {
                    Photoshop.LayerSet set = templateLayerInfo.LayerInfo.TryFindLayerSet(doc);
                    if (set == null)
                    {
                        result.result = DocumentStructureValidationResult.LayerSetNotFound;
                        return result;
                    }

                    foreach (var frameIndex in TemplateParser.EnumerateFrames(frame.parent, allFrames, frame.index))
                    {
                        if (isPsdAnimated)
                        {
                            TemplateParser.CheckedSelectFrameByIndex(app, frameIndex);
                        }

                        blendingValidationInfo.AddIfNotSupported(set, isPsdAnimated ? frameIndex : -1);
                    }
                }
                else
                {
                    Photoshop.ArtLayer layer = templateLayerInfo.LayerInfo.TryFindLayer(doc);
                    if (layer == null)
                    {
                        result.result = DocumentStructureValidationResult.LayerNotFound;
                        return result;
                    }

                    // Role-specific rules come before blend-mode collection. A layer failing them
                    // is reported with that code, and its blend modes are not examined.
                    result.result = ValidateSingleArtLayer(layer).result;
                    if (result.result != DocumentStructureValidationResult.OK)
                    {
                        return result;
                    }
                    foreach (var frameIndex in TemplateParser.EnumerateFrames(frame.parent, allFrames, frame.index))
                    {
                        if (isPsdAnimated)
                        {
                            TemplateParser.CheckedSelectFrameByIndex(app, frameIndex);
                        }
                        blendingValidationInfo.AddIfNotSupported(layer, isPsdAnimated ? frameIndex : -1);
                    }
                }

                // Every earlier failure has already returned, so here the result is OK and only a
                // non-empty blending collection turns it into UnsupportedBlendMode.
                if (result.result == DocumentStructureValidationResult.OK
                    && !blendingValidationInfo.IsEmpty)
                {
                    result.result = DocumentStructureValidationResult.UnsupportedBlendMode;
                    result.data = new List<DocumentBlendingValidationInfo> { blendingValidationInfo };
                }
            }

            return result;
        }

        /// <summary>
        /// Checks only animation consistency across the project documents and returns the first
        /// problem. After the plug-in check, statistics are gathered for each document. In an
        /// animated project, a document without a timeline then reports AnimationDisabled, naming
        /// the first such document. Next come the timeline-type check and the frame count, delay
        /// and dispose checks.
        /// </summary>
        public static DocumentValidationInfo ValidateAnimationDelays(Photoshop.Application app, Ptt2Project project)
        {
            // проверяем сперва плагин - нет смысла в остальных проверках, если его нету
            DocumentStructureValidationResult pluginState = ValidatePlugIn(app);
            if (pluginState != DocumentStructureValidationResult.OK)
            {
                return new DocumentValidationInfo { result = pluginState };
            }
            var docStats = new DocumentStats();

            foreach ((var docInfo, var doc) in TemplateParser.EnumerateDocuments(app, project))
            {
                docStats.Calculate(doc, docInfo);
            }

            if (docStats.timelineType.Any(x => x.Value == TimelineType.NONE) && project.IsAnimated)
            {
                KeyValuePair<Project.Xml.Document.TYPE, TimelineType> v = docStats.timelineType.First(x => x.Value == TimelineType.NONE);
                Project.Xml.Document doc = docStats.documents[v.Key];
                return new DocumentValidationInfo
                {
                    docInfo = doc,
                    result = DocumentStructureValidationResult.AnimationDisabled
                };

            }
            // These loops return the first element of each lazy check sequence. At most one issue
            // is reported in total, and a later check runs only if the earlier ones found nothing.
            foreach (DocumentValidationInfo invalidDocumentType in ValidateTimeLineTypes(docStats))
            {
                return invalidDocumentType;
            }
            foreach (DocumentValidationInfo validationInfo in ValidateAnimationFrames(docStats))
            {
                return validationInfo;
            }

            return new DocumentValidationInfo { result = DocumentStructureValidationResult.OK };
        }

        /// <summary>
        /// Only plug-in versions with major 1 and minor at least 6 pass. Versions 0.9 and 1.5 give
        /// PlugInVersionTooLow, 2.0 gives PlugInVersionTooHigh, and 1.6 and 1.12 give OK. A
        /// MalformedDescriptorException while reading the version is written to the console and
        /// reported as PlugInCommunicationIssue; other exceptions propagate.
        /// </summary>
        public static DocumentStructureValidationResult ValidatePlugIn(Photoshop.Application app)
        {
            if (!PlugInUtils.PlugInIsInstalled(app))
            {
                return DocumentStructureValidationResult.PlugInIsNotInstalled;
            }

            try
            {
                Version pluginVersion = PlugInUtils.GetVersion(app);
                if (pluginVersion.Major < 1)
                {
                    return DocumentStructureValidationResult.PlugInVersionTooLow;
                }
                if (pluginVersion.Major > 1)
                {
                    return DocumentStructureValidationResult.PlugInVersionTooHigh;
                }
                if (pluginVersion.Minor < 6)
                {
                    return DocumentStructureValidationResult.PlugInVersionTooLow;
                }
            }
            catch (MalformedDescriptorException ex)
            {
                Console.WriteLine("[ERROR] {0}: {1}", ex.GetType().Name, ex.Message);
                return DocumentStructureValidationResult.PlugInCommunicationIssue;
            }

            return DocumentStructureValidationResult.OK;
        }

        /// <summary>
        /// Prefers the name recorded in orientationStats for the document's orientation. For a
        /// single-orientation document that is its main group's name. If nothing was recorded, the
        /// orientation's friendly name is used.
        /// </summary>
        private static string GetOrientationNameForDocType(OrientationStats orientationStats, Project.Xml.Document.TYPE docType)
        {
            TemplateOrientation orientation = Ptt2Project.GetOrientationByDocType(docType);
            return orientationStats.orientationNames.TryGetValue(orientation, out string name) ? name : orientation.GetFriendlyName();
        }

        /// <summary>
        /// Lazily yields every structural problem of the project rather than stopping at the first,
        /// so callers must enumerate the result for the checks to run. Per document it reports
        /// quick mask, look-alike layer names, cloud storage and structure problems while filling
        /// orientationStats and docStats. Afterwards it compares resolution, color mode and depth,
        /// frames, timeline types, per-frame visible user photos, blend modes, cross-orientation
        /// counts and the auto-resize limit. A plug-in problem is yielded first, and the timeline,
        /// per-frame and blend-mode block is skipped in that case.
        /// </summary>
        public static IEnumerable<DocumentValidationInfo> ValidateProjectStructure(Photoshop.Application app, Ptt2Project project)
        {
            bool pluginIsOK = true;
            DocumentStructureValidationResult pluginState = ValidatePlugIn(app);
            if (pluginState != DocumentStructureValidationResult.OK)
            {
                pluginIsOK = false;
                yield return new DocumentValidationInfo { docInfo = null, orientationName = null, result = pluginState };
            }

            var orientationStats = new OrientationStats();
            var docStats = new DocumentStats();
            DocumentValidationInfo countValidationInfo = null;
            foreach ((var docInfo, var doc) in TemplateParser.EnumerateDocuments(app, project))
            {
                // A document in quick mask mode is reported, but checking of that document
                // continues.
                if (ValidateDocumentQuickMask(doc) != DocumentStructureValidationResult.OK)
                {
                    yield return new DocumentValidationInfo { docInfo = docInfo, result = DocumentStructureValidationResult.QuickMaskEnabled };
                }

                // Each look-alike name gets its own info, with the LayerRenameProposal as data and
                // the original name as layer name.
                foreach (LayerRenameProposal proposal in ValidateSuspiciousLayerNames(doc, docInfo))
                {
                    yield return new DocumentValidationInfo
                    {
                        docInfo = docInfo,
                        data = proposal,
                        layerName = proposal.OriginalName,
                        result = DocumentStructureValidationResult.SuspiciousLayerName
                    };
                }

                // docStats keys every entry by document type through Add, so the project can hold
                // only one document per type. The loops after this one read the whole accumulated
                // set.
                docStats.Calculate(doc, docInfo);
                foreach (KeyValuePair<Project.Xml.Document.TYPE, bool> cloudDocument in docStats.isCloudDocument.Where(x => x.Value))
                {
                    yield return new DocumentValidationInfo { docInfo = docStats.documents[cloudDocument.Key], result = DocumentStructureValidationResult.CloudDocument };
                }

                // Single-orientation documents go through ValidateDocumentStructure, which returns
                // only a code, and the orientation name is added here. AllInOne documents produce
                // a complete info or null.
                bool isSingleOrientationDocument = docInfo.Type != Project.Xml.Document.TYPE.AllInOne;
                if (isSingleOrientationDocument)
                {
                    DocumentStructureValidationResult structureResult = ValidateDocumentStructure(app, docInfo, orientationStats);
                    if (structureResult != DocumentStructureValidationResult.OK)
                    {
                        string orientationName = GetOrientationNameForDocType(orientationStats, docInfo.Type);
                        yield return new DocumentValidationInfo { docInfo = docInfo, orientationName = orientationName, result = structureResult };
                    }
                }
                else
                {
                    DocumentValidationInfo allInOneInfo = ValidateAllInOneDocumentStructure(app, docInfo, orientationStats, project.Type);
                    if (allInOneInfo != null)
                    {
                        yield return allInOneInfo;
                    }
                }
            }

            // Resolution failures carry MinimumValidResolution as data alongside the document.
            foreach (KeyValuePair<Project.Xml.Document.TYPE, double> docResolution in docStats.resolution)
            {
                DocumentStructureValidationResult resolutionResult = ValidateDocumentResolution(docResolution.Value);
                if (resolutionResult != DocumentStructureValidationResult.OK)
                {
                    yield return new DocumentValidationInfo { docInfo = docStats.documents[docResolution.Key], result = resolutionResult, data = MinimumValidResolution };
                }
            }

            foreach (KeyValuePair<Project.Xml.Document.TYPE, Photoshop.PsDocumentMode> docMode in docStats.documentMode)
            {
                if (docMode.Value != Photoshop.PsDocumentMode.psRGB)
                {
                    Project.Xml.Document modeDocInfo = docStats.documents[docMode.Key];
                    // An AllInOne document holds several orientations, so an empty string stands
                    // in for its orientation name. Other types use the recorded or friendly name.
                    string modeOrientationName = docMode.Key != Project.Xml.Document.TYPE.AllInOne
                        ? GetOrientationNameForDocType(orientationStats, docMode.Key)
                        : string.Empty;
                    yield return new DocumentValidationInfo { docInfo = modeDocInfo, orientationName = modeOrientationName, result = DocumentStructureValidationResult.UnsupportedColorMode };
                }
            }

            foreach (KeyValuePair<Project.Xml.Document.TYPE, Photoshop.PsBitsPerChannelType> docDepth in docStats.colorDepth)
            {
                if (docDepth.Value != Photoshop.PsBitsPerChannelType.psDocument8Bits)
                {
                    Project.Xml.Document depthDocInfo = docStats.documents[docDepth.Key];
                    string depthOrientationName = docDepth.Key != Project.Xml.Document.TYPE.AllInOne
                        ? GetOrientationNameForDocType(orientationStats, docDepth.Key)
                        : string.Empty;
                    yield return new DocumentValidationInfo { docInfo = depthDocInfo, orientationName = depthOrientationName, result = DocumentStructureValidationResult.UnsupportedColorDepth };
                }
            }

            // Frame checks run even without the plug-in. In that case DocumentStats has given
            // every document a single default frame.
            foreach (DocumentValidationInfo framesInfo in ValidateAnimationFrames(docStats))
            {
                yield return framesInfo;
            }

            // The first document's timeline type stands for the whole project in the loops below.
            // ValidateTimeLineTypes separately reports documents that disagree.
            TimelineType animationType = docStats.timelineType.First().Value;
            var frameStats = new List<FrameOrientationStats>();
            if (pluginIsOK)
            {
                foreach (DocumentValidationInfo timelineInfo in ValidateTimeLineTypes(docStats))
                {
                    yield return timelineInfo;
                }

                foreach (KeyValuePair<Project.Xml.Document.TYPE, PhotoshopInterop.DataStructs.FrameAnimation> docAnimation in docStats.animation)
                {
                    Project.Xml.Document.TYPE animationDocType = docAnimation.Key;
                    PhotoshopInterop.DataStructs.FrameAnimation frameAnimation = docAnimation.Value;
                    Project.Xml.Document animationDocInfo = project.GetDocument(animationDocType);
                    Photoshop.Document animationDoc = app.FindDocumentByPath(animationDocInfo.Path);
                    // Each document is made active before its frames are read, because SelectFrame
                    // and the layer reads go through the application object.
                    app.ActiveDocument = animationDoc;
                    var orientationSetsAndLayers = GetOrientationSetsAndLayers(animationDocInfo, animationDoc);
                    foreach (PhotoshopInterop.DataStructs.FrameInfo frameInfo in frameAnimation.ByIndex)
                    {
                        // frameStats holds one entry per frame index, shared by all documents. It
                        // grows by one when an index equals the current count, so ByIndex is
                        // expected to list indices 0, 1, 2 in order. A three-frame document
                        // creates entries 0 to 2, and the next document's frames reuse them.
                        if (frameInfo.index >= frameStats.Count)
                        {
                            frameStats.Add(new FrameOrientationStats());
                        }
                        FrameOrientationStats currentFrameStats = frameStats[frameInfo.index];
                        // Frames are selected only under frame animation. Otherwise the single
                        // default frame is measured in the document's current state.
                        if (animationType == TimelineType.FRAME_ANIMATION)
                        {
                            TimelineUtils.SelectFrame(app, frameInfo);
                        }
                        foreach (var orientationSetAndLayers in orientationSetsAndLayers)
                        {
                            // Each orientation group of the document adds its visible user-photo
                            // count and blend modes to this frame's stats.
                            currentFrameStats.Calculate(animationDocInfo, orientationSetAndLayers.Item1, orientationSetAndLayers.Item2, orientationSetAndLayers.Item3);
                        }
                    }
                }

                int index = 0;
                var blendingErrors = new List<DocumentBlendingValidationInfo>(3);
                foreach (FrameOrientationStats data in frameStats)
                {
                    if (animationType == TimelineType.FRAME_ANIMATION)
                    {
                        // Under frame animation, each orientation needs at least one visible user
                        // photo in every frame. Otherwise NoEnabledUserPhotoRegion is yielded with
                        // that frame index.
                        foreach (KeyValuePair<TemplateOrientation, int> visibleCount in data.visibleUserPhotosCount)
                        {
                            if (visibleCount.Value < 1)
                            {
                                yield return new DocumentValidationInfo
                                {
                                    docInfo = orientationStats.docs[visibleCount.Key],
                                    orientationName = orientationStats.orientationNames[visibleCount.Key],
                                    frameIndex = index,
                                    result = DocumentStructureValidationResult.NoEnabledUserPhotoRegion
                                };
                            }
                        }
                    }

                    foreach (KeyValuePair<TemplateOrientation, List<LayerBlendingData>> orientationBlendings in data.blendings)
                    {
                        foreach (LayerBlendingData blendingData in orientationBlendings.Value.Where(bd => !TemplateParser.IsBlendingSupported(bd.Mode)))
                        {
                            Project.Xml.Document blendingDocInfo = orientationStats.docs[orientationBlendings.Key];
                            // Unsupported modes are grouped into one box per document, matched by
                            // reference to the document info. Each entry is tagged with the frame
                            // index under frame animation and with -1 otherwise. For example, two
                            // bad layers in frame 0 and one in frame 2 of the same document give
                            // one box with keys 0 and 2.
                            DocumentBlendingValidationInfo box = blendingErrors.FirstOrDefault(d => ReferenceEquals(d.DocumentInfo, blendingDocInfo));
                            if (box == null)
                            {
                                box = new DocumentBlendingValidationInfo(blendingDocInfo, animationType != TimelineType.NONE);
                                blendingErrors.Add(box);
                            }
                            box.AddBlendingData(blendingData, animationType == TimelineType.FRAME_ANIMATION ? index : -1);
                        }
                    }
                    index++;
                }

                if (blendingErrors.Count > 0)
                {
                    // A box is created only when an unsupported mode is added to it, so a
                    // non-empty list already holds data. All boxes go out together as one
                    // UnsupportedBlendMode info.
                    if (blendingErrors.Any(e => !e.IsEmpty))
                    {
                        yield return new DocumentValidationInfo
                        {
                            docInfo = null,
                            orientationName = null,
                            layerName = null,
                            frameIndex = -1,
                            result = DocumentStructureValidationResult.UnsupportedBlendMode,
                            data = blendingErrors
                        };
                    }
                }
            }

            // Counts of user photos, face warp meshes and non-sprite subgroups must match across
            // all orientations in orientationStats. Each kind of mismatch is reported once,
            // without a document.
            countValidationInfo = ValidateLayerCountStat(orientationStats.userPhotoStats, DocumentStructureValidationResult.UnequalUserPhotoRegionsCount);
            if (countValidationInfo != null)
            {
                yield return countValidationInfo;
            }
            countValidationInfo = ValidateLayerCountStat(orientationStats.faceWarpMeshStat, DocumentStructureValidationResult.UnequalFaceWarpMeshesCount);
            if (countValidationInfo != null)
            {
                yield return countValidationInfo;
            }
            countValidationInfo = ValidateLayerCountStat(orientationStats.layersCount, DocumentStructureValidationResult.UnequalLayersCount);
            if (countValidationInfo != null)
            {
                yield return countValidationInfo;
            }

            // With auto-resize on, the longer side in pixels of the smallest document must be at
            // least MinSize. Documents of 1080 by 1920 and 1200 by 900 have longer sides 1920 and
            // 1200, so the minimum is 1200, and MinSize 1500 yields AutoResizeMinValueIsTooHigh.
            // Sizes are read inside a RulerUnitsKeeper scope set to pixels.
            if (project.AutoResize.Enabled)
            {
                double minDocumentSize = double.MaxValue;
                using (new RulerUnitsKeeper(app, Photoshop.PsUnits.psPixels))
                {
                    foreach (KeyValuePair<TemplateOrientation, Project.Xml.Document> orientationDoc in orientationStats.docs)
                    {
                        Photoshop.Document sizeDoc = app.FindDocumentByPath(orientationDoc.Value.Path);
                        minDocumentSize = Math.Min(Math.Max(sizeDoc.Width, sizeDoc.Height), minDocumentSize);
                    }
                }
                if (minDocumentSize < project.AutoResize.MinSize)
                {
                    yield return new DocumentValidationInfo { docInfo = null, orientationName = null, result = DocumentStructureValidationResult.AutoResizeMinValueIsTooHigh };
                }
            }
        }

        /// <summary>
        /// Per-frame statistics keyed by orientation, one instance per frame index in
        /// ValidateProjectStructure. Calculate fills the dictionaries with Add, so each orientation
        /// can be measured only once per frame.
        /// </summary>
        private class FrameOrientationStats
        {
            public readonly IDictionary<TemplateOrientation, int> visibleUserPhotosCount;
            public readonly IDictionary<TemplateOrientation, List<LayerBlendingData>> blendings;

            public FrameOrientationStats()
            {
                visibleUserPhotosCount = new SortedDictionary<TemplateOrientation, int>();
                blendings = new Dictionary<TemplateOrientation, List<LayerBlendingData>>();
            }

            /// <summary>
            /// Counts visible user-photo layers and records the blend modes of user-photo layers
            /// and of all subgroups. For a real orientation, the parent group of sets is made
            /// visible for the duration, and its former visibility is restored in finally even if a
            /// read throws. The Universal case measures the document root and changes no
            /// visibility.
            /// </summary>
            public void Calculate(Project.Xml.Document docInfo, TemplateOrientation orientation, Photoshop.LayerSets sets, Photoshop.ArtLayers layers)
            {
                var visibleUserImagesCount = 0;
                var docBlending = new List<LayerBlendingData>();
                bool? visibility = null;
                Photoshop.LayerSet mainLayerSet = null;
                if (orientation != TemplateOrientation.Universal)
                {
                    mainLayerSet = sets.ParentAsLayerSet();
                    visibility = mainLayerSet.Visible;
                    mainLayerSet.Visible = true;
                }

                try
                {
                    foreach (Photoshop.ArtLayer layer in layers)
                    {
                        var layerName = layer.Name;
                        bool isUserImageName = IsUserPhotoRegionName(layerName);
                        if (isUserImageName && layer.Visible)
                        {
                            visibleUserImagesCount++;
                        }
                        if (isUserImageName)
                        {
                            // Every user-photo layer's blend mode is recorded, visible or not;
                            // unsupported ones are filtered out later.
                            docBlending.Add(new LayerBlendingData(layerName, layer.id, layer.BlendMode));
                        }
                    }

                    foreach (Photoshop.LayerSet subSet in sets)
                    {
                        var layerName = subSet.Name;
                        // Subgroups of any name, sprites included, are recorded as well.
                        docBlending.Add(new LayerBlendingData(layerName, subSet.id, subSet.BlendMode));
                    }

                    visibleUserPhotosCount.Add(orientation, visibleUserImagesCount);
                    blendings.Add(orientation, docBlending);
                }
                finally
                {
                    if (mainLayerSet != null && visibility != null)
                    {
                        mainLayerSet.Visible = (bool)visibility;
                    }
                }
            }
        }

        /// <summary>
        /// Holds the name, id and blend mode of a layer or group, captured at construction, so
        /// reporting needs no further reads from Photoshop.
        /// </summary>
        public class LayerBlendingData
        {
            public LayerBlendingData(Photoshop.ArtLayer layer)
                : this(layer.Name, layer.id, layer.BlendMode)
            { }

            public LayerBlendingData(Photoshop.LayerSet layerSet)
                : this(layerSet.Name, layerSet.id, layerSet.BlendMode)
            { }

            public LayerBlendingData(string name, int id, Photoshop.PsBlendMode mode)
            {
                this.Name = name;
                this.Id = id;
                this.Mode = mode;
            }

            public string Name { get; }
            public int Id { get; }
            public Photoshop.PsBlendMode Mode { get; }
            /// <summary>
            /// Formats the entry as the quoted name, a dash and the localized blend-mode name.
            /// </summary>
            public override string ToString()
            {
                string blendModeString = Localization.LocalizedBlendMode.GetLocalizedName(Mode);
                return $"\"{Name}\" - {blendModeString}";
            }
        }

        /// <summary>
        /// Unsupported blend modes of one document, grouped by frame index. Key -1
        /// (InvalidFrameIndex) collects entries that belong to no particular frame.
        /// </summary>
        public class DocumentBlendingValidationInfo
        {
            public const int InvalidFrameIndex = -1;

            public Dictionary<int, List<LayerBlendingData>> FramesBlendingData { get; }
            = new Dictionary<int, List<LayerBlendingData>>();

            public DocumentBlendingValidationInfo(Project.Xml.Document docInfo, bool isPsdAnimated)
            {
                this.DocumentInfo = docInfo;
                this.IsPSDAnimated = isPsdAnimated;
            }

            public Project.Xml.Document DocumentInfo { get; }
            public bool IsPSDAnimated { get; }
            /// <summary>
            /// True when there are no keys or only empty lists. AddBlendingData never stores an
            /// empty list, so this means nothing was added.
            /// </summary>
            public bool IsEmpty
                => FramesBlendingData.Count == 0 || FramesBlendingData.All(e => e.Value.Count == 0);
            public bool HasMultipleFrames => FramesBlendingData.Count > 1;
            public bool HasDataForFirstFrame => FramesBlendingData.Keys.Contains(0);

            /// <summary>
            /// Appends to the list for frame and creates that list on the first entry; a null list
            /// stored under the key is replaced with a new one.
            /// </summary>
            public void AddBlendingData(LayerBlendingData blendingData, int frame = -1)
            {
                if (FramesBlendingData.TryGetValue(frame, out List<LayerBlendingData> layers) && layers != null)
                {
                    layers.Add(blendingData);
                    return;
                }
                FramesBlendingData[frame] = new List<LayerBlendingData> { blendingData };
            }

            /// <summary>
            /// Records the layer only when TemplateParser reports its blend mode as unsupported,
            /// and returns whether it was supported.
            /// </summary>
            public bool AddIfNotSupported(Photoshop.ArtLayer artLayer, int frame = -1)
            {
                bool isSupported = TemplateParser.IsBlendingSupported(artLayer.BlendMode);
                if (!isSupported)
                {
                    AddBlendingData(new LayerBlendingData(artLayer), frame);
                }

                return isSupported;
            }
            public bool AddIfNotSupported(Photoshop.LayerSet layerSet, int frame = -1)
            {
                bool isSupported = TemplateParser.IsBlendingSupported(layerSet.BlendMode);
                if (!isSupported)
                {
                    AddBlendingData(new LayerBlendingData(layerSet), frame);
                }

                return isSupported;
            }

            /// <summary>
            /// Writes the file name and a colon, then one line per entry indented by two spaces.
            /// Keys of 0 or more first get a header with the 1-based frame number, and their
            /// entries are indented by four spaces. So key 0 prints a header for frame 1 and
            /// four-space entries, while key -1 prints two-space entries with no header. The
            /// builder reserves 128 characters per key.
            /// </summary>
            public override string ToString()
            {
                var resultBuilder = new StringBuilder(128 * FramesBlendingData.Count);
                resultBuilder.Append(Path.GetFileName(DocumentInfo.Path));
                resultBuilder.Append(':');
                foreach (KeyValuePair<int, List<LayerBlendingData>> data in FramesBlendingData)
                {
                    var prefix = "\n  ";
                    if (data.Key >= 0)
                    {
                        var human_frame_number = data.Key + 1;
                        resultBuilder.Append(prefix);
                        resultBuilder.AppendFormat(CultureInfo.InvariantCulture, StringResources.ValidatorFrameNumberFmt1, human_frame_number);
                        prefix += "  ";
                    }
                    foreach (LayerBlendingData blendingData in data.Value)
                    {
                        resultBuilder.Append(prefix);
                        resultBuilder.Append(blendingData.ToString());
                    }
                }

                return resultBuilder.ToString();
            }
        }

        /// <summary>
        /// Per-orientation counts, display names and document infos, filled by Calculate through
        /// Add. Each orientation can therefore be recorded only once per validation run.
        /// </summary>
        private class OrientationStats
        {
            public readonly IDictionary<TemplateOrientation, int> userPhotoStats = new SortedDictionary<TemplateOrientation, int>();
            public readonly IDictionary<TemplateOrientation, int> faceWarpMeshStat = new SortedDictionary<TemplateOrientation, int>();
            public readonly IDictionary<TemplateOrientation, int> layersCount = new SortedDictionary<TemplateOrientation, int>();
            public readonly IDictionary<TemplateOrientation, string> orientationNames = new Dictionary<TemplateOrientation, string>();
            public readonly IDictionary<TemplateOrientation, Project.Xml.Document> docs = new SortedDictionary<TemplateOrientation, Project.Xml.Document>();

            public void Calculate(Project.Xml.Document docInfo, TemplateOrientation orientation, string orientationName, Photoshop.LayerSets sets, Photoshop.ArtLayers layers)
            {
                orientationNames.Add(orientation, orientationName);

                // User photos and face warp meshes are counted by name among the direct art
                // layers. layersCount counts direct subgroups except those with sprite names, so
                // two sprite groups and three other groups give 3.
                var layerNames = layers.Cast<Photoshop.ArtLayer>().Select(layer => layer.Name);
                int userPhotosCount = layerNames.Count(IsUserPhotoRegionName);

                var layerObjects = layers.Cast<Photoshop.ArtLayer>();
                int faceWarpMeshCount = layerObjects.Count(layer => Layers.IsFaceWarpMeshLayerName(layer.Name));

                int layersCount = sets.Cast<Photoshop.LayerSet>().Count(set => !IsSpriteName(set.Name));

                userPhotoStats.Add(orientation, userPhotosCount);
                faceWarpMeshStat.Add(orientation, faceWarpMeshCount);
                this.layersCount.Add(orientation, layersCount);
                docs.Add(orientation, docInfo);
            }
        }

        /// <summary>
        /// Per-document settings keyed by document type, filled once per document by Calculate and
        /// compared across documents afterwards.
        /// </summary>
        private class DocumentStats
        {
            public readonly IDictionary<Project.Xml.Document.TYPE, PhotoshopInterop.DataStructs.FrameAnimation> animation = new Dictionary<Project.Xml.Document.TYPE, PhotoshopInterop.DataStructs.FrameAnimation>();
            public readonly IDictionary<Project.Xml.Document.TYPE, Photoshop.PsDocumentMode> documentMode = new Dictionary<Project.Xml.Document.TYPE, Photoshop.PsDocumentMode>();
            public readonly IDictionary<Project.Xml.Document.TYPE, Photoshop.PsBitsPerChannelType> colorDepth = new Dictionary<Project.Xml.Document.TYPE, Photoshop.PsBitsPerChannelType>();
            public readonly IDictionary<Project.Xml.Document.TYPE, double> resolution = new Dictionary<Project.Xml.Document.TYPE, double>();
            public readonly IDictionary<Project.Xml.Document.TYPE, TimelineType> timelineType = new Dictionary<Project.Xml.Document.TYPE, TimelineType>();
            public readonly IDictionary<Project.Xml.Document.TYPE, Project.Xml.Document> documents = new Dictionary<Project.Xml.Document.TYPE, Project.Xml.Document>();
            public readonly IDictionary<Project.Xml.Document.TYPE, bool> isCloudDocument = new Dictionary<Project.Xml.Document.TYPE, bool>();

            public void Calculate(Photoshop.Document doc, Project.Xml.Document docInfo)
            {
                Photoshop.Application app = doc.Application;
                Project.Xml.Document.TYPE docType = docInfo.Type;
                documents.Add(docType, docInfo);
                documentMode.Add(docType, doc.Mode);
                isCloudDocument.Add(docType, doc.IsCloud());
                colorDepth.Add(docType, doc.BitsPerChannel);
                resolution.Add(docType, doc.Resolution);
                // The timeline type and frame data are read through the application object rather
                // than doc, and the frame-data call works on the current document state.
                TimelineType timeline = TimelineUtils.GetTimelineType(app);
                timelineType.Add(docType, timeline);
                // Real frame data is read only under frame animation with the plug-in installed.
                // Otherwise the document gets one default frame, so every document has an
                // animation entry and the frame comparisons can still run.
                if (timeline == TimelineType.FRAME_ANIMATION
                    && PhotoshopInterop.PlugInUtils.PlugInIsInstalled(app))
                {
                    PhotoshopInterop.DataStructs.FrameAnimation anim = TimelineUtils.GetFrameAnimationFromCurrentDocumentState(app);
                    animation.Add(docType, anim);
                }
                else
                {
                    var anim = new PhotoshopInterop.DataStructs.FrameAnimation();
                    anim.AddDefaultFrame();
                    animation.Add(docType, anim);
                }
            }
        }

        /// <summary>
        /// All documents must share one timeline type, and that type must be frame animation or
        /// none; at most one info is yielded. The first entry is read without a check, so docStats
        /// must hold at least one document.
        /// </summary>
        private static IEnumerable<DocumentValidationInfo> ValidateTimeLineTypes(DocumentStats docStats)
        {
            TimelineType animationType = docStats.timelineType.First().Value;
            if (!docStats.timelineType.All(x => x.Value == animationType))
            {
                yield return new DocumentValidationInfo
                {
                    docInfo = null,
                    orientationName = null,
                    result = DocumentStructureValidationResult.TimelineTypeDiffers,
                };
            }
            else
            {
                switch (animationType)
                {
                    case TimelineType.FRAME_ANIMATION:
                    case TimelineType.NONE:
                        break;
                    default:
                        yield return new DocumentValidationInfo
                        {
                            docInfo = null,
                            orientationName = null,
                            result = DocumentStructureValidationResult.UnsupportedTimelineType,
                        };
                        break;
                }
            }
        }

        /// <summary>
        /// Differing frame counts yield only FramesCountDiffers. With equal counts, delays must
        /// match index by index across documents, else FramesDelayDiffers. If they match but a
        /// delay is zero, FramesZeroDelay names the first document with one. Independently of the
        /// delay result, any frame whose dispose type is not DISP yields WrongFrameDisposeType for
        /// the first such document.
        /// </summary>
        private static IEnumerable<DocumentValidationInfo> ValidateAnimationFrames(DocumentStats docStats)
        {
            var framesCount = docStats.animation.First().Value.ByIndex.Count;
            if (docStats.animation.Any(x => x.Value.ByIndex.Count != framesCount))
            {
                yield return new DocumentValidationInfo
                {
                    result = DocumentStructureValidationResult.FramesCountDiffers,
                };
            }
            else
            {
                // Delays [d1, d2] in one document and [d1, d3] in another fail SequenceEqual, so
                // FramesDelayDiffers is yielded.
                var delays = docStats.animation.First().Value.ByIndex.Select(x => x.delay).ToArray();
                if (!docStats.animation.All(x => x.Value.ByIndex.Select(y => y.delay).SequenceEqual(delays)))
                {
                    yield return new DocumentValidationInfo
                    {
                        result = DocumentStructureValidationResult.FramesDelayDiffers,
                    };
                }
                else if (delays.Any(x => x == 0))
                {
                    KeyValuePair<Project.Xml.Document.TYPE, PhotoshopInterop.DataStructs.FrameAnimation> errorDocument =
                        docStats.animation.First(x => x.Value.ByIndex.Any(y => y.delay == 0));
                    Project.Xml.Document doc = docStats.documents[errorDocument.Key];
                    yield return new DocumentValidationInfo
                    {
                        docInfo = doc,
                        result = DocumentStructureValidationResult.FramesZeroDelay,
                    };
                }
                if (docStats.animation.SelectMany(x => x.Value.ByIndex).Any(x => x.dispose != PhotoshopInterop.DataStructs.FrameReplaceType.DISP))
                {
                    KeyValuePair<Project.Xml.Document.TYPE, PhotoshopInterop.DataStructs.FrameAnimation> errorDocument =
                        docStats.animation.First(x => x.Value.ByIndex.Any(y => y.dispose != PhotoshopInterop.DataStructs.FrameReplaceType.DISP));
                    Project.Xml.Document doc = docStats.documents[errorDocument.Key];
                    yield return new DocumentValidationInfo
                    {
                        docInfo = doc,
                        result = DocumentStructureValidationResult.WrongFrameDisposeType,
                    };
                }
            }
        }

        /// <summary>
        /// Lists the orientation, subgroups and art layers to measure in a document. An AllInOne
        /// document gives every root group that names any orientation, or the document root as
        /// Universal when none does. Other documents give the first root group matching their
        /// orientation, or an empty list.
        /// </summary>
        private static List<System.Tuple<TemplateOrientation, Photoshop.LayerSets, Photoshop.ArtLayers>> GetOrientationSetsAndLayers(Project.Xml.Document docInfo, Photoshop.Document doc)
        {
            var result = new List<System.Tuple<TemplateOrientation, Photoshop.LayerSets, Photoshop.ArtLayers>>(3);
            if (docInfo.Type == Project.Xml.Document.TYPE.AllInOne)
            {
                foreach (Photoshop.LayerSet rootSet in doc.LayerSets)
                {
                    TemplateOrientation? groupOrientation = TemplateOrientationExtensions.FromLayerSetName(rootSet.Name);
                    if (groupOrientation != null)
                    {
                        result.Add(new System.Tuple<TemplateOrientation, Photoshop.LayerSets, Photoshop.ArtLayers>(groupOrientation.Value, rootSet.LayerSets, rootSet.ArtLayers));
                    }
                }
                if (result.Count == 0)
                {
                    result.Add(new System.Tuple<TemplateOrientation, Photoshop.LayerSets, Photoshop.ArtLayers>(TemplateOrientation.Universal, doc.LayerSets, doc.ArtLayers));
                }
            }
            else
            {
                TemplateOrientation orientation = Ptt2Project.GetOrientationByDocType(docInfo.Type);
                Photoshop.LayerSet rootSet = null;
                foreach (Photoshop.LayerSet currSet in doc.LayerSets)
                {
                    TemplateOrientation? groupOrientation = TemplateOrientationExtensions.FromLayerSetName(currSet.Name);
                    if (groupOrientation == orientation)
                    {
                        rootSet = currSet;
                        break;
                    }
                }
                if (rootSet != null)
                {
                    result.Add(new System.Tuple<TemplateOrientation, Photoshop.LayerSets, Photoshop.ArtLayers>(orientation, rootSet.LayerSets, rootSet.ArtLayers));
                }
            }

            return result;
        }

        /// <summary>
        /// Reports BlendRGBColorsWithGamma when that application preference is on, and OK
        /// otherwise.
        /// </summary>
        public static ApplicationSettingsValidationInfo ValidateApplicationSettings(Photoshop.Application app)
        {
            bool isRGBColorsWithGammaEnabled = PhotoUtils.IsBlendingRGBColorsWithGammaEnabled(app);
            return new ApplicationSettingsValidationInfo(
                isRGBColorsWithGammaEnabled
                ? ApplicationSettingsValidationResult.BlendRGBColorsWithGamma
                : ApplicationSettingsValidationResult.OK);
        }

        /// <summary>
        /// Runs the template checks in a fixed order and returns the first non-OK result. The order
        /// is: method compatibility, local clock (which may make a network request), dynamic mask
        /// sources, dynamic position cycles, sticker mask sources, local mask sources, single-frame
        /// animation, project-type features and user-image indices.
        /// </summary>
        public static TemplateValidationResult ValidateTemplateFrames(List<TemplateFrameInfo> templateFrames, Ptt2Project project)
        {
            TemplateValidationResult result = ValidateMethodsCompatibility(templateFrames);
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateMachineLocalTime(templateFrames, project);
            }
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateDynamicMasksSourcesVisibility(templateFrames, project);
            }
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateDynamicPositionDependencies(templateFrames);
            }
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateStickerMasksSourcesMethods(templateFrames);
            }
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateLocalMaskSources(templateFrames);
            }
            // An animated project needs more than one frame; exactly one frame gives
            // OneFrameAnimationIsNotSupported.
            if (result == TemplateValidationResult.OK && project.IsAnimated && templateFrames.Count() == 1)
            {
                result = TemplateValidationResult.OneFrameAnimationIsNotSupported;
            }
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateFeaturesForProjectType(templateFrames, project);
            }
            if (result == TemplateValidationResult.OK)
            {
                result = ValidateUserImageIndices(templateFrames, project);
            }
            return result;
        }

        /// <summary>
        /// Filter and sticker projects may not contain any frame with a fixed-ratio or
        /// displacement-map user image; other project types pass.
        /// </summary>
        private static TemplateValidationResult ValidateFeaturesForProjectType(List<TemplateFrameInfo> templateFrames, Ptt2Project project)
        {
            var result = TemplateValidationResult.OK;
            var ptType = project.Type;
            if (ptType == ProjectType.FILTER || ptType == ProjectType.STICKER)
            {
                if (templateFrames.Any(x => IsFixedRatioType(x)))
                {
                    result = TemplateValidationResult.FixedRatioInFilter;
                }
            }

            return result;
        }

        /// <summary>
        /// Scans the groups and art layers of each orientation in the document. A rename is
        /// proposed for any name that becomes a recognized sprite or user-photo name after
        /// look-alike letters are swapped.
        /// </summary>
        private static List<LayerRenameProposal> ValidateSuspiciousLayerNames(Photoshop.Document doc, Project.Xml.Document docInfo)
        {
            var result = new List<LayerRenameProposal>();
            foreach (TemplateParser.OrientationActionData orientationData in TemplateParser.EnumerateOrientations(docInfo, doc))
            {
                foreach (Photoshop.LayerSet set in orientationData.LayerSets)
                {
                    string similarName = ProposeSimilarLookingLayerName(set.Name, isLayerSet: true);
                    if (similarName != null)
                    {
                        result.Add(new LayerRenameProposal(doc, set, similarName));
                    }
                }
                foreach (Photoshop.ArtLayer layer in orientationData.ArtLayers)
                {
                    string similarName = ProposeSimilarLookingLayerName(layer.Name, isLayerSet: false);
                    if (similarName != null)
                    {
                        result.Add(new LayerRenameProposal(doc, layer, similarName));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Names that already have a role are left alone. A group can only be offered a sprite name
        /// and an art layer only a user-photo name, and the first fitting candidate wins. A group
        /// whose name mixes letters from both tables fails the sprite test, but if its swapped form
        /// passes, that form is returned.
        /// </summary>
        private static string ProposeSimilarLookingLayerName(string layerName, bool isLayerSet)
        {
            if (GetLayerRole(layerName) != ArtLayerRole.NONE)
            {
                return null;
            }

            IEnumerable<string> similarNames = FindSimilarLookingLayerNames(layerName);
            foreach (string similarName in similarNames)
            {
                switch (GetLayerRole(similarName))
                {
                    case ArtLayerRole.SPRITE:
                        if (isLayerSet)
                            return similarName;
                        break;
                    case ArtLayerRole.USER_PHOTO:
                        if (!isLayerSet)
                            return similarName;
                        break;
                    default:
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Applies only to animated projects. It covers every layer that is a dynamic mask or
        /// dynamic position target, skipping disabled user images but checking every other layer
        /// type. Every mask in the layer's own geometry and in its effective position geometry must
        /// come from an enabled user image.
        /// </summary>
        private static TemplateValidationResult ValidateDynamicMasksSourcesVisibility(IEnumerable<TemplateFrameInfo> templateFrames, Ptt2Project project)
        {
            if (!project.IsAnimated) return TemplateValidationResult.OK;

            foreach (var templateFrame in templateFrames)
            {
                var layersToTest = templateFrame
                    .EnumerateLayers()
                    .Where(x => x is IDynamicMaskTarget || x is IDynamicPositionTarget);

                foreach (TemplateLayerInfoBase templateLayer in layersToTest)
                {
                    if (!(templateLayer is TemplateUserImageInfo userImage) || userImage.Enabled)
                    {
                        if (templateLayer is IDynamicMaskTarget maskTarget)
                        {
                            var maskGeometryCheckResult = ValidateDynamicMasksSourcesVisibility(maskTarget.DynamicMask);
                            if (maskGeometryCheckResult != TemplateValidationResult.OK)
                            {
                                return maskGeometryCheckResult;
                            }
                        }

                        if (templateLayer is IDynamicPositionTarget dynPosTarget)
                        {
                            var positionCheckResult = ValidateDynamicMasksSourcesVisibility(dynPosTarget.GetEffectiveDynamicPosition());
                            if (positionCheckResult != TemplateValidationResult.OK)
                            {
                                return positionCheckResult;
                            }
                        }
                    }
                }
            }

            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// Fails at the first mask whose source user image is disabled; a geometry with no masks
        /// passes.
        /// </summary>
        public static TemplateValidationResult ValidateDynamicMasksSourcesVisibility(DynamicMaskGeometry maskApplyInfo)
        {
            foreach (DynamicMaskInfo maskInfo in maskApplyInfo.DynamicMasks)
            {
                if (!maskInfo.UserImageInfo.Enabled)
                {
                    return TemplateValidationResult.DynamicMaskWithDisabledSource;
                }
            }
            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// Fails if any dynamic position target in any frame has a cyclic mask dependency.
        /// </summary>
        private static TemplateValidationResult ValidateDynamicPositionDependencies(IEnumerable<TemplateFrameInfo> templateFrames)
        {
            foreach (TemplateFrameInfo templateFrame in templateFrames)
            {
                if (templateFrame.EnumerateLayers().OfType<IDynamicPositionTarget>()
                    .Any(x => DynamicPositionDependenciesValidator.Validate(x) != TemplateValidationResult.OK))
                {
                    return TemplateValidationResult.DynamicPositionCyclicMasksDependencies;
                }
            }
            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// Public entry that checks the given geometry for the target instead of the target's own
        /// effective position.
        /// </summary>
        public static TemplateValidationResult ValidateDynamicPositionDependencies(IDynamicPositionTarget dynPosTarget,
                                                                                   DynamicMaskGeometry effectiveMaskInfo,
                                                                                   List<TemplateLayerInfoBase> cycleFound = null)
        {
            return DynamicPositionDependenciesValidator.Validate(dynPosTarget, effectiveMaskInfo, cycleFound);
        }

        /// <summary>
        /// Depth-first search over mask sources. The sources of a geometry are the user images of
        /// its masks, and each source's effective dynamic position leads on to further sources.
        /// </summary>
        private static class DynamicPositionDependenciesValidator
        {
            public static TemplateValidationResult Validate(IDynamicPositionTarget target,
                                                            List<TemplateLayerInfoBase> cycleFound = null)
            {
                return Validate(target, target.GetEffectiveDynamicPosition(), cycleFound);
            }

            public static TemplateValidationResult Validate(IDynamicPositionTarget target,
                                                            DynamicMaskGeometry effectiveMaskInfo,
                                                            List<TemplateLayerInfoBase> cycleFound = null)
            {
                var usedSources = new HashSet<TemplateUserImageInfo>();
                // The target is seeded into usedSources, so a user image whose position depends on
                // a mask sourced from itself is a cycle.
                if (target is TemplateUserImageInfo targetUserImage)
                {
                    usedSources.Add(targetUserImage);
                }

                if (!CheckMasksDependenciesRecursively(GetSourceMasks(effectiveMaskInfo), usedSources, cycleFound))
                {
                    return TemplateValidationResult.DynamicPositionCyclicMasksDependencies;
                }

                return TemplateValidationResult.OK;
            }

            /// <summary>
            /// usedSources holds only the sources on the current path: each is added before
            /// descending and removed afterwards. An image reached along two separate branches is
            /// therefore not a cycle, while one reached again below itself is. cycleFound, when
            /// given, receives the repeated image first and then each image on the way back up. If
            /// A is positioned by a mask from B and B by a mask from A, A is recorded, then B, and
            /// false is returned.
            /// </summary>
            private static bool CheckMasksDependenciesRecursively(IEnumerable<TemplateUserImageInfo> maskSources,
                                                                  HashSet<TemplateUserImageInfo> usedSources,
                                                                  List<TemplateLayerInfoBase> cycleFound = null)
            {
                var maskSourceList = maskSources.ToList();
                TemplateUserImageInfo cyclicDependency = maskSourceList.FirstOrDefault(x => usedSources.Contains(x));
                if (cyclicDependency != null)
                {
                    cycleFound?.Add(cyclicDependency);
                    return false;
                }

                foreach (var userImageInfo in maskSourceList)
                {
                    usedSources.Add(userImageInfo);
                    if (!CheckMasksDependenciesRecursively(GetSourceMasks(userImageInfo.GetEffectiveDynamicPosition()), usedSources, cycleFound))
                    {
                        cycleFound?.Add(userImageInfo);
                        return false;
                    }
                    usedSources.Remove(userImageInfo);
                }

                return true;
            }

            private static IEnumerable<TemplateUserImageInfo> GetSourceMasks(DynamicMaskGeometry effectiveMaskInfo)
                => effectiveMaskInfo.DynamicMasks.Select(x => x.UserImageInfo);
        }

        /// <summary>
        /// Each distinct user image that is the source of a STICKER mask anywhere in the template
        /// must pass the method rules of the overload below.
        /// </summary>
        private static TemplateValidationResult ValidateStickerMasksSourcesMethods(IEnumerable<TemplateFrameInfo> templateFrames)
        {
            var masks = ExtractMaskGeometry(templateFrames, DynamicMaskKind.STICKER).Select(x => x.UserImageInfo).Distinct();

            foreach (TemplateUserImageInfo userImageInfo in masks)
            {
                TemplateValidationResult result = ValidateStickerMasksSourcesMethods(userImageInfo, new DynamicMaskType(DynamicMaskKind.STICKER));
                if (result != TemplateValidationResult.OK)
                {
                    return result;
                }
            }

            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// For STICKER masks, the source needs at least one enabled rasterization method, and no
        /// enabled rasterization may come before another enabled method. Disabled methods are
        /// ignored, and any other mask type passes.
        /// </summary>
        public static TemplateValidationResult ValidateStickerMasksSourcesMethods(TemplateUserImageInfo userImageInfo, DynamicMaskType maskType)
        {
            if (maskType != DynamicMaskKind.STICKER)
                return TemplateValidationResult.OK;

            if (!userImageInfo.MethodsList.Any(x => x is SQMethodRasterization && x.Enabled))
            {
                return TemplateValidationResult.StickerMaskNoRasterization;
            }
            bool afterRasterMethod = false;
            // Walks the enabled methods from last to first. Seeing any other method sets the flag,
            // and a rasterization found after that, which means earlier in the list, is the wrong
            // order. [rasterization, X] fails with StickerMaskInvalidMethodOrder, while [X,
            // rasterization] and [X, rasterization, rasterization] pass.
            foreach (SQMethodBase method in userImageInfo.MethodsList.Where(x => x.Enabled).AsEnumerable().Reverse())
            {
                if (!(method is SQMethodRasterization))
                {
                    afterRasterMethod = true;
                }
                else if ((method is SQMethodRasterization) && afterRasterMethod)
                {
                    return TemplateValidationResult.StickerMaskInvalidMethodOrder;
                }
            }
            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// Keeps only the masks whose FilterType is the given kind.
        /// </summary>
        private static IEnumerable<DynamicMaskInfo> ExtractMaskGeometry(IEnumerable<TemplateFrameInfo> templateFrames, DynamicMaskKind maskKind)
        {
            return ExtractMaskGeometry(templateFrames).Where(x => x.FilterType == maskKind);
        }

        /// <summary>
        /// Gathers masks from every layer of every orientation of every frame, from both dynamic
        /// mask targets and effective dynamic positions. The same mask can appear more than once,
        /// so callers de-duplicate by source.
        /// </summary>
        private static IEnumerable<DynamicMaskInfo> ExtractMaskGeometry(IEnumerable<TemplateFrameInfo> templateFrames)
        {
            var orientationLayers = templateFrames.SelectMany(x => x.orientations.Values).SelectMany(x => x.EnumerateLayers());

            IEnumerable<DynamicMaskInfo> ExtractGeometry(TemplateLayerInfoBase layer)
            {
                IEnumerable<DynamicMaskInfo> result = Enumerable.Empty<DynamicMaskInfo>();
                if (layer is IDynamicMaskTarget maskTarget)
                {
                    result = result.Concat(maskTarget.DynamicMask.DynamicMasks);
                }

                if (layer is IDynamicPositionTarget dynTarget)
                {
                    result = result.Concat(dynTarget.GetEffectiveDynamicPosition().DynamicMasks);
                }

                return result;
            }

            return orientationLayers.SelectMany(ExtractGeometry);
        }

        /// <summary>
        /// Runs only when IsLocalTimeValidationRequired is true. It sends a HEAD request through
        /// workerClient and compares the Date header with the local clock. The result stays
        /// NoTimeServerResponce unless the request completes with a parsable Date header. In that
        /// case a gap above AmazonS3MaxTimeDiff gives WrongLocalTime, and anything within it gives
        /// OK.
        /// </summary>
        private static TemplateValidationResult ValidateMachineLocalTime(IEnumerable<TemplateFrameInfo> templateFrames, IDetectorVersionProvider project)
        {
            bool localTimeValidationRequired = IsLocalTimeValidationRequired(templateFrames, project);
            if (!localTimeValidationRequired)
            {
                return TemplateValidationResult.OK;
            }

            TemplateValidationResult result = TemplateValidationResult.NoTimeServerResponce;
            RestSharp.RestRequest request = new RestSharp.RestRequest("robots.txt", RestSharp.Method.Head);
            RestSharp.RestResponse response = workerClient.Execute(request);
            if (response.ResponseStatus == RestSharp.ResponseStatus.Completed)
            {
                string serverTimeStr = response.GetHeaderValue("Date");
                if (serverTimeStr is not null)
                {
                    // Cached time zone data is cleared before parsing, so the conversion to UTC
                    // below uses the machine's current time zone settings.
                    TimeZoneInfo.ClearCachedData();
                    if (DateTime.TryParse(serverTimeStr, out DateTime serverTime))
                    {
                        serverTime = serverTime.ToUniversalTime();
                        // Duration takes the absolute gap, so the clock may be off in either
                        // direction. A local clock five minutes ahead or behind exceeds the
                        // four-minute limit and fails, while three minutes passes.
                        if ((DateTime.UtcNow - serverTime).Duration() > AmazonS3MaxTimeDiff)
                        {
                            result = TemplateValidationResult.WrongLocalTime;
                        }
                        else
                        {
                            result = TemplateValidationResult.OK;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///  Нужно ли проверять синхронизацию локального и серверного времени, для обнаружения каких-либо серьёзных проблем из-за их отличия
        /// </summary>
        private static bool IsLocalTimeValidationRequired(IEnumerable<TemplateFrameInfo> templateFrames, IDetectorVersionProvider project)
        {
            // The check is needed if any detector-backed mask kind has additional settings that
            // report a network requirement; null settings count as not requiring one.
            if (DynamicMaskKindEnumerator.BackedWithDetector
                .Select(project.GetDetectorSettings)
                .Select(x => x.AdditionalSettings)
                .Any(x => x?.NetworkRequired() ?? false))
            {
                return true;
            }

            // Collects the mask kinds whose enum member carries MethodNeedS3IntropAttribute, found
            // by reading the attributes of the enum field with that name.
            DynamicMaskKind[] s3RelatedMasks = DynamicMaskKindEnumerator.All
                .Where(x => typeof(DynamicMaskKind).GetMember(x.ToString())[0]
                    .GetCustomAttributes(typeof(MethodNeedS3IntropAttribute), inherit: false)
                    .Length > 0)
                .ToArray();
            var userImages = templateFrames.SelectMany(f => f.orientations.Values).SelectMany(x => x.UserImages);
            foreach (TemplateUserImageInfo userImage in userImages)
            {
                // Only enabled methods count for each user image. The check is required if an
                // enabled method's type has the attribute, if a mask related to an enabled
                // IMaskRelated method is of a marked kind, or if one of the image's used output
                // dynamic masks is of a marked kind. Disabled user images are not excluded here.
                SQMethodBase[] usedMethods = userImage.MethodsList.Where(x => x.Enabled).ToArray();
                bool usedMethodUsesS3 = usedMethods.Select(x => x.GetType())
                    .Any(x => Attribute.IsDefined(x, typeof(MethodNeedS3IntropAttribute)));
                bool usedMethodRelatedMaskUsesS3 = usedMethods
                    .OfType<IMaskRelated>()
                    .SelectMany(x => x.GetRelatedMasks())
                    .Select(x => x.MaskType.MaskKind)
                    .Any(s3RelatedMasks.Contains);
                if (usedMethodUsesS3 || usedMethodRelatedMaskUsesS3)
                {
                    return true;
                }

                IEnumerable<DynamicMaskKind> usedDynamicMasks = userImage.GetUsedOutputDynamicMasks().Select(x => x.MaskKind);
                if (usedDynamicMasks.Intersect(s3RelatedMasks).Any())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each distinct source of a LOCAL mask must carry at least one SQMethodLocalMask; the
        /// method's Enabled flag is not looked at.
        /// </summary>
        private static TemplateValidationResult ValidateLocalMaskSources(IEnumerable<TemplateFrameInfo> templateFrames)
        {
            IEnumerable<TemplateUserImageInfo> masks = ExtractMaskGeometry(templateFrames, DynamicMaskKind.LOCAL)
                .Select(x => x.UserImageInfo).Distinct();

            foreach (TemplateUserImageInfo userImageInfo in masks)
            {
                TemplateValidationResult result = ValidateLocalMaskSourceMethods(userImageInfo);
                if (result != TemplateValidationResult.OK)
                {
                    return result;
                }
            }

            return TemplateValidationResult.OK;
        }

        private static TemplateValidationResult ValidateLocalMaskSourceMethods(TemplateUserImageInfo userImageInfo)
        {
            if (!userImageInfo.MethodsList.OfType<SQMethodLocalMask>().Any())
            {
                return TemplateValidationResult.LocalMaskNoMaskOnSource;
            }

            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// Public form taking a mask type; any type other than LOCAL passes with OK.
        /// </summary>
        public static TemplateValidationResult ValidateLocalMaskSourceMethods(TemplateUserImageInfo userImageInfo, DynamicMaskType maskType)
        {
            if (maskType != DynamicMaskKind.LOCAL)
                return TemplateValidationResult.OK;

            return ValidateLocalMaskSourceMethods(userImageInfo);
        }

        /// <summary>
        /// One shared client used by the clock check, built once with the class and configured with
        /// the HappyEyeballs message handler.
        /// </summary>
        private static readonly RestSharp.RestClient workerClient
            = new RestSharp.RestClient(
                new RestSharp.RestClientOptions("http://worker.example/")
                {
                    ConfigureMessageHandler = SysLib.HappyEyeballs.WithHappyEyeballs,
                });

        /// <summary>
        /// Builds a base address from server with the path set to / and the query cleared, then
        /// sends a HEAD request for the upload script. Returns true only for a completed request
        /// with status 200. The client is disposed when the call ends.
        /// </summary>
        public static bool ValidateTestServerAvailability(string server)
        {
            var clientOptions = new RestSharp.RestClientOptions(new UriBuilder(server)
            {
                Path = "/",
                Query = string.Empty,
            }.Uri)
            {
                ConfigureMessageHandler = SysLib.HappyEyeballs.WithHappyEyeballs,
            };
            using (var client = new RestSharp.RestClient(clientOptions))
            {
                var request = new RestSharp.RestRequest("template_upload_3.php", RestSharp.Method.Head);
                RestSharp.RestResponse response = client.Execute(request);
                return
                    response.ResponseStatus == RestSharp.ResponseStatus.Completed
                    && response.StatusCode == HttpStatusCode.OK;
            }
        }

        /// <summary>
        /// Four minutes: the largest gap between local and server time that
        /// ValidateMachineLocalTime accepts.
        /// </summary>
        private static readonly TimeSpan AmazonS3MaxTimeDiff = new TimeSpan(0, 4, 0);

        /// <summary>
        /// True when the frame has any user image of a fixed-ratio type or a displacement-map type.
        /// </summary>
        internal static bool IsFixedRatioType(TemplateFrameInfo frameInfo)
        {
            return frameInfo.EnumerateLayers(TemplateLayerType.USER_IMAGE)
                .OfType<TemplateUserImageInfo>()
                .Any(ui => ui.UserImageType.IsFixedRatioType() || ui.UserImageType.IsDisplacementMapType());
        }

        /// <summary>
        /// Every orientation must use the same set of image indices. The largest index must be
        /// below the number of images counted, and the set must start at 0 with no gaps. Every mask
        /// source index referenced by a figure, face or dynamic-mask image must also be in the set.
        /// Single-frame templates count disabled images too; multi-frame templates count only
        /// enabled ones.
        /// </summary>
        private static TemplateValidationResult ValidateUserImageIndices(
            IEnumerable<TemplateFrameInfo> templateFrames,
            Ptt2Project project)
        {
            var simpleImageIndices = new Dictionary<TemplateOrientation, SortedSet<byte>>();
            var maskSources = new Dictionary<TemplateOrientation, SortedSet<byte>>();
            var allUsedLayersIds = new HashSet<int>();
            var maxIndex = 0;

            bool hasAnimatedInfo = templateFrames.Count() > 1;
            var imagesCount = 0;
            foreach (TemplateFrameInfo frameInfo in templateFrames)
            {
                foreach (var orientation in frameInfo.orientations)
                {
                    if (!simpleImageIndices.ContainsKey(orientation.Key))
                    {
                        simpleImageIndices.Add(orientation.Key, new SortedSet<byte>());
                    }
                    if (!maskSources.ContainsKey(orientation.Key))
                    {
                        maskSources.Add(orientation.Key, new SortedSet<byte>());
                    }

                    var orientationIndices = simpleImageIndices[orientation.Key];
                    var orientationMaskSources = maskSources[orientation.Key];

                    foreach (TemplateUserImageInfo userImage in orientation.Value.UserImages)
                    {
                        if (!hasAnimatedInfo || userImage.Enabled)
                        {

                            maxIndex = Math.Max(maxIndex, userImage.ImageIndex);
                            orientationIndices.Add(userImage.ImageIndex);
                            allUsedLayersIds.Add(userImage.PsLayerId);
                            imagesCount++;
                            // Mask source indices are gathered only from figure or face images and
                            // from images that produce output dynamic masks.
                            if (
                                UserImage.IsFigureType(userImage.UserImageType) ||
                                UserImage.IsFaceType(userImage.UserImageType) ||
                                userImage.GetUsedOutputDynamicMasks().Any())
                            {
                                foreach (SQMethodMasksControl maskControl in userImage.DetectionInfo.EnumerateMaskControls())
                                {
                                    orientationMaskSources.Add(maskControl.SourceMaskUserImageIndex);
                                }
                            }
                        }
                    }
                }
            }
            // проверяем, что индексы фигур одинаковы во всех расположениях
            var firstSet = simpleImageIndices.First().Value;
            // Indices {0, 1} in one orientation and {0} in another give MissingIndices.
            if (!simpleImageIndices.All(x => x.Value.SetEquals(firstSet)))
            {
                return TemplateValidationResult.MissingIndices;
            }
            // imagesCount adds up images over all frames and orientations. One orientation with
            // indices {0, 2} counts 2 images, so maxIndex 2 fails here with InvalidMaximumIndex.
            // With two orientations of {0, 1}, the count is 4 against a maximum of 1.
            if (maxIndex >= imagesCount)
            {
                return TemplateValidationResult.InvalidMaximumIndex;
            }
            // The set is sorted, so First is the smallest index, and any set without 0 fails here.
            if (firstSet.First() != 0)
            {
                return TemplateValidationResult.MissingZeroIndex;
            }
            // Walks the sorted indices and fails at the first step larger than one. Two
            // orientations each with {0, 2} pass the count bound (4 images, maximum 2) and stop
            // here at 2 - 0 = 2 with InvalidSeriesOfIndices.
            if (firstSet.Count > 1)
            {
                byte prevIndex = 0;
                foreach (var index in firstSet)
                {
                    if (index - prevIndex > 1)
                    {
                        return TemplateValidationResult.InvalidSeriesOfIndices;
                    }
                    prevIndex = index;
                }
            }
            // Mask sources from every orientation are checked against the first orientation's set,
            // which equals every other set once the first check has passed.
            foreach (var pair in maskSources.SelectMany(e => e.Value))
            {
                if (!firstSet.Contains(pair))
                {
                    return TemplateValidationResult.MissingDynamicMaskSourceIndex;
                }
            }
            return TemplateValidationResult.OK;
        }

        /// <summary>
        /// Passes each user image of every orientation of every frame to
        /// MethodCompatibilityValidator with true, and returns IncompatibleMethods at the first
        /// failure.
        /// </summary>
        private static TemplateValidationResult ValidateMethodsCompatibility(IEnumerable<TemplateFrameInfo> templateFrames)
        {
            foreach (var frame in templateFrames)
            {
                foreach (var (orientation, orientationInfo) in frame.orientations)
                {
                    foreach (var userImageInfo in orientationInfo.UserImages)
                    {
                        if (!MethodCompatibilityValidator.ValidateMethodCompatibility(userImageInfo, true))
                        {
                            return TemplateValidationResult.IncompatibleMethods;
                        }
                    }
                }
            }

            return TemplateValidationResult.OK;
        }
    }
}
