using System.CodeDom.Compiler;
using Foundation;
using AppKit;
using ObjCRuntime;
using CoreGraphics;
using SystemDialogs;
using CocoaUtils;

namespace TestToolMac.RestoreDocuments
{
	[Register ("RestoreDocumentsWindow")]
	public class RestoreDocumentsWindow : AppKit.NSWindow
	{
		public RestoreDocumentsWindow (NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public RestoreDocumentsWindow (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
