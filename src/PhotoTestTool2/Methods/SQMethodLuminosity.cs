/*
 * Describes the set_luminosity method, a blendable method with a luminosity value, an HSV flag and
 * a set-level flag that is hidden from the grid.
 */
using System.ComponentModel;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method("set_luminosity")]
    [LocalizedDisplayName("MethodLuminosity")]
    [LocalizedDescription("MethodLuminosityDesc")]
    public class SQMethodLuminosity : SQMethodBlendable
    {
        public const string MethodName = "set_luminosity";

        private float value;

        [MethodParameter("value")]
        [LocalizedDescription("MethodLuminosityValueDesc")]
        [LocalizedDisplayName("MethodLuminosityValue")]
        public float Value
        {
            get => this.value;
            // ValidateAndSetValue gets the bounds -100 and 100, so unlike the 0 to 100 settings of
            // the other methods this value can be negative.
            set => ValidateAndSetValue(ref this.value, value, -100.0f, 100.0f);
        }

        [MethodParameter("use_hsv")]
        [LocalizedDisplayName("MethodAdjustmentsHueSaturationLuminosityUseHSV")]
        [LocalizedDescription("MethodAdjustmentsHueSaturationLuminosityUseHSVDesc")]
        public bool UseHsv { get; set; }

        [MethodParameter("set_level")]
        [Browsable(false)]
        [LocalizedDisplayName("MethodHueSaturationLuminositySetLevel")]
        [LocalizedDescription("MethodHueSaturationLuminositySetLevelDesc")]
        public bool SetLevel { get; set; }


        public SQMethodLuminosity()
            : base()
        {
            // Defaults pass through the validating setter: value 50, with HSV and set-level both
            // off.
            Value = 50;
            UseHsv = false;
            SetLevel = false;
        }
    }
}
