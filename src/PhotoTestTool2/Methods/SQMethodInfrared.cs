/*
 * Registers the parameterless "infrared" method with its localized name and description; it
 * declares nothing beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodInfrared))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodInfraredDesc))]
    public class SQMethodInfrared : SQMethodBlendable
    {
        public const string MethodName = "infrared";
    }
}
