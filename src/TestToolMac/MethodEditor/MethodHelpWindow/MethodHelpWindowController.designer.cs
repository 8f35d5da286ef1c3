using AppKit;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using TestToolMac.CocoaUtils;
using WebKit;

namespace TestToolMac.MethodEditor.MethodHelpWindow
{
    [Register("MethodHelpWindowController")]
    public partial class MethodHelpWindowController : NSGaTrackedWindowController, INSTextFinderBarContainer
    {
        #region Constructors

        public MethodHelpWindowController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public MethodHelpWindowController(NSCoder coder) : base(coder)
        {
        }

        public MethodHelpWindowController() : base("MethodHelpWindow")
        {
        }

        #endregion

        //strongly typed window accessor
        public new MethodHelpWindow Window
        {
            get
            {
                return (MethodHelpWindow)base.Window;
            }
        }

        internal void ShowWindow(NSObject sender, string helpAnchor)
        {
            anchor = helpAnchor;
            ShowWindow(sender);

            if (isCompleted)
            {
                webView.EvaluateJavaScript(NavigationDelegate.GetNavigationJsString(anchor), (_, e) =>
                    {
                        AssertJsError(e);
                    });
            }
        }

        public override void WindowDidLoad()
        {
            // hack page
            var navigationDelegate = new NavigationDelegate(anchor);
            navigationDelegate.DocumentComplete += NavigationDelegate_DocumentComplete;
            webView.NavigationDelegate = navigationDelegate;

            url = GetManPageUrl();
            webView.LoadFileUrl(url, url.RemoveLastPathComponent());


            Window.WorksWhenModal = true;
            Window.Level = NSWindowLevel.Status;

            textFinder = new NSTextFinder();
            webViewNonEditableProxy = new WkWebViewNonEditableProxy(webView);
            textFinder.Client = webViewNonEditableProxy;
            textFinder.FindBarContainer = this;
        }

        private void NavigationDelegate_DocumentComplete(object sender, EventArgs e)
        {
            webView.Hidden = false;
            progressIndicator.Hidden = true;
            isCompleted = true;
        }

        //Shows the content of the docs folder.
        private static NSUrl GetManPageUrl()
        {
            string folderName = PhotoTestTool2.Properties.StringResources.FiltersHtmlFolderName;
            return NSUrl.FromFilename(PhotoTestTool2.Core.FileResourcesPathResolver.Resolve("site", folderName, "filters.html"));
        }

        [Conditional("DEBUG")]
        private static void AssertJsError(NSError e)
        {
        }


        #region INSTextFinderBarContainer

        public NSView FindBarView
        {
            get => findBarView;
            set
            {
                findBarView = value;
                FindBarVisible = true;
            }
        }

        public void FindBarViewDidChangeHeight()
        {
        }

        public bool FindBarVisible
        {
            get => findBarVisible;
            set
            {
                findBarVisible = value;

                var findBarView = FindBarView;
                if (findBarView is null)
                    return;

                if (value)
                {
                    var content = Window.ContentView;
                    if (content is not null)
                    {
                        findBarView.TranslatesAutoresizingMaskIntoConstraints = false;
                        content.AddSubview(findBarView);
                        findBarConstraints = new []
                            {
                                findBarView.TopAnchor.ConstraintEqualTo(content.TopAnchor),
                                findBarView.LeadingAnchor.ConstraintEqualTo(content.LeadingAnchor),
                                findBarView.TrailingAnchor.ConstraintEqualTo(content.TrailingAnchor),
                            };
                        NSLayoutConstraint.ActivateConstraints(findBarConstraints);
                    }
                }
                else
                {
                    if (findBarConstraints is object)
                    {
                        findBarView.TranslatesAutoresizingMaskIntoConstraints = true;
                        NSLayoutConstraint.DeactivateConstraints(findBarConstraints);
                        findBarConstraints = null;
                    }
                    findBarView.RemoveFromSuperview();
                }

                var firstResponder = value ? FindBarView : webView;
                Window.MakeFirstResponder(firstResponder);
            }
        }

