/*
 * Method "color_correction" with no parameters of its own beyond the Opacity blending it inherits.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName("ColorCorrection"), LocalizedDescription("ColorCorrectionDesc"), Method(MethodName)]
    public class SQMethodColorCorrection : SQMethodBlendable
    {
        public const string MethodName = "color_correction";
    }
}
