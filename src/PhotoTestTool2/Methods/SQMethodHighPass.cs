/*
 * Declares the high-pass method with one parameter, a blur radius kept above zero and at most 100,
 * starting at 5.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHighPass))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodHighPassDesc))]
    public class SQMethodHighPass : SQMethodBlendable
    {
        public const string MethodName = "high_pass";

        private float radius;

        [MethodParameter("radius")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodHighPassBlurRadiusDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodBlurRadius))]
        public float Radius
        {
            get => radius;
            // float.Epsilon is the smallest positive float, so 0 and negatives fall outside the
            // range while a small positive radius such as 0.5 is allowed.
            set => ValidateAndSetValue(ref radius, value, float.Epsilon, 100, nameof(Radius));
        }

        public SQMethodHighPass()
        {
            Radius = 5;
        }
    }
}
