/*
 * Window class the emotions editor XIB binds to. It passes native handles and coders to NSWindow
 * and adds no behaviour of its own.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.EmotionsEditor
{
	[Register("EmotionsEditor")]
	public class EmotionsEditor : NSWindow
	{
		public EmotionsEditor(NativeHandle handle) : base (handle) {
		}

		[Export ("initWithCoder:")]
		public EmotionsEditor (NSCoder coder) : base (coder) {
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		void ReleaseDesignerOutlets()
		{
		}
	}
}
