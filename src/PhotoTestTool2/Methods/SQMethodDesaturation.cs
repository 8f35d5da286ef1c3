/*
 * Declares the "desaturation" method with a localized name and description and no parameters
 * beyond those inherited from SQMethodBlendable.
 */
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodDesaturation))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodDesaturationDesc))]
    public class SQMethodDesaturation : SQMethodBlendable
    {
        public const string MethodName = "desaturation";
    }
}
