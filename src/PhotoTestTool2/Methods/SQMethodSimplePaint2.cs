/*
 * Declares the "simple_paint2" method with a localized name and description, and adds no
 * parameters beyond those of SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodSimplePaint2))]
    [LocalizedDescription(nameof(LocRes.MethodSimplePaint2Desc))]
    public class SQMethodSimplePaint2 : SQMethodBlendable
    {
        public const string MethodName = "simple_paint2";
    }
}
