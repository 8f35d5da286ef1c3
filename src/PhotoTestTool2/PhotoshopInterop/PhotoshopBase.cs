/*
 * Declares a document's timeline type (none, frame animation or video timeline) and a flip
 * direction.
 */
using ControlLibrary.Sprite;
using Photoshop;
using PhotoTestTool2.Logging;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.PhotoshopInterop
{

    public enum TimelineType
    {
        /// <summary>
        /// No animation
        /// </summary>
        NONE,
        FRAME_ANIMATION,
        VIDEO_TIMELINE,
    }

    /// <summary>
    /// Vertical is 0 and so is the default FlipMode.
    /// </summary>
    public enum FlipMode
    {
        Vertical = 0,
        Horizontal = 1
    };
}
