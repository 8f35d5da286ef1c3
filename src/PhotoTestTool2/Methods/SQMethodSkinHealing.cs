/*
 * Declares the skin healing method under a fixed method name, with four boolean options sent as
 * named method parameters and shown with localized text. It also exposes a hidden source mask
 * parameter built from the current image's face detection mask, and reports the face mask as its
 * related mask through IMaskRelated.
 */
using System.Collections.Generic;
using System.ComponentModel;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSkinHealing))]
    [LocalizedDescription(nameof(LocRes.MethodSkinHealingDesc))]
    public class SQMethodSkinHealing : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "skin_healing";

        /// <summary>
        /// Hidden from property grids by Browsable(false); the name is recomputed on every read
        /// from userImage.ImageIndex and the FACE mask kind, so it follows whichever image
        /// userImage refers to.
        /// </summary>
        [WorkerMethodParameter("src_mask", false)]
        [Browsable(false)]
        public string SourceMaskName => MaskDetection.GetDetectionMaskName(userImage.ImageIndex, new DynamicMaskType(DynamicMaskKind.FACE));
        
        [MethodParameter("skin_smoothing")]
        [LocalizedDisplayName(nameof(LocRes.MethodSkinHealingSkinSmoothing))]
        [LocalizedDescription(nameof(LocRes.MethodSkinHealingSkinSmoothingDesc))]
        public bool Skin_smoothing { get; set; }

        [MethodParameter("pimples_healing")]
        [LocalizedDisplayName(nameof(LocRes.MethodSkinHealingPimplesHealing))]
        [LocalizedDescription(nameof(LocRes.MethodSkinHealingPimplesHealingDesc))]
        public bool Pimples_healing { get; set; }

        [MethodParameter("wrinkles_healing")]
        [LocalizedDisplayName(nameof(LocRes.MethodSkinHealingWrinklesHealing))]
        [LocalizedDescription(nameof(LocRes.MethodSkinHealingWrinklesHealingDesc))]
        public bool Wrinkles_healing { get; set; }

        [MethodParameter("flash_healing")]
        [LocalizedDisplayName(nameof(LocRes.MethodSkinHealingFlashHealing))]
        [LocalizedDescription(nameof(LocRes.MethodSkinHealingFlashHealingDesc))]
        public bool Flash_healing { get; set; }
        
        public SQMethodSkinHealing()
        {
            // All four toggles start enabled, so a new instance applies every correction until one
            // is cleared.
            Skin_smoothing = true;
            Pimples_healing = true;
            Wrinkles_healing = true;
            Flash_healing = true;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            // Yields exactly one entry, the FACE mask, with RelatedMaskUsage.All.
            yield return new RelatedMaskInfo(DynamicMaskKind.FACE, true, true, RelatedMaskUsage.All);
        }
    }
}
