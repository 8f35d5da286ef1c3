/*
 * Declares the underwater method under a fixed method name with localized display text, taking all
 * other behaviour from SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodUnderWater))]
    [LocalizedDescription(nameof(LocRes.MethodUnderWaterDesc))]
    public class SQMethodUnderWater : SQMethodBlendable
    {
        public const string MethodName = "underwater";
    }
}
