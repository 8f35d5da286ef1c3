/*
 * Describes the blendable warm method with a single strength parameter, which is passed to
 * ValidateAndSetValue with the limits 0 and 5.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodWarm))]
    [LocalizedDescription(nameof(LocRes.MethodWarmDesc))]
    public class SQMethodWarm : SQMethodBlendable
    {
        public const string MethodName = "warm";

        private float _strength;

        [MethodParameter("strength")]
        [LocalizedDescription(nameof(LocRes.MethodWarmStrengthDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodWarmStrength))]
        public float Strength
        {
            get => _strength;
            set => ValidateAndSetValue(ref _strength, value, 0f, 5f, nameof(Strength));
        }

        public SQMethodWarm()
        {
            // The default of 2 goes through the setter and lies inside the 0 to 5 limits.
            Strength = 2;
        }
    }
}
