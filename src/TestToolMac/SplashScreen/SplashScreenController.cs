/*
 * Drives the splash window: once loaded, it is centered, and Window exposes it as SplashScreen.
 */
using Foundation;
using AppKit;
using ObjCRuntime;
using CoreUI.GoogleAnalytics;

namespace TestToolMac.SplashScreen
{
	[Register ("SplashScreenController")]
	public class SplashScreenController : NSGaTrackedWindowController
	{
		#region Constructors

		public SplashScreenController (NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public SplashScreenController (NSCoder coder) : base (coder)
		{
		}

        public SplashScreenController () : base("SplashScreen")
		{
        }

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// Centering happens after base.AwakeFromNib, once Window is set.
			Window.Center ();
		}
		#endregion

		//strongly typed window accessor
		public override SplashScreen Window {
			get {
				// The cast throws InvalidCastException if the loaded window is not a SplashScreen.
				return (SplashScreen)base.Window;
			}
		}
	}
}
