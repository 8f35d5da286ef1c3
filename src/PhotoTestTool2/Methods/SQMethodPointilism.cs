/*
 * Declares the pointilism method on SQMethodBase; it has no parameters of its own, only a name
 * constant and localized display text.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodPointilism))]
    [LocalizedDescription(nameof(String.MethodPointilismDesc))]
    public class SQMethodPointilism : SQMethodBase
    {
        public const string MethodName = "pointilism";
    }
}
