/*
 * Declares a blendable saturation adjustment with a range-checked value, an HSV switch and a
 * hidden set-level flag, each passed on as a method parameter.
 */
namespace PhotoTestTool2.Methods
{
    using System.ComponentModel;

    using PhotoTestTool2.Localization;
    using PhotoTestTool2.Methods.Reflection;
    using PhotoTestTool2.TemplateExport;

    [Method("set_saturation")]
    [LocalizedDisplayName("MethodSaturation")]
    [LocalizedDescription("MethodSaturationDesc")]
    public class SQMethodSaturation : SQMethodBlendable
    {
        public const string MethodName = "set_saturation";

        private float saturation;


        [MethodParameter("value")]
        [LocalizedDescription("MethodSaturationValueDesc")]
        [LocalizedDisplayName("MethodSaturationValue")]
        public float Value
        {
            get
            {
                return saturation;
            }
            set
            {
                // The range -100 to 100 is handed to the base validator together with the property
                // name. The default of 9 set in the constructor goes through this same check.
                this.ValidateAndSetValue(ref this.saturation, value, -100, 100, nameof(Value));
            }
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

        public SQMethodSaturation()
        {
            this.Value = 9;
            this.UseHsv = false;
            this.SetLevel = false;
        }
    }
}
