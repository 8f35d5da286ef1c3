/*
 * Window class that only passes construction and nib loading to NSWindow, adding no behavior of
 * its own.
 */
using Foundation;
using AppKit;

namespace TestToolMac.GradientColorEditor
{
	public partial class GradientColorEditor : NSWindow
	{
		public GradientColorEditor (ObjCRuntime.NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public GradientColorEditor (global::Foundation.NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
	}
}
