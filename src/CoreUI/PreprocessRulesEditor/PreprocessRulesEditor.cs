using Foundation;
using AppKit;
using ObjCRuntime;

namespace CoreUI.PreprocessRulesEditor;

/// <summary>
/// The window of the "PreprocessRulesEditor" nib, which PreprocessRulesEditorController owns
/// </summary>
[Register("PreprocessRulesEditor")]
public class PreprocessRulesEditor : NSWindow
{
	public PreprocessRulesEditor(NativeHandle handle) : base(handle)
	{
	}

	/// <summary>
	/// Called when the nib unarchives the window; the base class does all setup.
	/// </summary>
	[Export("initWithCoder:")]
	public PreprocessRulesEditor(NSCoder coder) : base(coder)
	{
	}
}
