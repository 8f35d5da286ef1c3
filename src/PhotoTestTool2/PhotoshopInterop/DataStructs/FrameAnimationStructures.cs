/*
 * Holds plain data for frame animation: where pasted frames go, a frame replace type, a struct of
 * four boolean protection switches, and the tween type with localized descriptions.
 */
using Photoshop;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
    public enum AnimationPasteFramesMethod {
        BEFORE,
        AFTER,
        OVER,
        REPLACE,
    }

    public enum FrameReplaceType {
        AUTO,
        NONE,
        DISP
    }

    /// <summary>
    /// As a struct it is copied by value, and every flag starts false by default.
    /// </summary>
    public struct AnimationProtection {
        public bool unifyPosition;
        public bool unifyVisibility;
        public bool unifyEffects;
        public bool propagateFirstFrame;
    }

    public enum TweenType {
        [LocalizedDescription("TweenFormEnumPreviousFrame")]
        PREVIOUS_FRAME,
        [LocalizedDescription("TweenFormEnumNextFrame")]
        NEXT_FRAME,
        [LocalizedDescription("TweenFormEnumSelectedFrames")]
        SELECTED,

        /// <summary>
        /// TweenFrames and TweenTypes are aliases of PREVIOUS_FRAME (0) and SELECTED (2), so they
        /// compare equal to those members.
        /// </summary>
        TweenFrames = PREVIOUS_FRAME,
        TweenTypes = SELECTED,
    }
}
