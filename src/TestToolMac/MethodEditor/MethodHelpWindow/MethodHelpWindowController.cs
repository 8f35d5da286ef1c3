using AppKit;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.Core;
using Svg;
using WebKit;
namespace TestToolMac.MethodEditor.MethodHelpWindow
{
    public partial class MethodHelpWindowController
    {
        // native wkWebView's find actions do not work, since it is just a proxy-hack so we just told textFinder to mark it as NonEditable  
    }
}
