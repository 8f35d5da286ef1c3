/*
 * Declares the Photoshop application scripting interface with default members, so any
 * INativeObject that implements it can send the application's selectors. Each public member
 * forwards to an internal static helper. The helper sends one selector to This.Handle through a
 * Messaging entry point, turns the returned handle into a managed string or array, and then calls
 * GC.KeepAlive. The static constructor carries DynamicDependency attributes naming every member,
 * which keeps those members present when the assembly is trimmed.
 */
using System;
using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace PhotoshopScriptingBridgeBindings {
	/// <summary>
	/// These attributes describe every protocol member to the runtime by name, selector and types.
	/// All of them are optional, so the native object need not implement them.
	/// </summary>
	[ProtocolMember (IsRequired = false, IsProperty = false, IsStatic = false, Name = "Quit", Selector = "quit")]
	[ProtocolMember (IsRequired = false, IsProperty = false, IsStatic = false, Name = "PhotoshopOpenDialog", Selector = "PhotoshopOpenDialog", ReturnType = typeof (NSArray<Foundation.NSUrl>))]
	[ProtocolMember (IsRequired = false, IsProperty = false, IsStatic = false, Name = "DoJavascript", Selector = "doJavascript:withArguments:showDebugger:", ReturnType = typeof (string), ParameterType = new Type [] { typeof (string), typeof (NSObject), typeof (psE940) }, ParameterByRef = new bool [] { false, false, false })]
	[ProtocolMember (IsRequired = false, IsProperty = true, IsStatic = false, Name = "Version", Selector = "version", PropertyType = typeof (string), GetterSelector = "version", ArgumentSemantic = ArgumentSemantic.None)]
	[ProtocolMember (IsRequired = false, IsProperty = true, IsStatic = false, Name = "CurrentTool", Selector = "currentTool", PropertyType = typeof (string), GetterSelector = "currentTool", ArgumentSemantic = ArgumentSemantic.None)]
	[ProtocolMember (IsRequired = false, IsProperty = true, IsStatic = false, Name = "SystemInformation", Selector = "systemInformation", PropertyType = typeof (string), GetterSelector = "systemInformation", ArgumentSemantic = ArgumentSemantic.None)]
	public interface IPhotoshopApplication : INativeObject, IDisposable {
		
		[OptionalMember]
		[Export ("quit")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public void Quit ()
		{
			_Quit (this);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		internal static void _Quit (IPhotoshopApplication This)
		{
			ApiDefinition.Messaging.void_objc_msgSend (This.Handle, Selector.GetHandle("quit"));
			// Keeps the managed object reachable until the native call has returned, so a
			// finalizer cannot release the handle while it is still in use.
			GC.KeepAlive (This);
		}
		
		[OptionalMember]
		[Export ("PhotoshopOpenDialog")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public NSArray<Foundation.NSUrl> PhotoshopOpenDialog ()
		{
			return _PhotoshopOpenDialog (this);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		internal static NSArray<Foundation.NSUrl> _PhotoshopOpenDialog (IPhotoshopApplication This)
		{
			// false tells GetNSObject that the caller holds no reference of its own to the
			// returned array. The trailing ! only silences the nullable warning, so a null result
			// still comes back as null.
			NSArray<Foundation.NSUrl> ret = Runtime.GetNSObject<NSArray<Foundation.NSUrl>> (ApiDefinition.Messaging.NativeHandle_objc_msgSend (This.Handle, Selector.GetHandle("PhotoshopOpenDialog")), false);
			GC.KeepAlive (This);
			return ret!;
		}

		[OptionalMember]
		[Export ("doJavascript:withArguments:showDebugger:")]
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public string DoJavascript (string jsx, NSObject nill, psE940 showDebugger)
		{
			return _DoJavascript (this, jsx, nill, showDebugger);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		internal static string _DoJavascript (IPhotoshopApplication This, string jsx, NSObject nill, psE940 showDebugger)
		{
			// Only jsx is checked for null; nill goes straight to GetHandle.
			if (jsx is null)
				ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (jsx));
			NativeHandle arg2 = nill.GetHandle ();
			// CreateNative allocates a native string that must outlive the send, so it is released
			// only after the call completes.
			NativeHandle arg1 = CFString.CreateNative (jsx);
			// The enum travels as its int value, and FromHandle with false converts the returned
			// string without releasing it.
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend_NativeHandle_NativeHandle_int (This.Handle, Selector.GetHandle("doJavascript:withArguments:showDebugger:"), arg1, arg2, (int) showDebugger), false);
			GC.KeepAlive (This);
			GC.KeepAlive (nill);
			CFString.ReleaseNative (arg1);
			return ret!;
		}

		// Each attribute names a member by name or signature, so keeping this type keeps those
		// members too. The constructor body itself has no effect.
		[System.Diagnostics.CodeAnalysis.DynamicDependency("CurrentTool")]
		[System.Diagnostics.CodeAnalysis.DynamicDependency("DoJavascript(System.String,Foundation.NSObject,PhotoshopScriptingBridgeBindings.psE940)")]
		[System.Diagnostics.CodeAnalysis.DynamicDependency("PhotoshopOpenDialog()")]
		[System.Diagnostics.CodeAnalysis.DynamicDependency("Quit()")]
		[System.Diagnostics.CodeAnalysis.DynamicDependency("SystemInformation")]
		[System.Diagnostics.CodeAnalysis.DynamicDependency("Version")]
		[BindingImpl (BindingImplOptions.GeneratedCode |BindingImplOptions.Optimizable)]
		static IPhotoshopApplication () 
		{
			GC.KeepAlive (null);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[OptionalMember]
		public string Version {
			[Export ("version")]
			get {
				return _GetVersion (this);
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		internal static string _GetVersion (IPhotoshopApplication This)
		{
			// FromHandle with false copies the returned string without releasing its handle; the
			// other string getters below do the same.
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend (This.Handle, Selector.GetHandle("version")), false);
			GC.KeepAlive (This);
			return ret!;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[OptionalMember]
		public string CurrentTool {
			[Export ("currentTool")]
			get {
				return _GetCurrentTool (this);
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		internal static string _GetCurrentTool (IPhotoshopApplication This)
		{
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend (This.Handle, Selector.GetHandle("currentTool")), false);
			GC.KeepAlive (This);
			return ret!;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		[OptionalMember]
		public string SystemInformation {
			[Export ("systemInformation")]
			get {
				return _GetSystemInformation (this);
			}
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		internal static string _GetSystemInformation (IPhotoshopApplication This)
		{
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend (This.Handle, Selector.GetHandle("systemInformation")), false);
			GC.KeepAlive (This);
			return ret!;
		}
	}
}
