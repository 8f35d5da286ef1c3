/*
 * Declares the "adaptive_cartoon" method with localized text keys, keeping SQMethodBlendable
 * behavior unchanged.
 */
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.Methods
{
    [Reflection.Method(MethodName)]
    [LocalizedDisplayName("MethodAdaptiveCartoon")]
    [LocalizedDescription("MethodAdaptiveCartoonDesc")]
    class SQMethodAdaptiveCartoon : SQMethodBlendable
    {
        /// <summary>
        /// This constant also feeds the Method attribute, so the tag and the code name cannot drift
        /// apart.
        /// </summary>
        public const string MethodName = "adaptive_cartoon";

        // Параметров для этого метода нет :)
    }
}
