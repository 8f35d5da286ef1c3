using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Derives from SQMethodBase, not SQMethodBlendable, so Wrap never wraps it.
    /// </summary>
    [LocalizedDisplayName("MethodAdaptiveFilter")]
    [LocalizedDescription("MethodAdaptiveFilterDesc")]
    public class SQMethodAdaptiveFilter : SQMethodBase
    {
        public const string MethodName = "adaptive_filter";
    }
}
