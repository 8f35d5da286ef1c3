/*
 * Holds the single "exponent" parameter of the "edge_detection_gpu" method, derived from
 * SQMethodBase and marked with MethodNeedS3Introp. Its bounds are public constants, so the
 * setter's range check and any other reader use the same limits.
 */
using System.ComponentModel;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [MethodNeedS3Introp]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetectionGpu))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionGpuDesc))]
    public class SQMethodEdgeDetectionGpu : SQMethodBase
    {
        public const string MethodName = "edge_detection_gpu";

        /// <summary>
        /// These bounds, 0 and 5, are passed to ValidateAndSetValue, so changing them changes the
        /// accepted range in one place.
        /// </summary>
        public const int MinExponent = 0;
        public const int MaxExponent = 5;

        private int exponent;
        [MethodParameter("exponent")]
        [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodEdgeDetectionGpuExponent))]
        [LocalizedDescription(nameof(SQStringResourcesTable.MethodEdgeDetectionGpuExponentDesc))]
        [Editor(typeName: "PhotoTestTool2.CustomUI.EdgeDetectionGpuExponentUiEditor, PhoToTestTool", baseTypeName: "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor(typeName: "TestToolMac.CustomUI.VDEdgeDetectionGpuEditor, TestToolMac", baseTypeName: "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        public int Exponent
        {
            get
            {
                return exponent;
            }
            set { ValidateAndSetValue<int>(ref exponent, value, MinExponent, MaxExponent, "Exponent"); }
        }

        public SQMethodEdgeDetectionGpu()
        {
            // The default of 2 lies inside the 0–5 range.
            Exponent = 2;
        }
    }
}
