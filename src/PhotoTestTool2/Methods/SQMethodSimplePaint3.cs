/*
 * Declares the "simple_paint3" method with a localized name and description, and adds no
 * parameters beyond those of SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSimplePaint3))]
    [LocalizedDescription(nameof(LocRes.MethodSimplePaint3Desc))]
    public class SQMethodSimplePaint3 : SQMethodBlendable
    {
        public const string MethodName = "simple_paint3";
    }
}
