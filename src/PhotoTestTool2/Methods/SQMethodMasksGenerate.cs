/*
 * Declares the masks_generate step, which always writes to one fixed mask name.
 * SQMethodMasksControl reads that same name as its source when its mask kind is USERPHOTO.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.Collections.Generic;
using System.ComponentModel;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    class SQMethodMasksGenerate : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "masks_generate";
        public const string DefaultMaskName = "generated_local_mask_0";

        [WorkerMethodParameter("dst_mask", false)]
        [Browsable(false)]
        public string DstMask => DefaultMaskName;

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            return LangUtils.EnumerableFromItem(new RelatedMaskInfo(DynamicMaskKind.NONE, false, true, RelatedMaskUsage.All));
        }
    }
}
