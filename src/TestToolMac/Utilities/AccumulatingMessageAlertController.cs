/*
 * Shows error messages in one floating panel, appending each new message to the text already
 * there. The static methods share one controller. ShowMessage reuses it while its window is open,
 * and creates and shows a new one once that window has closed. Closing is detected through the
 * window delegate's Closed event, which sets IsClosed. ShowMessage and ClearMessage run their work
 * on the main thread, while CloseAlert runs on whatever thread calls it.
 */
using AppKit;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using System;
using PhotoTestTool2.Properties;
using TestToolMac.CocoaUtils;

namespace TestToolMac.Utilities
{
	[Register ("AccumulatingMessageAlertController")]
	public class AccumulatingMessageAlertController : NSGaTrackedWindowController
	{
        /// <summary>
        /// The shared instance used by the static methods. It is replaced whenever it is null or
        /// its window has closed.
        /// </summary>
        static AccumulatingMessageAlertController alertController;
        readonly NSWinDelegate winDelegate = new NSWinDelegate();
        string _errorText = string.Empty;
        public bool IsClosed { get; private set; }
		#region Constructors

		// Called when created from unmanaged code
		public AccumulatingMessageAlertController (NativeHandle handle) : base (handle)
		{
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AccumulatingMessageAlertController (NSCoder coder) : base (coder)
		{
		}

		// Call to load from the XIB/NIB file
		public AccumulatingMessageAlertController () : base("AccumulatingMessageAlert")
		{
		}

		// Shared initialization code
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			// The window is released on close, so a closed alert is never reopened. The next
			// message builds a fresh controller instead.
			Window.ReleaseWhenClosed(true);
		}
		#endregion

		//strongly typed window accessor
		public override AccumulatingMessageAlert Window {
			get { return (AccumulatingMessageAlert)base.Window; }
		}

		public override void ShowWindow (NSObject sender)
		{
			base.ShowWindow (sender);
		}

		public override void WindowDidLoad ()
		{
            base.WindowDidLoad ();

			Window.Delegate = winDelegate;

            // Setting IsClosed here is what lets ShowMessage tell that it must create a new
            // controller.
            winDelegate.Closed += (sender, e) =>
            {
                IsClosed = true;
            };

			// Keeps the panel above normal windows and usable while a modal session is running.
			Window.FloatingPanel = true;
			Window.WorksWhenModal = true;
			Window.Level = NSWindowLevel.Floating;
		}
		/// <summary>
		/// Exposes the text to Objective-C under the name ErrorText.
		/// </summary>
		[Export ("ErrorText")]
		public string ErrorText {
			get { return _errorText; }
			set {
				this.SetProperty (ref _errorText, value);
			}
		}

		public void AddMessage(string message)
		{
			// The first message stands alone. Later ones are joined with the divider on its own
			// line, for example "A" then "B" gives "A", newline, divider, newline, "B".
			if (ErrorText == string.Empty)
			{
				ErrorText = message;
			}
			else
			{
                ErrorText = ErrorText + Environment.NewLine + StringResources.AccumulatedErrorsDivider +
                            Environment.NewLine + message;
			}

            if (ErrorTextView != null)
            {
                // Scrolls to the last character so the newest message is visible.
                var endRange = new NSRange(ErrorTextView.TextStorage.Length - 1, 1);
                ErrorTextView.ScrollRangeToVisible(endRange);
            }
		}

        public static void ShowMessage(string message)
		{
            NSApplication.SharedApplication
                         .BeginInvokeOnMainThread(() =>
                                                 {
													 bool showWindow = alertController == null || alertController.IsClosed;

													 if (showWindow)
													 {
														 alertController = new AccumulatingMessageAlertController();
													 }

													 alertController.AddMessage(message);
													 // Only a newly created controller is shown. An
													 // already open window just receives the added text.
													 if (showWindow)
													 {
														 alertController.ShowWindow(null);
													 }
				                                 });
		}

		public static void ClearMessage()
		{
            NSApplication.SharedApplication
                         .BeginInvokeOnMainThread(() =>
                                                 {
													 if (alertController != null)
													 {
														 alertController.ErrorText = string.Empty;
														 // Closing fires the delegate's Closed event, so the
														 // next ShowMessage starts a new alert.
														 alertController?.Window.Close();
													 }
				                                 });
		}

		public static void CloseAlert()
		{
			alertController?.Window.PerformClose(null);
		}

		[Outlet]
		NSTextView ErrorTextView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (ErrorTextView != null) {
				ErrorTextView.Dispose ();
				ErrorTextView = null;
			}
		}
	}
}
