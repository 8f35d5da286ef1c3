using Foundation;
using AppKit;
using TestToolMac.Core;

namespace TestToolMac.NoMetaEditor;

[Register("NoMetaEditor")]
public class NoMetaEditor : NSWindow
{
    public NoMetaEditor (ObjCRuntime.NativeHandle handle) : base (handle)
    {
    }

    [Export ("initWithCoder:")]
    public NoMetaEditor (NSCoder coder) : base (coder)
    {
    }

    public override void AwakeFromNib ()
    {
        base.AwakeFromNib ();
    }
}
