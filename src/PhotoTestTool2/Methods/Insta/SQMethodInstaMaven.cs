/*
 * Registers the "maven" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("maven")]
[LocalizedDisplayName(nameof(MethodInstaMaven))]
[LocalizedDescription(nameof(MethodInstaMavenDesc))]
public class SQMethodInstaMaven : SQMethodBlendable
{
    public const string MethodName = "maven";
}
