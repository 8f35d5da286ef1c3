// Stands in for PhotoshopScriptingBridgeBindings (bgen output that calls the Objective-C runtime):
// Photoshop's scripting interface as ScriptingBridge sees it, with what JSXPluginConnectionMac calls. The message goes
// through the ScriptingBridge stand-in to the running Photoshop (Host/PhotoshopHost).
using Foundation;
using ObjCRuntime;

namespace PhotoshopScriptingBridgeBindings;

public interface IPhotoshopApplication : INativeObject, IDisposable
{
    [Export("doJavascript:withArguments:showDebugger:")]
    string DoJavascript(string jsx, NSObject nill, psE940 showDebugger) =>
        (string)Messaging.Send(this, "doJavascript:withArguments:showDebugger:", jsx, nill, (int)showDebugger)!;
}

public static class PhotoshopApplication_Extensions
{
    public static string DoJavascript(this IPhotoshopApplication This, string jsx, NSObject nill, psE940 showDebugger) =>
        This.DoJavascript(jsx, nill, showDebugger);
}

public enum psE940 : int
{
    psE940Never = 1315272306, // 'Nevr'
    Never = psE940Never,
}
