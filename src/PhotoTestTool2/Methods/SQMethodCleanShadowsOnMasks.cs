/*
 * Parameterless method "clean_shadows_on_masks"; its localization keys are built from the class
 * name with nameof.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [PhotoTestTool2.Localization.LocalizedDisplayName(nameof(SQMethodCleanShadowsOnMasks)), LocalizedDescription($"{nameof(SQMethodCleanShadowsOnMasks)}Desc"), Method(MethodName)]
    class SQMethodCleanShadowsOnMasks : SQMethodBase
    {
        public const string MethodName = "clean_shadows_on_masks";
    }
}
