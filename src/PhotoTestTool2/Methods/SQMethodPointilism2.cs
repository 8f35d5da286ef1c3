/*
 * Declares a second pointilism method, pointilism2, also on SQMethodBase and with no parameters
 * beyond those the base class provides.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodPointilism2))]
    [LocalizedDescription(nameof(String.MethodPointilism2Desc))]
    public class SQMethodPointilism2 : SQMethodBase
    {
        public const string MethodName = "pointilism2";
    }
}
