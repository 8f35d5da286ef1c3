/*
 * Holds the parameters of the "edge_detection" method: strength, width and erosion, each bounded
 * through ValidateAndSetValue, plus a blur flag. The constructor sets the defaults through the
 * setters, so they pass the same range checks as later input.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetection))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionDesc))]
    public class SQMethodEdgeDetection : SQMethodBlendable
    {
        public const string MethodName = "edge_detection";

        private float strength;
        [MethodParameter("strength")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionStrengthDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetectionStrength))]
        public float Strength
        {
            get {
                return strength;
            }
            // Strength takes 1 to 20 and Width 1 to 5; both are floats, so values such as 2.5 are
            // in range.
            set { ValidateAndSetValue<float>(ref strength, value, 1, 20, "Strength"); }
        }

        private float width;
        [MethodParameter("width")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionWidthDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetectionWidth))]
        public float Width
        {
            get
            {
                return width;
            }
            set { ValidateAndSetValue<float>(ref width, value, 1, 5, "Width"); }
        }

        private int erosion;
        [MethodParameter("eroding")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionErodingDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetectionEroding))]
        public int Eroding
        {
            get
            {
                return erosion;
            }
            // An integer count from 0 to 10; the default of 1 is one step above the lower bound.
            set { ValidateAndSetValue<int>(ref erosion, value, 0, 10, "Eroding"); }
        }

        [MethodParameter("use_blur")]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionUseBlurDesc))]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetectionUseBlur))]
        public bool UseBlur { get; set; }

        public SQMethodEdgeDetection()
        {
            // Width is set before Strength, but neither setter depends on the other, so the order
            // does not matter. Both defaults of 1 sit on their lower bounds.
            Width = 1f;
            Strength = 1f;
            Eroding = 1;
            // Set to true here; without this line the bool auto-property would start false.
            UseBlur = true;
        }
    }
}
