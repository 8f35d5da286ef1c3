/*
 * Declares the blendable pencil_paint method; it adds no parameters, so its settings are only
 * those inherited from SQMethodBlendable.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodPencilPaint))]
    [LocalizedDescription(nameof(String.MethodPencilPaintDesc))]
    public class SQMethodPencilPaint : SQMethodBlendable
    {
        public const string MethodName = "pencil_paint";
    }
}
