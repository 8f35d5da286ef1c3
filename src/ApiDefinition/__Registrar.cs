/*
 * Connects managed code to Objective-C for the Photoshop scripting binding. Messaging declares
 * typed entry points into objc_msgSend and objc_msgSendSuper, and __Registrar__ answers the
 * runtime's type questions from a fixed table. The table knows two types: the
 * IPhotoshopApplication interface with id 0 and PhotoshopApplicationWrapper with id 1. It pairs
 * the interface with the wrapper, so an object seen only as the interface can be built as the
 * wrapper.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;
using CoreFoundation;

#pragma warning disable CS8981 // The case '__Registrar__' only differs on cases

namespace ApiDefinition {
	internal static class Messaging {
		internal const string LIBOBJC_DYLIB = "/usr/lib/libobjc.dylib";
		
		/// <summary>
		/// Each declaration binds the same native symbol with a different managed signature. The
		/// caller must pick the one whose argument and return types match the method being sent,
		/// because the native symbol does not check them.
		/// </summary>
		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public unsafe static extern nint IntPtr_objc_msgSend (nint receiever, nint selector);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public unsafe static extern nint IntPtr_objc_msgSendSuper (nint receiever, nint selector);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public unsafe static extern nint IntPtr_objc_msgSend_IntPtr (nint receiever, nint selector, nint arg1);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public unsafe static extern nint IntPtr_objc_msgSendSuper_IntPtr (nint receiever, nint selector, nint arg1);


		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public unsafe static extern NativeHandle NativeHandle_objc_msgSend (nint receiver, nint selector);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public unsafe static extern NativeHandle NativeHandle_objc_msgSendSuper (nint receiver, nint selector);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public unsafe static extern void void_objc_msgSend (nint receiver, nint selector);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public unsafe static extern void void_objc_msgSendSuper (nint receiver, nint selector);

		/// <summary>
		/// Matches selectors that take two object pointers and a 32-bit int, such as
		/// doJavascript:withArguments:showDebugger:, where the enum is passed as its int value.
		/// </summary>
		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public unsafe static extern NativeHandle NativeHandle_objc_msgSend_NativeHandle_NativeHandle_int (nint receiver, nint selector, NativeHandle arg1, NativeHandle arg2, int arg3);

		[DllImport(LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public unsafe static extern NativeHandle NativeHandle_objc_msgSendSuper_NativeHandle_NativeHandle_int (nint receiver, nint selector, NativeHandle arg1, NativeHandle arg2, int arg3);

		internal static System.Reflection.Assembly this_assembly = typeof (Messaging).Assembly;
	}
}
namespace ObjCRuntime {
	public sealed class __Registrar__ : IManagedRegistrar {
		public __Registrar__ ()
		{
		}
		
		nint IManagedRegistrar.LookupUnmanagedFunction (string symbol, int id)
		{
			return -1;
		}

		[SuppressMessage ("Style", "IDE0072:Add missing cases", Justification = "Generated code")]
		RuntimeTypeHandle IManagedRegistrar.LookupType (uint id)
		{
			// These ids must agree with LookupTypeId; an id other than 0 or 1 throws instead of
			// returning a default handle.
			switch (id) {
			case 0:
				return typeof (PhotoshopScriptingBridgeBindings.IPhotoshopApplication).TypeHandle;
			case 1:
				return typeof (PhotoshopScriptingBridgeBindings.PhotoshopApplicationWrapper).TypeHandle;
			default:
				throw ObjCRuntime.ThrowHelper.CreateUnreachableException ();
			}
		}
		
		uint IManagedRegistrar.LookupTypeId (RuntimeTypeHandle handle)
		{
			if (handle.Equals (typeof (PhotoshopScriptingBridgeBindings.IPhotoshopApplication).TypeHandle)) {
				return 0;
			}
			if (handle.Equals (typeof (PhotoshopScriptingBridgeBindings.PhotoshopApplicationWrapper).TypeHandle)) {
				return 1;
			}
			// A type outside the table maps to uint.MaxValue rather than throwing.
			return uint.MaxValue;
		}

		void IManagedRegistrar.RegisterWrapperTypes (System.Collections.Generic.Dictionary<RuntimeTypeHandle, RuntimeTypeHandle> type)
		{
			// Dictionary.Add throws if the interface key is already present, so a given dictionary
			// can be filled only once.
			type.Add (typeof (PhotoshopScriptingBridgeBindings.IPhotoshopApplication).TypeHandle, typeof (PhotoshopScriptingBridgeBindings.PhotoshopApplicationWrapper).TypeHandle);
		}
		
		INativeObject IManagedRegistrar.ConstructNSObject (RuntimeTypeHandle typeHandle, NativeHandle nativeHandle)
		{
			return null;
		}
		
		/// <summary>
		/// Only the wrapper's handle builds an object; the interface handle, like any other, yields
		/// null, and owns is passed unchanged to the wrapper's constructor.
		/// </summary>
		INativeObject IManagedRegistrar.ConstructINativeObject (RuntimeTypeHandle typeHandle, NativeHandle nativeHandle, bool owns)
		{
			if (typeHandle.Equals (typeof (PhotoshopScriptingBridgeBindings.PhotoshopApplicationWrapper).TypeHandle)) {
				return new PhotoshopScriptingBridgeBindings.PhotoshopApplicationWrapper (nativeHandle, owns);
			}
			return null;
		}
	}
}
namespace PhotoshopScriptingBridgeBindings {
	public enum psE940 : int {
		psE940Never = 1315272306
	}
}

#pragma warning restore CS8981 // The case '__Registrar__' only differs on cases
