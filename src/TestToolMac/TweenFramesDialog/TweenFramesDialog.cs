/*
 * Declares the NSWindow subclass registered with the Objective-C runtime as TweenFramesDialog, so
 * a window defined in a nib can be created as this type.
 */
using Foundation;
using ObjCRuntime;
using AppKit;
using System.Diagnostics.CodeAnalysis;
using SystemDialogs;

namespace TestToolMac.TweenFramesDialog
{
    [Register("TweenFramesDialog")]
    public class TweenFramesDialog : NSWindow
    {
        public TweenFramesDialog(NativeHandle handle) : base(handle)
        {
        }

        /// <summary>
        /// Called when the window is decoded from the nib.
        /// </summary>
        [Export("initWithCoder:")]
        public TweenFramesDialog(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
