using PhotoTestTool2.Localization;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

/// <summary>
/// Display name and description come from the MethodInstaToaster resources.
/// </summary>
[LocalizedDisplayName(nameof(MethodInstaToaster))]
[LocalizedDescription(nameof(MethodInstaToasterDesc))]
public class SQMethodInstaToaster : SQMethodBlendable
{
    public const string MethodName = "toaster";
}
