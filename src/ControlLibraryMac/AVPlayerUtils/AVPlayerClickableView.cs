/*
 * Extends AVPlayerView so that clicks anywhere on it reach the view itself and are then reported
 * through AfterMouseDown after the base handling runs.
 */
using AVKit;
using Foundation;
using System;
using AppKit;
using CoreGraphics;

namespace ControlLibraryMac.AVPlayerUtils
{
    [Register("AVPlayerClickableView")]
    public class AVPlayerClickableView : AVPlayerView
    {
        public AVPlayerClickableView() : base()
        {
        }

        public AVPlayerClickableView(NSCoder coder) : base(coder)
        {
        }

        public AVPlayerClickableView(CGRect frameRect) : base(frameRect)
        {
        }

        protected AVPlayerClickableView(NSObjectFlag t) : base(t)
        {
        }

        protected internal AVPlayerClickableView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        public override NSView HitTest(CGPoint aPoint)
        {
            var v = base.HitTest(aPoint);
            // Any hit inside, including on the player's controls or subviews, is redirected to
            // this view so its MouseDown receives it; points outside stay null.
            return v == null ? null : this;

        }
        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            this.AfterMouseDown?.Invoke(this, theEvent);
        }
        public event EventHandler<NSEvent> AfterMouseDown;
    }
}
