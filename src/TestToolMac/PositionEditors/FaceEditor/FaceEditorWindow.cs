/*
 * Binds a native window class name to managed code, with the handle and coder constructors the
 * runtime uses to create it from a nib.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.PositionEditors.FaceEditor;

[Register ("FaceEditorWindow")]
public class FaceEditorWindow : NSWindow {
	public FaceEditorWindow (NativeHandle handle) : base (handle)
	{
	}

	[Export ("initWithCoder:")]
	public FaceEditorWindow (NSCoder coder) : base (coder)
	{
	}

	public override void AwakeFromNib()
	{
		base.AwakeFromNib();
	}
}
