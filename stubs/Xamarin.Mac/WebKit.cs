// Stand-in for Xamarin.Mac's WebKit as the method help window calls it: a web view that loads a file URL
// (printed on standard output) and tells its navigation delegate, as a page that loads does. There is no
// web engine: nothing is rendered, and scripts are not run (their completion gets an error saying so).
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace WebKit;

public enum WKNavigationType : long { LinkActivated = 0, FormSubmitted = 1, BackForward = 2, Reload = 3, FormResubmitted = 4, Other = -1 }

public enum WKNavigationActionPolicy : long { Cancel = 0, Allow = 1 }

public class WKNavigation : NSObject
{
}

public class NSUrlRequest : NSObject
{
    public NSUrlRequest(NSUrl url) => Url = url;
    public NSUrl Url { get; }
}

public class WKNavigationAction : NSObject
{
    internal WKNavigationAction(NSUrlRequest request, WKNavigationType type)
    {
        Request = request;
        NavigationType = type;
    }

    public NSUrlRequest Request { get; }
    public WKNavigationType NavigationType { get; }
}

public interface IWKNavigationDelegate : INativeObject, IDisposable
{
}

public class WKNavigationDelegate : NSObject, IWKNavigationDelegate
{
    public WKNavigationDelegate() { }
    protected WKNavigationDelegate(NSObjectFlag t) : base(t) { }
    protected internal WKNavigationDelegate(NativeHandle handle) : base(handle) { }

    [Export("webView:decidePolicyForNavigationAction:decisionHandler:")]
    public virtual void DecidePolicy(WKWebView webView, WKNavigationAction navigationAction, Action<WKNavigationActionPolicy> decisionHandler) =>
        decisionHandler(WKNavigationActionPolicy.Allow);
    [Export("webView:didFinishNavigation:")]
    public virtual void DidFinishNavigation(WKWebView webView, WKNavigation navigation) { }
    [Export("webView:didFailNavigation:withError:")]
    public virtual void DidFailNavigation(WKWebView webView, WKNavigation navigation, NSError error) { }
}

public class WKWebView : NSView
{
    public WKWebView() { }
    public WKWebView(CGRect frame) : base(frame) { }
    public WKWebView(NSCoder coder) : base(coder) { }
    protected WKWebView(NSObjectFlag t) : base(t) { }
    protected internal WKWebView(NativeHandle handle) : base(handle) { }

    public IWKNavigationDelegate? NavigationDelegate { get; set; }
    public NSUrl? Url { get; private set; }
    public bool IsLoading { get; private set; }

    /// <summary>Loads a file: the navigation delegate decides on it, then hears that it finished (or failed,
    /// when the file is missing), on the main thread's queue as a page load ends.</summary>
    public WKNavigation LoadFileUrl(NSUrl url, NSUrl readAccessUrl)
    {
        var navigation = new WKNavigation();
        IsLoading = true;
        BeginInvokeOnMainThread(() =>
        {
            var action = new WKNavigationAction(new NSUrlRequest(url), WKNavigationType.Other);
            var policy = WKNavigationActionPolicy.Allow;
            if (NavigationDelegate is NSObject d)
                Dispatch.Send(d, "webView:decidePolicyForNavigationAction:decisionHandler:", this, action, new Action<WKNavigationActionPolicy>(p => policy = p));
            IsLoading = false;
            if (policy != WKNavigationActionPolicy.Allow) return;
            Url = url;
            Headless.Print($"[web] {url.Path}");
            if (NavigationDelegate is not NSObject target) return;
            if (url.IsFileUrl && File.Exists(url.Path))
                Dispatch.Send(target, "webView:didFinishNavigation:", this, navigation);
            else
                Dispatch.Send(target, "webView:didFailNavigation:withError:", this, navigation,
                    new NSError(NSError.CocoaErrorDomain, 260, new NSDictionary(NSError.LocalizedDescriptionKey, new NSString($"The file “{url.LastPathComponent}” couldn’t be opened because there is no such file."))));
        });
        return navigation;
    }

    /// <summary>Scripts are not run here: the completion gets no result and an error.</summary>
    public void EvaluateJavaScript(string javascript, Action<NSObject?, NSError?>? completionHandler) =>
        completionHandler?.Invoke(null, new NSError(new NSString("WKErrorDomain"), 4,
            new NSDictionary(NSError.LocalizedDescriptionKey, new NSString("JavaScript is not run: there is no web engine here."))));
}
