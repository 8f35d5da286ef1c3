/*
 * Registers the parameterless "invert" method with its localized name and description; it declares
 * nothing beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodInvert))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodInvertDesc))]
    public class SQMethodInvert : SQMethodBlendable
    {
        public const string MethodName = "invert";
    }
}
