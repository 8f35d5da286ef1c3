/*
 * Declares a photo-processing method registered under the key "makeup", with nine on/off options.
 * Each option is a bool property tagged with a parameter key and with localized name and
 * description keys. The constructor sets the starting values: eight options on and only skin color
 * correction off.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// The attribute takes the MethodName constant, so the registered key and the public constant
    /// always hold the same string.
    /// </summary>
    [Method(MethodName)]
    [LocalizedDisplayName("MethodMakeup")]
    [LocalizedDescription("MethodMakeupDesc")]
    public class SQMethodMakeup : SQMethodBase
    {
        public const string MethodName = "makeup";

        /// <summary>
        /// Each option carries its key, such as "use_auto_red_eye", in MethodParameter, separate
        /// from the property name. Renaming a property leaves that key unchanged.
        /// </summary>
        [MethodParameter("use_auto_red_eye")]
        [LocalizedDescription("MethodMakeupUseAutoRedEyeDesc")]
        [LocalizedDisplayName("MethodMakeupUseAutoRedEye")]
        public bool UseAutoRedEye { get; set; }

        [MethodParameter("use_skin_healing")]
        [LocalizedDescription("MethodMakeupUseSkinHeailngDesc")]
        [LocalizedDisplayName("MethodMakeupUseSkinHeailng")]
        public bool UseSkinHeailng { get; set; }

        [MethodParameter("use_flash_healing")]
        [LocalizedDescription("MethodMakeupUseFlashHealingDesc")]
        [LocalizedDisplayName("MethodMakeupUseFlashHealing")]
        public bool UseFlashHealing { get; set; }

        [MethodParameter("use_wrinkles_healing")]
        [LocalizedDescription("MethodMakeupUseWrinklesHealingDesc")]
        [LocalizedDisplayName("MethodMakeupUseWrinklesHealing")]
        public bool UseWrinklesHealing { get; set; }

        [MethodParameter("use_portrait_filters")]
        [LocalizedDescription("MethodMakeupUsePortraitFiltersDesc")]
        [LocalizedDisplayName("MethodMakeupUsePortraitFilters")]
        public bool UsePortraitFilters { get; set; }

        [MethodParameter("use_eyes_enhancement")]
        [LocalizedDescription("MethodMakeupUseEyesEnhancementDesc")]
        [LocalizedDisplayName("MethodMakeupUseEyesEnhancement")]
        public bool UseEyesEnhancement { get; set; }

        [MethodParameter("use_teeth_whitening")]
        [LocalizedDescription("MethodMakeupUseTeethWhiteningDesc")]
        [LocalizedDisplayName("MethodMakeupUseTeethWhitening")]
        public bool UseTeethWhitening { get; set; }

        [MethodParameter("multiple_faces")]
        [LocalizedDescription("MethodMakeupMultipleFacesDesc")]
        [LocalizedDisplayName("MethodMakeupMultipleFaces")]
        public bool MultipleFaces { get; set; }

        [MethodParameter("use_skin_color_corrector")]
        [LocalizedDescription("MethodMakeupUseSkinColorCorrectorDesc")]
        [LocalizedDisplayName("MethodMakeupUseSkinColorCorrector")]
        public bool UseSkinColorCorrector { get; set; }

        /// <summary>
        /// A bool property starts as false, so these assignments are what turn on every option
        /// except skin color correction in a new instance.
        /// </summary>
        public SQMethodMakeup()
        {
            UseAutoRedEye = true;
            UseSkinHeailng = true;
            UseFlashHealing = true;
            UseWrinklesHealing = true;
            UsePortraitFilters = true;
            UseEyesEnhancement = true;
            UseTeethWhitening = true;
            MultipleFaces = true;
            // False is already the bool default, so this line changes nothing at runtime. Removing
            // any of the eight lines above it would turn that option off by default.
            UseSkinColorCorrector = false;
        }
    }
}
