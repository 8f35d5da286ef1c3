/*
 * Concrete class behind IPhotoshopApplication: it holds the native handle through BaseWrapper and
 * takes all its behaviour from the interface's default members. The registrar's
 * ConstructINativeObject or the static factory builds it.
 */
using System;
using CoreFoundation;
using Foundation;
using ObjCRuntime;

namespace PhotoshopScriptingBridgeBindings {
	
	internal sealed class PhotoshopApplicationWrapper : BaseWrapper, IPhotoshopApplication, INativeObject, IDisposable {
		public PhotoshopApplicationWrapper (NativeHandle handle, bool owns) : 
				base (handle, owns)
		{
		}

		static PhotoshopApplicationWrapper ()
		{
			GC.KeepAlive (null);
		}
		
		public static INativeObject _Xamarin_ConstructINativeObject (ObjCRuntime.NativeHandle nativeHandle, bool owns)
		{
			return new PhotoshopApplicationWrapper (nativeHandle, owns);
		}
	}
}
