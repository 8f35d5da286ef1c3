using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    /// <summary>Removes large details from the photo, keeping its edges (not for faces).</summary>
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(SQStringResourcesTable.MethodInpaint))]
    [LocalizedDescription(nameof(SQStringResourcesTable.MethodInpaintDesc))]
    public class SQMethodInpaint : SQMethodBlendable
    {
        /// <summary>
        /// The registered name. The class declares no parameters beyond those of its base.
        /// </summary>
        public const string MethodName = "inpaint";
    }
}
