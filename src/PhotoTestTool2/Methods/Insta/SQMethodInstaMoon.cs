/*
 * Registers the "moon" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("moon")]
[LocalizedDisplayName(nameof(MethodInstaMoon))]
[LocalizedDescription(nameof(MethodInstaMoonDesc))]
public class SQMethodInstaMoon : SQMethodBlendable
{
    public const string MethodName = "moon";
}
