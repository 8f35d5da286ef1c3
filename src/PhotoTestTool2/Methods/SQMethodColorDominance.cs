/*
 * Holds the parameters of the "color_dominance" method as properties tagged with their external
 * parameter names and localized labels. Hue and FixedSaturation send every assignment to the
 * base-class ValidateAndSetValue helper with fixed bounds. HueInDegree is nullable and is
 * range-checked only when it holds a value. The constructor assigns the defaults through these
 * setters, so they meet the same bounds as later input.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorDominance))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorDominanceDesc))]
    public class SQMethodColorDominance : SQMethodBlendable
    {
        public const string MethodName = "color_dominance";

        private float hue;
        private int? hueInDegree;
        private float fixedSaturation;

        [MethodParameter("hue")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorDominanceHueDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorDominanceHue))]
        public float Hue
        {
            get { return hue; }
            // Bounds are 0 to 2π radians (about 6.283), one full turn of the hue circle.
            set { ValidateAndSetValue<float>(ref hue, value, 0f, 2f * float.Pi, "Hue"); }
        }

        [MethodParameter("hue_in_degree")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorDominanceHueInDegreeDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorDominanceHueInDegree))]
        public int? HueInDegree
        {
            get { return hueInDegree; }
            set
            {
                // Null skips validation, so the degree value can always be cleared; a value such
                // as 360 falls outside the 0–359 bounds given to validate.
                if (value.HasValue)
                    validate(value.Value, 0, 359, "HueInDegree");
                hueInDegree = value;
            }
        }

        [MethodParameter("fixed_saturation")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodColorDominanceFixedSaturationDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodColorDominanceFixedSaturation))]
        public float FixedSaturation
        {
            get { return fixedSaturation; }
            set { ValidateAndSetValue<float>(ref fixedSaturation, value, 0f, 1f, "FixedSaturation"); }
        }

        public SQMethodColorDominance()
        {
            // 4π/3 ≈ 4.189 radians, which is 240 degrees.
            Hue = float.Pi * 4 / 3;
            HueInDegree = null;
            FixedSaturation = 0f;
        }
    }
}
