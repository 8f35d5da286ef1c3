/*
 * Describes the blendable split toning method: a Desaturate flag plus five float parameters, a
 * balance and separate hue and saturation values for shadows and highlights. Each float setter
 * passes the value and fixed limits to ValidateAndSetValue, while Desaturate is a plain
 * auto-property with no check. The constructor assigns through the setters, so every default is
 * checked the same way a user value is.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSplitToning))]
    [LocalizedDescription(nameof(LocRes.MethodSplitToningDesc))]
    public class SQMethodSplitToning : SQMethodBlendable
    {
        public const string MethodName = "split_toning";

        private float _balance;
        private float _shadowHue;
        private float _highlightHue;
        private float _shadowSaturation;
        private float _highlightSaturation;

        [MethodParameter("desaturate")]
        [LocalizedDescription(nameof(LocRes.MethodSplitToningDesaturateDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSplitToningDesaturate))]
        public bool Desaturate { get; set; }

        [MethodParameter("balance")]
        [LocalizedDescription(nameof(LocRes.MethodSplitToningBalanceDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSplitToningBalance))]
        public float Balance
        {
            get => _balance;
            // Balance is limited to 0 through 100 and defaults to 48, just under the midpoint.
            set => ValidateAndSetValue(ref _balance, value, 0f, 100f, nameof(Balance));
        }

        [MethodParameter("shadow_hue")]
        [LocalizedDescription(nameof(LocRes.MethodSplitToningShadowHueDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSplitToningShadowHue))]
        public float ShadowHue
        {
            get => _shadowHue;
            // Both hues take limits of 0 to 360, with defaults of 231 for shadows and 44 for
            // highlights.
            set => ValidateAndSetValue(ref _shadowHue, value, 0f, 360f, nameof(ShadowHue));
        }

        [MethodParameter("highlight_hue")]
        [LocalizedDescription(nameof(LocRes.MethodSplitToningHighlightHueDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSplitToningHighlightHue))]
        public float HighlightHue
        {
            get => _highlightHue;
            set => ValidateAndSetValue(ref _highlightHue, value, 0f, 360f, nameof(HighlightHue));
        }

        [MethodParameter("shadow_saturation")]
        [LocalizedDescription(nameof(LocRes.MethodSplitToningShadowSaturationDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSplitToningShadowSaturation))]
        public float ShadowSaturation
        {
            get => _shadowSaturation;
            // Saturations are limited to 0 through 100, written as integer literals that convert
            // to float; their defaults are 50 for shadows and 94 for highlights.
            set => ValidateAndSetValue(ref _shadowSaturation, value, 0, 100, nameof(ShadowSaturation));
        }

        [MethodParameter("highlight_saturation")]
        [LocalizedDescription(nameof(LocRes.MethodSplitToningHighlightSaturationDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodSplitToningHighlightSaturation))]
        public float HighlightSaturation
        {
            get => _highlightSaturation;
            set => ValidateAndSetValue(ref _highlightSaturation, value, 0, 100, nameof(HighlightSaturation));
        }

        public SQMethodSplitToning()
        {
            // Desaturate is assigned false explicitly, which is also the default value of a bool.
            Desaturate = false;

            Balance = 48;
            ShadowHue = 231;
            HighlightHue = 44;

            ShadowSaturation = 50;
            HighlightSaturation = 94;
        }
    }
}
