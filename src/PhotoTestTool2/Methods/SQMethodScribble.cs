/*
 * Declares the blendable scribble effect. Its only own parameter, autosize, defaults to true, and
 * the class is internal to this assembly.
 */
namespace PhotoTestTool2.Methods
{
    using PhotoTestTool2.Localization;
    using PhotoTestTool2.Methods.Reflection;

    [Method("scribble")]
    [LocalizedDisplayName("MethodScribble")]
    [LocalizedDescription("MethodScribbleDesc")]
    internal class SQMethodScribble : SQMethodBlendable
    {
        public const string MethodName = "scribble";

        [LocalizedDisplayName("MethodScribbleAutosize")]
        [LocalizedDescription("MethodScribbleAutosizeDesc")]
        [MethodParameter("autosize")]
        public bool AutoSize { get; set; } = true;
    }
}
