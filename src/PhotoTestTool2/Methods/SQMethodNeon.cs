/*
 * Defines the blendable method registered as neon, with a brush radius and an amount parameter
 * whose setters hand each value and its range to ValidateAndSetValue.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName("MethodNeon")]
    [LocalizedDescription("MethodNeonDesc")]
    public class SQMethodNeon : SQMethodBlendable
    {
        /// <summary>
        /// Same string the Method attribute above registers this class under.
        /// </summary>
        public const string MethodName = "neon";

        private float _brushRadius;
        [MethodParameter("brush_radius")]
        [LocalizedDescription("MethodNeonBrushRadiusDesc")]
        [LocalizedDisplayName("MethodNeonBrushRadius")]
        public float BrushRadius
        {
            get { return _brushRadius; }
            set { ValidateAndSetValue(ref _brushRadius, value, 0, 20, nameof(BrushRadius)); }
        }

        private float _amount;
        [MethodParameter("amount")]
        [LocalizedDescription("MethodNeonAmountDesc")]
        [LocalizedDisplayName("MethodNeonAmount")]
        public float Amount
        {
            get { return _amount; }
            set { ValidateAndSetValue(ref _amount, value, 0, 1, nameof(Amount)); }
        }

        public SQMethodNeon()
        {
            // Defaults go through the properties, not the fields, so they pass the same range
            // check as later values.
            BrushRadius = 3;
            Amount = 0.2f;
        }
    }
}
