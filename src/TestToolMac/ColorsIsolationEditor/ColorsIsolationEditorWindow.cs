/*
 * Declares an Objective-C registered NSWindow subclass whose constructors and nib wake-up only
 * pass through to the base window.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.ColorsIsolationEditor;

[Register("ColorsIsolationEditor")]
public class ColorsIsolationEditor : NSWindow
{
	[Export("initWithCoder:")]
	public ColorsIsolationEditor(NSCoder coder) : base(coder)
	{
	}

	public ColorsIsolationEditor(NativeHandle handle) : base(handle)
	{
	}

	public override void AwakeFromNib()
	{
		base.AwakeFromNib();
	}
}
