/*
 * Offers the same Photoshop calls as extension methods on IPhotoshopApplication, with the property
 * getters renamed GetVersion, GetCurrentTool and GetSystemInformation. Each method repeats the
 * body of the matching helper in the interface. It reads the handle through INativeObject, sends
 * the selector, converts the result and keeps This alive across the call.
 */
using System;
using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace PhotoshopScriptingBridgeBindings {
	
	public static class PhotoshopApplication_Extensions {
		
		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public static void Quit (this IPhotoshopApplication This)
		{
			ApiDefinition.Messaging.void_objc_msgSend (((INativeObject) This).Handle, Selector.GetHandle("quit"));
			GC.KeepAlive (This);
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public static NSArray<Foundation.NSUrl> PhotoshopOpenDialog (this IPhotoshopApplication This)
		{
			// false tells GetNSObject that the caller holds no reference of its own to the
			// returned array.
			NSArray<Foundation.NSUrl> ret = Runtime.GetNSObject<NSArray<Foundation.NSUrl>> (ApiDefinition.Messaging.NativeHandle_objc_msgSend (((INativeObject) This).Handle, Selector.GetHandle("PhotoshopOpenDialog")), false);
			GC.KeepAlive (This);
			return ret!;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public static string DoJavascript (this IPhotoshopApplication This, string jsx, NSObject nill, psE940 showDebugger)
		{
                        // As in the interface helper, jsx is checked for null while nill is not.
                        if (jsx is null)
                                ObjCRuntime.ThrowHelper.ThrowArgumentNullException (nameof (jsx));
			NativeHandle arg2 = nill.GetHandle ();
			NativeHandle arg1 = CFString.CreateNative (jsx);
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend_NativeHandle_NativeHandle_int (((INativeObject) This).Handle, Selector.GetHandle("doJavascript:withArguments:showDebugger:"), arg1, arg2, (int) showDebugger), false);
			GC.KeepAlive (This);
			GC.KeepAlive (nill);
			// Releasing the native string after the send and the KeepAlive calls keeps it valid
			// for the whole native call.
			CFString.ReleaseNative (arg1);
			return ret!;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public static string GetVersion (this IPhotoshopApplication This)
		{
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend (((INativeObject) This).Handle, Selector.GetHandle("version")), false);
			GC.KeepAlive (This);
			return ret!;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public static string GetCurrentTool (this IPhotoshopApplication This)
		{
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend (((INativeObject) This).Handle, Selector.GetHandle("currentTool")), false);
			GC.KeepAlive (This);
			return ret!;
		}

		[BindingImpl (BindingImplOptions.GeneratedCode | BindingImplOptions.Optimizable)]
		public static string GetSystemInformation (this IPhotoshopApplication This)
		{
			string ret = CFString.FromHandle (ApiDefinition.Messaging.NativeHandle_objc_msgSend (((INativeObject) This).Handle, Selector.GetHandle("systemInformation")), false);
			GC.KeepAlive (This);
			return ret!;
		}
	}
}
