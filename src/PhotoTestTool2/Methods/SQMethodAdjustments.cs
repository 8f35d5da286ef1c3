/*
 * Describes a blendable method with six float adjustments and fixed version 2. Each property
 * setter forwards the value to ValidateAndSetValue together with its own bounds and property name.
 * The default constructor passes exposure 0, lightness 0, contrast 5, saturation 2, gamma 1 and
 * hue 0 through the full constructor. Exposure is limited to -20..20; lightness, contrast and
 * saturation to -100..100; gamma to 0.01..10; and hue to -180..180. Because the constructor
 * assigns through these setters, construction arguments go through the same range checks as later
 * edits.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using System.ComponentModel;
using System.Xml.Serialization;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// The same name is held in MethodName, and DocumentationId returns this attribute's Name.
    /// </summary>
    [Method("adjustments")]
    [LocalizedDisplayName("MethodAdjustments")]
    [LocalizedDescription("MethodAdjustmentsDesc")]
    public class SQMethodAdjustments : SQMethodBlendable
    {
        public const string MethodName = "adjustments";

        private float exposure;
        private float lightness;
        private float contrast;
        private float saturation;
        private float gamma;
        private float hue;

        /// <summary>
        /// Создает новый метод с настройками по умолчанию
        /// </summary>
        public SQMethodAdjustments()
            : this(
                 exposure: 0.0f,
                 lightness: 0.0f,
                 contrast: 5f,
                 saturation: 2.0f,
                 gamma: 1f,
                 hue: 0f
                   ) { }

        /// <summary>
        /// Assigns through the properties, not the fields, so every argument is range-checked.
        /// </summary>
        public SQMethodAdjustments(float exposure, float lightness, float contrast, float saturation, float gamma, float hue)
        {
            Exposure = exposure;
            Lightness = lightness;
            Contrast = contrast;
            Saturation = saturation;
            Gamma = gamma;
            Hue = hue;
        }

        /// <summary>
        /// Getter-only and fixed at 2. It is hidden from the property grid but still tagged as a
        /// worker parameter.
        /// </summary>
        [WorkerMethodParameter("version", false)]
        [Browsable(false)]
        public int Version { get; } = 2;

        [MethodParameter("exposure")]
        [LocalizedDescription("MethodAdjustmentsExposureDesc")]
        [LocalizedDisplayName("MethodAdjustmentsExposure")]
        public float Exposure
        {
            get => exposure; set { ValidateAndSetValue(ref exposure, value, -20, 20, nameof(Exposure)); }
        }

        [MethodParameter("lightness")]
        [LocalizedDescription("MethodAdjustmentsLightnessDesc")]
        [LocalizedDisplayName("MethodAdjustmentsLightness")]
        public float Lightness
        {
            get => lightness; set { ValidateAndSetValue(ref lightness, value, -100, 100, nameof(Lightness)); }
        }

        [MethodParameter("contrast")]
        [LocalizedDescription("MethodAdjustmentsContrastDesc")]
        [LocalizedDisplayName("MethodAdjustmentsContrast")]
        public float Contrast
        {
            get => contrast; set { ValidateAndSetValue(ref contrast, value, -100, 100, nameof(Contrast)); }
        }

        [MethodParameter("saturation")]
        [LocalizedDescription("MethodAdjustmentsSaturationDesc")]
        [LocalizedDisplayName("MethodAdjustmentsSaturation")]
        public float Saturation
        {
            get => saturation; set { ValidateAndSetValue(ref saturation, value, -100, 100, nameof(Saturation)); }
        }

        [MethodParameter("gamma")]
        [LocalizedDescription("MethodAdjustmentsGamutDesc")]
        [LocalizedDisplayName("MethodAdjustmentsGamut")]
        public float Gamma
        {
            // The lower bound is just above zero, so gamma can never be set to 0 or to a negative
            // value.
            get => gamma; set { ValidateAndSetValue(ref gamma, value, 0.01f, 10, nameof(Gamma)); }
        }

        [MethodParameter("hue")]
        [LocalizedDescription("MethodAdjustmentsHueDesc")]
        [LocalizedDisplayName("MethodHueValue")]
        public float Hue
        {
            get => hue; set { ValidateAndSetValue(ref hue, value, -180, 180, nameof(Hue)); }
        }
    }
}
