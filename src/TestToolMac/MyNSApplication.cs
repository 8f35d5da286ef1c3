/*
 * A custom NSApplication that forwards Objective-C exceptions to analytics. It catches exceptions
 * marshaled into managed code through a runtime event subscribed when the run loop starts, and
 * exceptions AppKit reports, which then go on to the default handling.
 */
using System;
using PhotoTestTool2.GoogleAnalytics;
using AppKit;
using ObjCRuntime;
using Foundation;
using System.Linq;

namespace TestToolMac
{
	[Register("MyNSApplication")]
	public class MyNSApplication : NSApplication
	{
		#region Constructors

		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public MyNSApplication(NSCoder coder) : base(coder) { }
		protected MyNSApplication(NSObjectFlag t) : base(t) { }
		protected internal MyNSApplication(NativeHandle handle) : base(handle) { }

		#endregion

		public override void Run()
		{
			// Subscribed before base.Run, which runs the event loop, so the handler covers
			// exceptions raised while the app is running.
			Runtime.MarshalObjectiveCException += RuntimeOnMarshalObjectiveCException;

			base.Run();
		}

		static void RuntimeOnMarshalObjectiveCException(object sender, MarshalObjectiveCExceptionEventArgs args)
		{
			SendExceptionToGa(args.Exception, true);
		}

		public override void ReportException(NSException theException)
		{
			SendExceptionToGa(theException);
			base.ReportException(theException);
		}

		static void SendExceptionToGa(NSException exception, bool fromMarshal = false)
		{
			// The flag in the name tells the two reporting paths apart.
			string name = $"{exception.Name} (from MarshalObjectiveCException={fromMarshal}): {exception.Reason}";
			string description = string.Join(Environment.NewLine, exception.CallStackSymbols);
			GA.SendException(name, description, true);
		}
	}
}
