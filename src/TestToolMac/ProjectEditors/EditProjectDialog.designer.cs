using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.ProjectEditors
{
	[Register("EditProjectDialog")]
	public class EditProjectDialog : NSWindow
	{
		public EditProjectDialog(NativeHandle handle) : base(handle)
		{
		}

		[Export("initWithCoder:")]
		public EditProjectDialog(NSCoder coder) : base(coder)
		{
		}

		public override void AwakeFromNib() => base.AwakeFromNib();
	}
}
