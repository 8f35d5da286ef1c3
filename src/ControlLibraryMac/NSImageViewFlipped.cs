/*
 * Image view that flips its coordinate system and otherwise forwards every constructor unchanged
 * to NSImageView.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace ControlLibraryMac;

[Register(nameof(NSImageViewFlipped))]
public class NSImageViewFlipped : NSImageView
{
    public NSImageViewFlipped() : base() {}
    public NSImageViewFlipped(NSCoder coder) : base(coder) {}
    public NSImageViewFlipped(CoreGraphics.CGRect frameRect) : base(frameRect) {}
    protected NSImageViewFlipped(NSObjectFlag t) : base(t) {}
    protected internal NSImageViewFlipped(NativeHandle handle) : base(handle) {}

    /// <summary>
    /// Returning true puts the origin at the top-left, with y growing downward.
    /// </summary>
    public override bool IsFlipped => true;
}
