/*
 * Registers the "nashville" blendable method with a localized name and description, adding nothing
 * beyond SQMethodBlendable.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("nashville")]
[LocalizedDisplayName(nameof(MethodInstaNashville))]
[LocalizedDescription(nameof(MethodInstaNashvilleDesc))]
public class SQMethodInstaNashville : SQMethodBlendable
{
    public const string MethodName = "nashville";
}
