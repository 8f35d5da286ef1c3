/*
 * Describes a blendable method with a single strength parameter that defaults to 50 and is kept
 * within 0..100 through ValidateAndSetValue.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method("auto_saturation")]
    [LocalizedDisplayName("MethodAutoSaturation")]
    [LocalizedDescription("MethodAutoSaturationDesc")]
    public class SQMethodAutoSaturation : SQMethodBlendable
    {
        public const string MethodName = "auto_saturation";

        public SQMethodAutoSaturation()
        {
        }

        /// <summary>
        /// The field initialiser assigns 50 directly, so the default bypasses the setter's range
        /// check; it already lies inside 0..100.
        /// </summary>
        float strength = 50;

        [MethodParameter("strength")]
        [LocalizedDisplayName("MethodAutoSaturationStrength")]
        [LocalizedDescription("MethodAutoSaturationStrengthDesc")]
        public float Strength
        {
            get { return strength; } set { ValidateAndSetValue(ref strength, value, 0, 100, nameof(Strength)); }
        }


    }
}
