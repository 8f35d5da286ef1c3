/*
 * Declares a blendable photo method registered as "toaster", with its localized name and
 * description taken from string resources.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method(MethodName)]
[LocalizedDisplayName(nameof(MethodInstaToaster))]
[LocalizedDescription(nameof(MethodInstaToasterDesc))]
public class SQMethodInstaToaster : SQMethodBlendable
{
    /// <summary>
    /// The Method attribute above reads this constant, so changing it changes the registered key.
    /// </summary>
    public const string MethodName = "toaster";
}
