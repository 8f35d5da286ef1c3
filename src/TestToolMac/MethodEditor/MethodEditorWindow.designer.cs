using System;
using Foundation;
using System.CodeDom.Compiler;
using ObjCRuntime;

namespace TestToolMac.MethodEditor
{
    [Register("MethodListEditor")]
    public class MethodListEditor : AppKit.NSWindow
    {
        public MethodListEditor(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public MethodListEditor(NSCoder coder) : base(coder)
        {
        }

        public Func<AppKit.NSEvent, bool> PerformKey { get; set; }

        public override bool PerformKeyEquivalent(AppKit.NSEvent theEvent)
        {
            bool res = false;
            
            if (PerformKey != null)
            {
                res = PerformKey(theEvent);
            }

            res |= base.PerformKeyEquivalent(theEvent);

            return res;
        }
    }
}
