/*
 * Registers the splash window class with the Objective-C runtime, so interface files can create it
 * as this managed type.
 */
using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;

namespace TestToolMac.SplashScreen
{
	[Register ("SplashScreen")]
	public class SplashScreen : NSWindow
	{
		/// <summary>
		/// Wraps an existing native window object.
		/// </summary>
		public SplashScreen (NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public SplashScreen (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
	}
}
