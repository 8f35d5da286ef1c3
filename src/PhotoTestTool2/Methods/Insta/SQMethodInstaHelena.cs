/*
 * Registers the "helena" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("helena")]
[LocalizedDisplayName(nameof(MethodInstaHelena))]
[LocalizedDescription(nameof(MethodInstaHelenaDesc))]
public class SQMethodInstaHelena : SQMethodBlendable
{
    public const string MethodName = "helena";
}
