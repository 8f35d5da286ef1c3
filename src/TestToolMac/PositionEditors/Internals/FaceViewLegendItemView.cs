/*
 * An AppKit view that the Objective-C runtime can create from a native handle or from archived
 * interface data, running the same initialization either way.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.PositionEditors.Internals
{
	[Register("FaceViewLegendItemView")]
	public class FaceViewLegendItemView : NSView
	{
		public FaceViewLegendItemView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public FaceViewLegendItemView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		void Initialize()
		{
		}
	}
}
