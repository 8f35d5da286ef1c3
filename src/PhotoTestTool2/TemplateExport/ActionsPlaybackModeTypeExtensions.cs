// This module adds string identifiers to the ActionsPlaybackModeType members

using System;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Maps each playback mode type to a fixed string identifier; each of the three members has its
    /// own distinct string.
    /// </summary>
    public static class ActionsPlaybackModeTypeExtensions
    {
        /// <summary>
        /// Gets the string identifier, associated with the specified actions playback mode type.
        /// </summary>
        /// <param name="mode">The actions playback mode type value.</param>
        public static string GetPsStringId(this ActionsPlaybackModeType mode)
        {
            switch (mode)
            {
                case ActionsPlaybackModeType.Accelerated:
                    return "accelerated";

                case ActionsPlaybackModeType.StepByStep:
                    return "stepByStep";

                case ActionsPlaybackModeType.Pause:
                    return "pause";

                // Any value outside the three named members, such as a cast integer, throws
                // instead of falling back to a default identifier.
                default:
                    throw new ArgumentException($"Unknown {typeof(ActionsPlaybackModeType).Name} value {mode.ToString()}");
            }
        }
    }
}
