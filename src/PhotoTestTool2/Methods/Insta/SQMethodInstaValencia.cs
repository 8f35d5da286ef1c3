/*
 * Registers the "valencia" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("valencia")]
[LocalizedDisplayName(nameof(MethodInstaValencia))]
[LocalizedDescription(nameof(MethodInstaValenciaDesc))]
public class SQMethodInstaValencia : SQMethodBlendable
{
    public const string MethodName = "valencia";
}
