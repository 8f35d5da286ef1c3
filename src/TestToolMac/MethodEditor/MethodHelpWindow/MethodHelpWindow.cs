/*
 * An NSPanel registered as "MethodHelpWindow", with the native-handle and nib-decoding
 * constructors the Objective-C runtime needs; AwakeFromNib adds nothing beyond the base call.
 */
using System.CodeDom.Compiler;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.MethodEditor.MethodHelpWindow
{
    [Register ("MethodHelpWindow")]
    public class MethodHelpWindow : AppKit.NSPanel
    {
        public MethodHelpWindow(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public MethodHelpWindow(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
