/*
 * Describes the mask_contour method. It works on a detection mask chosen by MaskType (FIGURE by
 * default) and has a thickness, a fill-whole-mask flag and a percent-units flag. It reports that
 * mask as related through IMaskRelated.
 */
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.Collections.Generic;

namespace PhotoTestTool2.Methods
{
    [Method("mask_contour")]
    [LocalizedDisplayName("MethodMaskContour")]
    [LocalizedDescription("MethodMaskContourDesc")]
    public class SQMethodMaskContour : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "mask_contour";

        [WorkerMethodParameter("src_mask")]
        public string SrcMaskName => MaskDetection.GetDetectionMaskName(userImage.ImageIndex, MaskType);

        [ProjectMethodParameter("PRJ_mask_type")]
        public DynamicMaskType MaskType { get; set; }

        private float thickness;
        [MethodParameter("thickness")]
        public float Thickness
        {
            get => thickness;
            // Bounds are -100 and 100, and the constructor sets 0.
            set => ValidateAndSetValue(ref thickness, value, -100, 100);
        }

        [MethodParameter("fill_whole_mask")]
        public bool FillWholeMask { get; set; }

        [MethodParameter("use_percent_values")]
        public bool UsePercentValues { get; set; }

        public bool IsEqualParams(SQMethodMaskContour other)
        {
            // Compares only the four settings; the user image does not take part in the
            // comparison.
            return Thickness == other.Thickness &&
                   UsePercentValues == other.UsePercentValues &&
                   MaskType == other.MaskType &&
                   FillWholeMask == other.FillWholeMask;
        }

        public SQMethodMaskContour()
        {
            MaskType = new DynamicMaskType(DynamicMaskKind.FIGURE);
            FillWholeMask = false;
            UsePercentValues = true;
            Thickness = 0f;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            // Yields one item for the current MaskType with usage All, rather than the fixed LOCAL
            // mask the other mask methods report.
            return LangUtils.EnumerableFromItem(new RelatedMaskInfo(MaskType, false, true, RelatedMaskUsage.All));
        }
    }
}