        private string PerformTextFinderActionExportName => performTextFinderActionExportName ??= this.GetExportName(x => x.PerformTextFinderAction(default));

        [Export("performTextFinderAction:")]
        public void PerformTextFinderAction(NSObject sender)
        {
            if (sender is NSMenuItem menuItem)
            {
                textFinder.PerformAction((NSTextFinderAction)menuItem.Tag);
            }
        }

        public override bool RespondsToSelector(Selector sel)
        {
            if (sel?.Name == PerformTextFinderActionExportName)
                return true;

            return base.RespondsToSelector(sel);
        }

        #endregion

        #region Outlets

        [Outlet]
        NSProgressIndicator progressIndicator { get; set; }


        [Outlet]
        WKWebView webView { get; set; }

        #endregion

        void ReleaseDesignerOutlets()
        {
            if (progressIndicator != null)
            {
                progressIndicator.Dispose();
                progressIndicator = null;
            }

            if (webView != null)
            {
                webView.Dispose();
                webView = null;
            }
        }

        #region Inner classes

        // WKNavigationDelegate
        internal partial class NavigationDelegate : WKNavigationDelegate
        {
            public NavigationDelegate(string anchor)
            {
                this.anchor = anchor;
            }

            public event EventHandler DocumentComplete;

            public override void DecidePolicy(WKWebView webView, WKNavigationAction navigationAction, Action<WKNavigationActionPolicy> decisionHandler)
            {
                if (navigationAction.NavigationType == WKNavigationType.LinkActivated)
                {
                    var url = navigationAction.Request.Url;
                    if (!string.IsNullOrEmpty(url.Host))
                    {
                        // don't follow link and open browser
                        decisionHandler(WKNavigationActionPolicy.Cancel);
                        NSWorkspace.SharedWorkspace.OpenUrl(url);
                        return;
                    }
                }
                decisionHandler(WKNavigationActionPolicy.Allow);
            }

            #region actions

            public override void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
            {
                HackPage(webView);
            }

            #endregion

            #region private methods

            private void HackPage(WKWebView webView)
            {
                var macHackJsString = File.ReadAllText(PhotoTestTool2.Core.FileResourcesPathResolver.Resolve("MethodEditor", "MethodHelpWindow", "macHack.js"));
                var domainName = $"{PhotoTestTool2.Properties.StringResources.WebControl_DocumentationDomain}/";

                macHackJsString = macHackJsString.Replace("%domain%", domainName);

                webView.EvaluateJavaScript(macHackJsString, (_, e) =>
                {

                    var functionsToAddString = File.ReadAllText(PhotoTestTool2.Core.FileResourcesPathResolver.Resolve("site", "testtool_hacks", "fixjs.js"));
                    
                    functionsToAddString += GetNavigationJsString(anchor);

                    webView.EvaluateJavaScript(functionsToAddString,
                        (_, e) =>
                        {
                            DocumentComplete?.Invoke(this, EventArgs.Empty);
                        }
                    );
                });

            }
            public static string GetNavigationJsString(string anchor)
            {
                return $";\nshowInfo('{EscapeJsString(anchor)}', '{EscapeJsString(PhotoTestTool2.Properties.StringResources.WebControl_ShowInfo_NoDocumentation)}');";
            }

            private static string EscapeJsString(string value)
            {
                return value?.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
            }
            #endregion
        }

        internal sealed partial class WkWebViewNonEditableProxy : NSObject, INSTextFinderClient
        {
            public WkWebViewNonEditableProxy(WKWebView webView) => this.webView = webView;

            public bool Editable => false;

            [Export("forwardingTargetForSelector:")]
            public NSObject ForwardingTargetForSelector(Selector sel) => webView;

            public override bool RespondsToSelector(Selector sel)
            {
                if (sel?.Name == "isEditable")
                    return true;
                return webView.RespondsToSelector(sel);
            }
        }
        #endregion
    }
}
