/*
 * Registers the "kelvin" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("kelvin")]
[LocalizedDisplayName(nameof(MethodInstaKelvin))]
[LocalizedDescription(nameof(MethodInstaKelvinDesc))]
public class SQMethodInstaKelvin : SQMethodBlendable
{
    public const string MethodName = "kelvin";
}
