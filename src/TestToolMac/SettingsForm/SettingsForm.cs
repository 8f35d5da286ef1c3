/*
 * Managed NSWindow subclass registered with the Objective-C runtime, so a settings window from an
 * interface file becomes this type.
 */
using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;

namespace TestToolMac.SettingsForm
{
	[Register ("SettingsForm")]
	public class SettingsForm : NSWindow
	{
		public SettingsForm (NativeHandle handle) : base (handle)
		{
		}

		/// <summary>
		/// Runs when the window is decoded from an archived interface file.
		/// </summary>
		[Export ("initWithCoder:")]
		public SettingsForm (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
	}
}
