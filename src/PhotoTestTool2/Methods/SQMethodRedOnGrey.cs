/*
 * Registers the red-on-grey blendable effect under its method name, adding no parameters beyond
 * those of SQMethodBlendable.
 */
namespace PhotoTestTool2.Methods
{
    using PhotoTestTool2.Localization;
    using PhotoTestTool2.Methods.Reflection;

    [Method("red_on_grey")]
    [LocalizedDisplayName("MethodRedOnGrey")]
    [LocalizedDescription("MethodRedOnGreyDesc")]
    public class SQMethodRedOnGrey : SQMethodBlendable
    {
        public const string MethodName = "red_on_grey";
    }
}
