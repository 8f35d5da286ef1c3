/*
 * Describes the shadow/highlight adjustment method as four float parameters, each with a localized
 * name, a description and a parameter key such as "shadow_factor". Every setter hands the new
 * value to ValidateAndSetValue along with a fixed pair of limits. The constructor assigns its
 * defaults through these setters, so the defaults pass the same check as values set later.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodShadowHighlight))]
    [LocalizedDescription(nameof(LocRes.MethodShadowHighlightDesc))]
    public class SQMethodShadowHighlight : SQMethodBase
    {
        public const string MethodName = "shadow_highlight";

        private float _shadowFactor;
        private float _highlightFactor;
        private float _shadowRange;
        private float _highlightRange;

        [MethodParameter("shadow_factor")]
        [LocalizedDescription(nameof(LocRes.MethodShadowHighlightShadowFactorDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodShadowHighlightShadowFactor))]
        public float ShadowFactor
        {
            get => _shadowFactor;
            // Both factors take the limits 1 and 6. The range parameters below use narrower
            // fractional limits: 0 to 0.6 for shadows and 0 to 0.4 for highlights.
            set => ValidateAndSetValue(ref _shadowFactor, value, 1, 6, nameof(ShadowFactor));
        }

        [MethodParameter("highlight_factor")]
        [LocalizedDescription(nameof(LocRes.MethodShadowHighlightHighlightFactorDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodShadowHighlightHighlightFactor))]
        public float HighlightFactor
        {
            get => _highlightFactor;
            set => ValidateAndSetValue(ref _highlightFactor, value, 1, 6, nameof(HighlightFactor));
        }

        [MethodParameter("shadow_range")]
        [LocalizedDescription(nameof(LocRes.MethodShadowHighlightShadowRangeDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodShadowHighlightShadowRange))]
        public float ShadowRange
        {
            get => _shadowRange;
            set => ValidateAndSetValue(ref _shadowRange, value, 0, 0.6f, nameof(ShadowRange));
        }

        [MethodParameter("highlight_range")]
        [LocalizedDescription(nameof(LocRes.MethodShadowHighlightHighlightRangeDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodShadowHighlightHighlightRange))]
        public float HighlightRange
        {
            get => _highlightRange;
            set => ValidateAndSetValue(ref _highlightRange, value, 0, 0.4f, nameof(HighlightRange));
        }

        public SQMethodShadowHighlight()
        {
            // Each default sits inside its limits: the factors are 3 (within 1–6), the shadow
            // range is 0.4 against its 0.6 cap, and the highlight range is 0.25 against its 0.4
            // cap.
            ShadowFactor = 3;
            HighlightFactor = 3;
            ShadowRange = 0.4f;
            HighlightRange = 0.25f;
        }
    }
}
