/*
 * Registers the "gingham" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("gingham")]
[LocalizedDisplayName(nameof(MethodInstaGingham))]
[LocalizedDescription(nameof(MethodInstaGinghamDesc))]
public class SQMethodInstaGingham : SQMethodBlendable
{
    public const string MethodName = "gingham";
}
