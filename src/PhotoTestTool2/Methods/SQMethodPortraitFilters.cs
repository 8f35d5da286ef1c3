/*
 * Declares the portrait-filters method with defocus, diffusion and glamour strengths, each given
 * bounds of 0 to 1 through the base ValidateAndSetValue. DefocusStrength alone decides whether the
 * method reports a related face mask, and that mask is reported with RelatedMaskUsage.Points.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using Sprache;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodPortraitFilters))]
    [LocalizedDescription(nameof(String.MethodPortraitFiltersDesc))]
    public class SQMethodPortraitFilters : SQMethodBase, IMaskRelated
    {
        public const string MethodName = "portrait_filters";

        private float defocus_strength;
        private float diffusion_strength;
        private float glamour_strength;

        [MethodParameter("defocus_strength")]
        [LocalizedDescription(nameof(String.MethodPortraitFiltersDefocusStrengthDesc))]
        [LocalizedDisplayName(nameof(String.MethodPortraitFiltersDefocusStrength))]
        public float DefocusStrength
        {
            get => defocus_strength;
            set
            {
                // The same 0 to 1 bounds apply to all three strengths.
                ValidateAndSetValue(ref defocus_strength, value, 0f, 1f, nameof(DefocusStrength));
            }
        }

        [MethodParameter("diffusion_strength")]
        [LocalizedDescription(nameof(String.MethodPortraitFiltersDiffusionStrengthDesc))]
        [LocalizedDisplayName(nameof(String.MethodPortraitFiltersDiffusionStrength))]
        public float DiffusionStrength
        {
            get => diffusion_strength;
            set
            {
                ValidateAndSetValue(ref diffusion_strength, value, 0f, 1f, nameof(DiffusionStrength));
            }
        }

        [MethodParameter("glamour_strength")]
        [LocalizedDescription(nameof(String.MethodPortraitFiltersGlamourStrengthDesc))]
        [LocalizedDisplayName(nameof(String.MethodPortraitFiltersGlamourStrength))]
        public float GlamourStrength
        {
            get => glamour_strength;
            set
            {
                ValidateAndSetValue(ref glamour_strength, value, 0f, 1f, nameof(GlamourStrength));
            }
        }

        public SQMethodPortraitFilters() : base()
        {
            // The defaults 0.5, 0.4 and 0.2 all lie inside the 0 to 1 range.
            DefocusStrength = 0.5f;
            DiffusionStrength = 0.4f;
            GlamourStrength = 0.2f;
        }

        /// <summary>
        /// This is an iterator, so DefocusStrength is read when the sequence is enumerated, not
        /// when the method is called. At the default of 0.5 it yields one face mask; at exactly 0
        /// it yields nothing.
        /// </summary>
        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            if (DefocusStrength != 0)
            {
                yield return new RelatedMaskInfo(DynamicMaskKind.FACE, true, true, RelatedMaskUsage.Points);
            }
        }
    }
}
