using ControlLibrary.Sprite;
using Photoshop;
using PhotoTestTool2.Exceptions;
using PhotoTestTool2.Experimental;
using PhotoTestTool2.Layout;
using PhotoTestTool2.Logging;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Methods.SQMethodLightEffects;
using PhotoTestTool2.PSD;
using PhotoTestTool2.SyncProcessing;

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

    public enum FlipMode
    {
        Vertical = 0,
        Horizontal = 1
    };
}
