/*
 * Holds the parameters of the "dave_hill" method: three radii and an alpha, all floats. Every
 * setter passes its value and bounds to ValidateAndSetValue, and the constructor sets the defaults
 * through those setters.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDaveHill))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodDaveHillDesc))]
    public class SQMethodDaveHill : SQMethodBlendable
    {
        public const string MethodName = "dave_hill";

        private float rad1;
        [MethodParameter("radius1")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDaveHillRadius1Desc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDaveHillRadius1))]
        public float Radius1
        {
            get
            {
                return rad1;
            }
            // The integer bounds 1 and 20 widen to float, so fractional radii such as 4.5 are
            // within range. All three radii share this range, but no order between them is
            // enforced, so Radius2 may be smaller than Radius1.
            set { ValidateAndSetValue<float>(ref rad1, value, 1, 20, "Radius1"); }
        }

        private float rad2;
        [MethodParameter("radius2")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDaveHillRadius2Desc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDaveHillRadius2))]
        public float Radius2
        {
            get
            {
                return rad2;
            }
            set { ValidateAndSetValue<float>(ref rad2, value, 1, 20, "Radius2"); }
        }

        private float rad3;
        [MethodParameter("radius3")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDaveHillRadius3Desc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDaveHillRadius3))]
        public float Radius3
        {
            get
            {
                return rad3;
            }
            set { ValidateAndSetValue<float>(ref rad3, value, 1, 20, "Radius3"); }
        }

        private float alpha;
        [MethodParameter("alpha")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodDaveHillAlphaDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDaveHillAlpha))]
        public float Alpha
        {
            get
            {
                return alpha;
            }
            // Alpha takes 0 to 100, a wider range than the radii.
            set { ValidateAndSetValue<float>(ref alpha, value, 0, 100, "Alpha"); }
        }

        public SQMethodDaveHill()
        {
            // The defaults of 4, 7 and 5 for the radii and 40 for alpha lie inside their ranges;
            // the int literals convert to float implicitly.
            Radius1 = 4f;
            Radius2 = 7;
            Radius3 = 5;
            Alpha = 40;
        }
    }
}
