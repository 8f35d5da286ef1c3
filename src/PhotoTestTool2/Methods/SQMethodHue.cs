/*
 * Declares the hue method with three parameters: a shift from -180 to 180 checked through the base
 * ValidateAndSetValue, a flag for the HSV model, and a level flag that the property grid hides.
 * The constructor sets all three, the shift through its checking setter.
 */
using System.ComponentModel;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHue))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodHueDesc))]
    public class SQMethodHue : SQMethodBlendable
    {
        public const string MethodName = "set_hue";

        private float value;

        [MethodParameter("value")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodAdjustmentsHueDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHueValue))]
        public float Value
        {
            get => this.value;
            // this.value is needed because the setter's own value parameter hides the field of the
            // same name.
            set => ValidateAndSetValue(ref this.value, value, -180f, 180f, nameof(Value));
        }

        [MethodParameter("use_hsv")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodAdjustmentsHueSaturationLuminosityUseHSV))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodAdjustmentsHueSaturationLuminosityUseHSVDesc))]
        public bool UseHsv { get; set; }

        [MethodParameter("set_level")]
        [Browsable(false)]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHueSaturationLuminositySetLevel))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHueSaturationLuminositySetLevelDesc))]
        public bool SetLevel { get; set; }

        public SQMethodHue()
        {
            Value = 0;
            UseHsv = false;
            SetLevel = false;
        }
    }
}
