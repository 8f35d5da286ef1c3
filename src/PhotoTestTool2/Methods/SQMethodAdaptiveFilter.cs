/*
 * Declares the "adaptive_filter" method, tagged by name with localized display and description
 * keys, adding nothing to SQMethodBase.
 */
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Reflection.Method(MethodName)]
    [LocalizedDisplayName("MethodAdaptiveFilter")]
    [LocalizedDescription("MethodAdaptiveFilterDesc")]
    public class SQMethodAdaptiveFilter : SQMethodBase
    {
        public const string MethodName = "adaptive_filter";
    }
}
