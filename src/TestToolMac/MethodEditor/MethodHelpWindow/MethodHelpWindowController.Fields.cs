/*
 * Fields of the method help window: the page it shows, and the find bar's view, text finder,
 * constraints and visibility. The nested navigation delegate and web view proxy each keep their
 * own anchor and web view.
 */
using AppKit;
using Foundation;
using WebKit;

namespace TestToolMac.MethodEditor.MethodHelpWindow
{
    public partial class MethodHelpWindowController
    {
        // the help anchor to show, and whether the page has been loaded and hacked
        private string anchor;
        private bool isCompleted;
        private NSUrl url;

        private NSTextFinder textFinder;
        private WkWebViewNonEditableProxy webViewNonEditableProxy;
        private NSView findBarView;
        private bool findBarVisible;
        private NSLayoutConstraint[] findBarConstraints;
        private string performTextFinderActionExportName;

        internal partial class NavigationDelegate
        {
            private readonly string anchor;
        }

        internal sealed partial class WkWebViewNonEditableProxy
        {
            private readonly WKWebView webView;
        }
    }
}
