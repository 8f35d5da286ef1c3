/*
 * Declares the NSWindow subclass registered as UpdateDialog; UpdateDialogController casts its
 * window to this type.
 */
using Foundation;
using AppKit;
using ObjCRuntime;
using System.Diagnostics.CodeAnalysis;

namespace TestToolMac.UpdateDialog
{
    [Register("UpdateDialog")]
    public class UpdateDialog : NSWindow
    {
        public UpdateDialog(NativeHandle handle) : base(handle)
        {
        }

        /// <summary>
        /// Used when AppKit decodes the window from the nib.
        /// </summary>
        [Export("initWithCoder:")]
        public UpdateDialog(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
