/*
 * Window controller that reports a screen view and "run" and "closed" events to Google Analytics
 * through GA, under a configurable screen name. Every constructor calls Initialize, so the name is
 * set before any event can be sent. WindowDidLoad sends the screen view and the "run" event, and
 * Dispose(true) sends the "closed" event. Both events carry a tag naming the parent window's
 * controller when that controller is also tracked.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Foundation;

using PhotoTestTool2.GoogleAnalytics;

namespace CoreUI.GoogleAnalytics
{
    public class NSGaTrackedWindowController : AppKit.NSWindowController
    {
        /// <summary>
        /// Never null after construction, because Initialize and the setter both assign it.
        /// </summary>
        private string googleAnalyticsScreenName;

        [DisplayName("Screen name for Google Analytics")]
        [Description("This name will be used for events, associated with this form")]
        public string GoogleAnalyticsScreenName
        {
            get
            {
                return googleAnalyticsScreenName;
            }
            [MemberNotNull(nameof(googleAnalyticsScreenName))]
            set
            {
                // A null, empty or whitespace name falls back to the runtime type's full name, so
                // a subclass gets its own namespace-qualified name rather than this base class's.
                if (string.IsNullOrWhiteSpace(value))
                {
                    googleAnalyticsScreenName = GetType().ToString();
                    return;
                }
                googleAnalyticsScreenName = value;
            }
        }

        public bool GoogleAnalyticsEnabled { get; set; }

        #region Constructors

        public NSGaTrackedWindowController() { Initialize(); }
        public NSGaTrackedWindowController(NSCoder coder) : base(coder) { Initialize(); }
        protected NSGaTrackedWindowController(NSObjectFlag t) : base(t) { Initialize(); }
        protected internal NSGaTrackedWindowController(ObjCRuntime.NativeHandle handle) : base(handle) { Initialize(); }
        public NSGaTrackedWindowController(AppKit.NSWindow window) : base(window) { Initialize(); }
        public NSGaTrackedWindowController(string windowNibName) : base(windowNibName) { Initialize(); }
        public NSGaTrackedWindowController(string windowNibName, Foundation.NSObject owner) : base(windowNibName, owner) { Initialize(); }
        #endregion

        [MemberNotNull(nameof(googleAnalyticsScreenName))]
        private void Initialize()
        {
            GoogleAnalyticsEnabled = true;
            // Goes through the property setter, so the same fallback rule applies.
            GoogleAnalyticsScreenName = GetType().ToString();
        }

        public override void WindowDidLoad()
        {
            // The screen view and "run" event are sent before the base implementation runs.
            LogFormRun();

            base.WindowDidLoad();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only explicit disposal logs "closed"; the finalizer path (disposing false) sends
                // nothing.
                LogFormClosed();
            }
            base.Dispose(disposing);
        }

        #region private

        private string? GetTag()
        {
            // A parent window whose controller is not of this type, or no parent at all, gives a
            // null tag. For example, a parent named "Main" gives the tag "parent Main".
            if (Window.ParentWindow?.WindowController is NSGaTrackedWindowController parentController
                && parentController.GoogleAnalyticsScreenName is string parentScreenName)
            {
                return $"parent {parentScreenName}";
            }

            return null;
        }

        private void LogFormRun()
        {
            GA.SendScreenView(GoogleAnalyticsScreenName);
            GA.ScreenEvent.Send("run", GoogleAnalyticsScreenName, GetTag());
        }

        private void LogFormClosed()
        {
            GA.ScreenEvent.Send("closed", GoogleAnalyticsScreenName, GetTag());
        }
        #endregion
    }
}
