/*
 * Registers the parameterless "hdr" method with its localized name and description; it declares
 * nothing beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodHDR))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodHDRDesc))]
    public class SQMethodHDR : SQMethodBlendable
    {
        public const string MethodName = "hdr";
    }
}
