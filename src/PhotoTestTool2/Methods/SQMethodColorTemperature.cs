/*
 * Holds the parameters of the "color_temperature" method: a correction mode plus four float
 * settings. Each float setter passes its value and bounds to ValidateAndSetValue. The constructor
 * sets the defaults through those setters, so they are checked too. Temperature and PowBase use
 * float.MaxValue as their upper bound, so in practice only their minimum limits them.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorTemperature))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorTemperatureDesc))]
    public class SQMethodColorTemperature : SQMethodBlendable
    {
        public const string MethodName = "color_temperature";

        // "correction_type" type="int"
        public enum CORRECTION_TYPE
        {
            /// <summary>
            /// Numbering starts at 1, so 0 names no member, and a default-initialized
            /// CORRECTION_TYPE would hold 0. The constructor sets MANUAL so that new instances
            /// never start there.
            /// </summary>
            AUTOMATIC = 1,
            PRESET = 2,
            /// <summary>
            /// With no explicit value, MANUAL takes 3, one past PRESET; inserting or reordering
            /// members would change its number.
            /// </summary>
            MANUAL
        }

        [MethodParameter("correction_type", true)]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorTemperatureCorrectionTypeDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorTemperatureCorrectionType))]
        public CORRECTION_TYPE CorrectionType { get; set; }

        private float temperature;
        [MethodParameter("temperature")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorTemperatureTemperatureDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorTemperatureTemperature))]
        public float Temperature
        {
            get
            {
                return temperature;
            }
            // The lower bound is 1000, so the 5200 default passes and 999 would be below the
            // minimum.
            set { ValidateAndSetValue<float>(ref temperature, value, 1000f, float.MaxValue, "Temperature"); }
        }

        private float tempValue;
        [MethodParameter("temp_value")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorTemperatureTempValueDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorTemperatureTempValue))]
        public float TempValue
        {
            get
            {
                return tempValue;
            }
            // TempValue and TintValue share the symmetric range −1 to 1.
            set { ValidateAndSetValue<float>(ref tempValue, value, -1f, 1f, "TempValue"); }
        }

        private float tintValue;
        [MethodParameter("tint_value")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorTemperatureTintValueDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorTemperatureTintValue))]
        public float TintValue
        {
            get
            {
                return tintValue;
            }
            set { ValidateAndSetValue<float>(ref tintValue, value, -1f, 1f, "TintValue"); }
        }

        private float _powBase;
        [MethodParameter("powbase")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorTemperaturePowBaseDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorTemperaturePowBase))]
        public float PowBase
        {
            get
            {
                return _powBase;
            }
            // The minimum is 2, the same as the constructor default, so the default sits on the
            // lower edge.
            set { ValidateAndSetValue<float>(ref _powBase, value, 2f, float.MaxValue, "PowBase"); }
        }

        public SQMethodColorTemperature()
        {
            CorrectionType = CORRECTION_TYPE.MANUAL;

            TempValue = -0.5f;
            // 1.0 is the upper end of TintValue's −1 to 1 range.
            TintValue = 1.0f;
            PowBase = 2.0f;
            Temperature = 5200f;
        }
    }
}
