/*
 * Decides whether a dynamic mask of a given kind is in use for a user image, either by one of the
 * image's methods or by a dynamic mask on any layer of its parent. Callers editing a layer can
 * pass unsaved geometry so the check sees the edit instead of the layer's stored mask.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2
{
    public static class MaskUsageChecker
    {
        public static bool MaskIsUsed(
            DynamicMaskKind maskKind,
            TemplateUserImageInfo userImage,
            DynamicMaskGeometry? unsavedChanges = null,
            TemplateLayerInfoBase? layerBeingEdited = null
            )
        {
            // Methods implementing IMaskRelated count only for related masks whose usage includes
            // the Mask flag; HasFlag lets a usage combine several flags.
            if (userImage.MethodsList.OfType<IMaskRelated>().SelectMany(x => x.GetRelatedMasks()).
                Where(x => x.Usage.HasFlag(RelatedMaskUsage.Mask)).Select(x => x.MaskType.MaskKind).Contains(maskKind))
            {
                return true;
            }

            // Otherwise every layer of the parent is scanned, and a mask counts only when its kind
            // matches and it is bound to this same user image.
            return userImage.Parent.EnumerateLayers().
                SelectMany(x => GetMaskGeometry(x, unsavedChanges, layerBeingEdited)).
                SelectMany(x => x.DynamicMasks).
                Any(x => x.FilterType.MaskKind == maskKind && x.UserImageInfo == userImage);
        }

        private static IEnumerable<DynamicMaskGeometry> GetMaskGeometry(TemplateLayerInfoBase layer, DynamicMaskGeometry? unsavedChanges, TemplateLayerInfoBase? layerBeingEdited)
        {
            // A layer can implement both target interfaces, and then it yields two geometries.
            if (layer is IDynamicMaskTarget dynamicApplyTarget)
            {
                // Unsaved changes replace the stored geometry only on the edited layer and only
                // when their type fits this target, so an apply-mask edit never stands in for the
                // position mask.
                if (layer == layerBeingEdited && unsavedChanges is DynamicMaskApplyInfo)
                    yield return unsavedChanges;
                else
                    yield return dynamicApplyTarget.DynamicMask;
            }

            if (layer is IDynamicPositionTarget dynamicPositionTarget)
            {
                if (layer == layerBeingEdited && unsavedChanges is DynamicPositionMaskInfo)
                    yield return unsavedChanges;
                else
                    yield return dynamicPositionTarget.DynamicPosition;
            }
        }
    }
}
