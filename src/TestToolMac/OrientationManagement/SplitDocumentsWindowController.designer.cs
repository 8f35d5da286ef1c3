using Foundation;
using System.CodeDom.Compiler;
using AppKit;
using ObjCRuntime;

namespace TestToolMac.OrientationManagement
{
	[Register ("SplitDocumentsWindow")]
	public class SplitDocumentsWindow : NSWindow
	{
		public SplitDocumentsWindow (NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public SplitDocumentsWindow (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
	}
}
