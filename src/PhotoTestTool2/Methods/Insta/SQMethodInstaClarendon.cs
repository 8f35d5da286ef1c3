/*
 * Registers the "clarendon" blendable method with a localized name and description, adding nothing
 * to what SQMethodBlendable provides.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Insta;

[Method("clarendon")]
[LocalizedDisplayName(nameof(MethodInstaClarendon))]
[LocalizedDescription(nameof(MethodInstaClarendonDesc))]
public class SQMethodInstaClarendon : SQMethodBlendable
{
    public const string MethodName = "clarendon";
}
