/*
 * Declares the "van_gog" method with a localized name and description, and adds no parameters
 * beyond those of SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodVanGog))]
    [LocalizedDescription(nameof(LocRes.MethodVanGogDesc))]
    public class SQMethodVanGog : SQMethodBlendable
    {
        public const string MethodName = "van_gog";
    }
}
