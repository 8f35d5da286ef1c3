/*
 * Defines an internal blendable method made of six independent boolean switches, each tagged with
 * a method parameter name. Shadow/highlight, colour temperature and saturation are on by default.
 * Denoising, deblurring and portrait are off. Booleans need no range checks, so these are plain
 * auto-properties, unlike the validated float parameters of other methods.
 */
using PhotoTestTool2.Localization;
namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// The method name in the attribute matches the MethodName constant, and DocumentationId reads
    /// it from this attribute.
    /// </summary>
    [Reflection.Method("auto_enhancement")]
    [LocalizedDisplayName("SQMethodAutoEnhancement")]
    [LocalizedDescription("SQMethodAutoEnhancementDesc")]
    class SQMethodAutoEnhancement : SQMethodBlendable
    {
        public const string MethodName = "auto_enhancement";

        [LocalizedDescription("SQMethodAutoEnhancementUseDenoisingDesc")]
        [LocalizedDisplayName("SQMethodAutoEnhancementUseDenoising")]
        [Reflection.MethodParameter("use_denoising")]
        public bool UseDenoising { get; set; } = false;

        [LocalizedDescription("SQMethodAutoEnhancementUseDeblurringDesc")]
        [LocalizedDisplayName("SQMethodAutoEnhancementUseDeblurring")]
        [Reflection.MethodParameter("use_deblurring")]
        public bool UseDeblurring { get; set; } = false;

        [LocalizedDescription("SQMethodAutoEnhancementUseShadowHighlightDesc")]
        [LocalizedDisplayName("SQMethodAutoEnhancementUseShadowHighlight")]
        [Reflection.MethodParameter("use_shadow_highlight")]
        public bool UseShadowHighlight { get; set; } = true;

        [LocalizedDescription("SQMethodAutoEnhancementUseColorTemperatureDesc")]
        [LocalizedDisplayName("SQMethodAutoEnhancementUseColorTemperature")]
        [Reflection.MethodParameter("use_color_temperature")]
        public bool UseColorTemperature { get; set; } = true;

        [LocalizedDescription("SQMethodAutoEnhancementUseSaturationDesc")]
        [LocalizedDisplayName("SQMethodAutoEnhancementUseSaturation")]
        [Reflection.MethodParameter("use_saturation")]
        public bool UseSaturation { get; set; } = true;

        /// <summary>
        /// Off by default, like denoising and deblurring.
        /// </summary>
        [LocalizedDescription("SQMethodAutoEnhancementPortraitDesc")]
        [LocalizedDisplayName("SQMethodAutoEnhancementPortrait")]
        [Reflection.MethodParameter("portrait")]
        public bool Portrait { get; set; } = false;
    }
}
