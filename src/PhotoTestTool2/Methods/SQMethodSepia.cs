/*
 * Registers the sepia blendable effect under its method name, adding no parameters of its own.
 */
namespace PhotoTestTool2.Methods
{
    using PhotoTestTool2.Localization;
    using PhotoTestTool2.Methods.Reflection;

    [Method("sepia")]
    [LocalizedDisplayName("MethodSepia")]
    [LocalizedDescription("MethodSepiaDesc")]
    public class SQMethodSepia : SQMethodBlendable
    {
        public const string MethodName = "sepia";
    }
}
