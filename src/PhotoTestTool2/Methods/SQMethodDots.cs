/*
 * Holds the parameters of the "dots" method: a step and a maximum radius, both floats bounded to
 * 0.01–20 by ValidateAndSetValue. The class has no access modifier, so it is internal to its
 * assembly. The constructor sets 0.8 and 0.6 through the setters.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDots))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodDotsDesc))]
    class SQMethodDots : SQMethodBlendable
    {
        public const string MethodName = "dots";

        private float step;

        [MethodParameter("step")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDotsStep))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDotsStepDesc))]
        public float Step
        {
            get
            {
                return step;
            }
            set { ValidateAndSetValue<float>(ref step, value, 0.01f, 20f, "Step"); }
        }

        private float maxradius;

        [MethodParameter("max_radius")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDotsMaxRadius))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDotsMaxRadiusDesc))]
        public float MaxRadius
        {
            get
            {
                return maxradius;
            }
            // Shares Step's range; no relation between the two values is enforced, so MaxRadius
            // may exceed Step.
            set { ValidateAndSetValue<float>(ref maxradius, value, 0.01f, 20f, "MaxRadius"); }
        }

        public SQMethodDots() {
            Step = 0.8f;
            MaxRadius = 0.6f;
        }
    }
}
