/*
 * Wraps a ScriptingBridge application object so it can be used through the IPhotoshopApplication
 * interface.
 */
using System;
using ObjCRuntime;
using PhotoshopScriptingBridgeBindings;
using ScriptingBridge;

namespace JSXPluginConnectionMac;

public class PhotoshopApplication :
    SBApplication,
    IPhotoshopApplication,
    INativeObject,
    IDisposable
{
    /// <summary>
    /// Wraps an existing native handle by passing it unchanged to the SBApplication base.
    /// </summary>
    public PhotoshopApplication(NativeHandle handle) : base(handle) { }
}
