using System;
using System.Linq;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Determines the actions playback mode during the image processing.
    /// </summary>
    public class ActionsPlaybackMode
    {
        /// <summary>
        /// Accelerated playback mode.
        /// </summary>
        public static readonly ActionsPlaybackMode Accelerated = new ActionsPlaybackMode(ActionsPlaybackModeType.Accelerated, pauseSeconds: 0);

        /// <summary>
        /// Step-by-step playback mode.
        /// </summary>
        public static readonly ActionsPlaybackMode StepByStep = new ActionsPlaybackMode(ActionsPlaybackModeType.StepByStep, pauseSeconds: 0);

        /// <summary>
        /// Private, so every instance comes from the two shared fields or from Pause. That keeps
        /// PauseSeconds at zero unless the type is Pause.
        /// </summary>
        private ActionsPlaybackMode(ActionsPlaybackModeType type, int pauseSeconds)
        {
            this.PlaybackModeType = type;
            this.PauseSeconds = pauseSeconds;
        }

        /// <summary>
        /// Gets the playback mode type.
        /// </summary>
        public ActionsPlaybackModeType PlaybackModeType { get; }

        /// <summary>
        /// Gets the pause time between the actions (in seconds).
        /// </summary>
        public int PauseSeconds { get; }

        /// <summary>
        /// Creates a paused playback mode.
        /// </summary>
        /// <param name="seconds">The pause length in seconds, from 1 to 60.</param>
        public static ActionsPlaybackMode Pause(int seconds)
        {
            // The accepted range is 1 to 60 inclusive. A value of 0 or 61 throws
            // ArgumentOutOfRangeException, so a Pause mode never carries a zero pause.
            ArgumentOutOfRangeException.ThrowIfLessThan(seconds, 1);
            ArgumentOutOfRangeException.ThrowIfGreaterThan(seconds, 60);

            return new ActionsPlaybackMode(ActionsPlaybackModeType.Pause, seconds);
        }
    }
}
