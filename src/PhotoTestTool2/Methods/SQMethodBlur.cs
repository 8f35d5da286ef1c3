/*
 * Blendable blur method "blur" with a radius and a flag for percent values.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlur"), LocalizedDescription("MethodBlurDesc"), Method(MethodName)]
    public class SQMethodBlur : SQMethodBlendable
    {
        public const string MethodName = "blur";

        float _radius = 5;
        [MethodParameter("radius"), PhotoTestTool2.Localization.LocalizedDescription("MethodBlurRadiusDesc"), PhotoTestTool2.Localization.LocalizedDisplayName("MethodBlurRadius")]
        public float Radius { get => _radius; set => ValidateAndSetValue(ref _radius, value, float.Epsilon, 100); }

        [MethodParameter("use_percent_values"), LocalizedDisplayName("MethodBlurUsePercentValues"), LocalizedDescription("MethodBlurUsePercentValuesDesc")]
        public bool UsePercentValues { get; set; } = false;

        public SQMethodBlur() { }
        /// <summary>
        /// Runs the parameterless constructor first, then validates the radius.
        /// </summary>
        public SQMethodBlur(float radius) : this() => Radius = radius;
    }
}
