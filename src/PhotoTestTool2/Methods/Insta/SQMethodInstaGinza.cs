/*
 * Registers the "ginza" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("ginza")]
[LocalizedDisplayName(nameof(MethodInstaGinza))]
[LocalizedDescription(nameof(MethodInstaGinzaDesc))]
public class SQMethodInstaGinza : SQMethodBlendable
{
    public const string MethodName = "ginza";
}
