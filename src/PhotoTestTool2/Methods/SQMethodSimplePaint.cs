/*
 * Declares the "simple_paint" method with a localized name and description; it adds no parameters
 * to the SQMethodBlendable it extends.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSimplePaint))]
    [LocalizedDescription(nameof(LocRes.MethodSimplePaintDesc))]
    public class SQMethodSimplePaint : SQMethodBlendable
    {
        public const string MethodName = "simple_paint";
    }
}
