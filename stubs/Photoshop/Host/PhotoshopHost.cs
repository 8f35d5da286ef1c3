// Stands in for Photoshop itself, the application that ScriptingBridge reaches by the bundle identifier
// com.adobe.photoshop (the project's assembly metadata CFBundleIdentifier and NSPrincipalClass name this
// class). Its one scripting command the project sends, doJavascript, runs the script in Photoshop's own
// engine (ExtendScript.cs) over the object model (Dom.cs), where the JSX plug-in (JsxHostPlugIn.cs) answers
// the plug-in's event. It runs on the application's main thread, as the ScriptingBridge stand-in calls it.
// At its launch it opens the documents named by PHOTOSHOP_OPEN, as Photoshop opens the files it is started with.
using System.Runtime.InteropServices;
using Foundation;
using Jint;

namespace Photoshop.Host;

public sealed class PhotoshopHost
{
    // "General Photoshop error occurred": a script's error ends doJavascript with it.
    const int GeneralPhotoshopError = 8800;
    Engine? engine;

    public PhotoshopHost()
    {
        App = new Application();
        PlugIn = new JsxHostPlugIn(App);
        App.Actions = new ActionManager(App, PlugIn);
        // Photoshop started with files opens them: here the paths of PHOTOSHOP_OPEN, separated by ':'
        foreach (var path in (Environment.GetEnvironmentVariable("PHOTOSHOP_OPEN") ?? "").Split(':', StringSplitOptions.RemoveEmptyEntries))
            App.Open(new JsFile(path));
    }

    internal Application App { get; }
    internal JsxHostPlugIn PlugIn { get; }

    [Export("version")]
    public string Version => App.Version;

    [Export("doJavascript:withArguments:showDebugger:")]
    public string DoJavascript(string jsx, NSObject? arguments, int showDebugger)
    {
        try
        {
            return ExtendScript.Run(engine ??= ExtendScript.Create(App), jsx);
        }
        catch (ScriptError e)
        {
            throw new ExternalException($"{e.Message}\nLine: {e.Line}\n-> {e.Source}", GeneralPhotoshopError);
        }
    }
}
