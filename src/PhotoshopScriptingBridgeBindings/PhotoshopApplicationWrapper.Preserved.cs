/*
 * Wraps a native object handle as an IPhotoshopApplication by passing the handle and ownership
 * flag to BaseWrapper, with a static factory that builds the same wrapper.
 */
using System;
using ObjCRuntime;

namespace PhotoshopScriptingBridgeBindings {
	internal sealed class PhotoshopApplicationWrapper : BaseWrapper, IPhotoshopApplication {
		public PhotoshopApplicationWrapper (ObjCRuntime.NativeHandle handle, bool owns) : base (handle, owns)
		{
		}
		static PhotoshopApplicationWrapper ()
		{
			GC.KeepAlive (null);
		}

		/// <summary>
		/// Conditional Preserve keeps this factory through linking whenever the class itself is
		/// kept.
		/// </summary>
		[Preserve(Conditional = true)]
		public static INativeObject? _Xamarin_ConstructINativeObject (NativeHandle nativeHandle, bool owns)
		{
			return new PhotoshopApplicationWrapper (nativeHandle, owns);
		}
	}
}
