/*
 * Holds the parameters of the "deblurring" method: two bounded numbers and three flags. Defaults
 * come from field and property initializers rather than a constructor. Adaptive therefore starts
 * true, while Advanced and SuppressHalos start at the bool default of false.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDeblurring))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodDeblurringDesc))]
    public class SQMethodDeblurring : SQMethodBlendable
    {
        public const string MethodName = "deblurring";

        [MethodParameter("adaptive")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDeblurringAdaptive))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDeblurringAdaptiveDesc))]
        public bool Adaptive { get; set; } = true;

        /// <summary>
        /// The initializer writes the field directly, so the 0.25 default never passes through
        /// ValidateAndSetValue; it does lie inside 0–1. Changing it here means keeping the range by
        /// hand.
        /// </summary>
        private float strength = 0.25f;
        [MethodParameter("strength")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDeblurringStrength))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDeblurringStrengthDesc))]
        public float Strength
        {
            get
            {
                return strength;
            }
            set { ValidateAndSetValue<float>(ref strength, value, 0.0f, 1.0f, "Strength"); }
        }

        /// <summary>
        /// Likewise, 5 is assigned without the check; it lies inside the 1–100 integer range the
        /// setter enforces.
        /// </summary>
        private int radius = 5;
        [MethodParameter("radius")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDeblurringRadius))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDeblurringRadiusDesc))]
        public int Radius
        {
            get
            {
                return radius;
            }
            set { ValidateAndSetValue<int>(ref radius, value, 1, 100, "Radius"); }
        }

        [MethodParameter("advanced")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDeblurringAdvanced))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDeblurringAdvancedDesc))]
        public bool Advanced { get; set; }

        [MethodParameter("suppress_halos")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDeblurringSuppressHalos))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDeblurringSuppressHalosDesc))]
        public bool SuppressHalos { get; set; }
    }
}
