/*
 * Plain view that flips its coordinate system so that subviews are laid out from the top-left
 * corner.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace ControlLibraryMac;

[Register(nameof(NSViewFlipped))]
public class NSViewFlipped : NSView
{
    public NSViewFlipped() : base() {}
    public NSViewFlipped(NSCoder coder) : base(coder) {}
    public NSViewFlipped(CoreGraphics.CGRect frameRect) : base(frameRect) {}
    protected NSViewFlipped(NSObjectFlag t) : base(t) {}
    protected internal NSViewFlipped(NativeHandle handle) : base(handle) {}

    /// <summary>
    /// The constructors only forward to NSView, so this override is the only change in behaviour.
    /// </summary>
    public override bool IsFlipped => true;
}
