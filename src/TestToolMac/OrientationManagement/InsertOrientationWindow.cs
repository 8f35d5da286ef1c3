/*
 * Declares a window class that Cocoa can create by name from a nib or archive; it adds no behavior
 * to NSWindow.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.OrientationManagement;

[Register ("InsertOrientationWindow")]
public class InsertOrientationWindow : NSWindow
{
	#region Constructors

	public InsertOrientationWindow (NativeHandle handle) : base (handle)
	{
	}

	[Export ("initWithCoder:")]
	public InsertOrientationWindow (NSCoder coder) : base (coder)
	{
	}

	public override void AwakeFromNib()
	{
		base.AwakeFromNib();
	}
    #endregion
}
