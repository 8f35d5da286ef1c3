/*
 * Declares the blendable oil_paint_new method, which has no parameters of its own and reuses the
 * oil-paint description text.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodOilPaintNew))]
    [LocalizedDescription(nameof(String.MethodOilPaintDesc))]
    public class SQMethodOilPaintNew : SQMethodBlendable
    {
        public const string MethodName = "oil_paint_new";
    }
}
