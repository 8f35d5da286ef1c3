/*
 * Exposes an NSWindow subclass to the Objective-C runtime, adding no behavior of its own.
 */
using Foundation;
using AppKit;

namespace TestToolMac.NoMetaEditor;

[Register("NoMetaEditor")]
public class NoMetaEditor : NSWindow
{
    public NoMetaEditor (ObjCRuntime.NativeHandle handle) : base (handle)
    {
    }

    /// <summary>
    /// Runs when the window is unarchived from an interface file.
    /// </summary>
    [Export ("initWithCoder:")]
    public NoMetaEditor (NSCoder coder) : base (coder)
    {
    }

    public override void AwakeFromNib ()
    {
        base.AwakeFromNib ();
    }
}
