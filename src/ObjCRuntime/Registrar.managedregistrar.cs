/*
 * Maps the three CocoaUtils types to numeric ids and back, and builds managed wrappers for native
 * handles of registered types. LookupType and LookupTypeId share one numbering: 0, 1 and 2.
 */
using System;
using System.Collections.Generic;

#pragma warning disable CS0169

namespace ObjCRuntime {
	public sealed partial class __Registrar__ : IManagedRegistrar {

		IntPtr IManagedRegistrar.LookupUnmanagedFunction (string symbol, int id)
		{
			return LookupUnmanagedFunctionImpl (symbol, id);
		}

		RuntimeTypeHandle IManagedRegistrar.LookupType (uint id)
		{
			switch (id) {
			case 0: return typeof (global::CocoaUtils.TextFieldWithFirstResponderNotification).TypeHandle;
			case 1: return typeof (global::CocoaUtils.MyNSTextViewDelegate).TypeHandle;
			case 2: return typeof (global::CocoaUtils.NSWinDelegate).TypeHandle;
			// Ids outside 0–2 also resolve to the id-0 type instead of failing.
			default: return typeof (global::CocoaUtils.TextFieldWithFirstResponderNotification).TypeHandle;
			}
		}

		uint IManagedRegistrar.LookupTypeId (RuntimeTypeHandle handle)
		{
			if (handle.Equals (typeof (CocoaUtils.TextFieldWithFirstResponderNotification).TypeHandle)) return 0u;
			if (handle.Equals (typeof (CocoaUtils.MyNSTextViewDelegate).TypeHandle)) return 1u;
			if (handle.Equals (typeof (CocoaUtils.NSWinDelegate).TypeHandle)) return 2u;
			// Unregistered types get uint.MaxValue, which LookupType would turn back into the id-0
			// type.
			return uint.MaxValue;
		}

		/// <summary>
		/// Adds no entries to the passed dictionary.
		/// </summary>
		void IManagedRegistrar.RegisterWrapperTypes (Dictionary<RuntimeTypeHandle, RuntimeTypeHandle> type)
		{
		}

		/// <summary>
		/// Creates the wrapper through the type's handle constructor; NSWinDelegate and unknown
		/// types yield null.
		/// </summary>
		INativeObject IManagedRegistrar.ConstructNSObject (RuntimeTypeHandle typeHandle, NativeHandle nativeHandle)
		{
			if (typeHandle.Equals (typeof (CocoaUtils.MyNSTextViewDelegate).TypeHandle)) return new CocoaUtils.MyNSTextViewDelegate (nativeHandle);
			if (typeHandle.Equals (typeof (CocoaUtils.TextFieldWithFirstResponderNotification).TypeHandle)) return new CocoaUtils.TextFieldWithFirstResponderNotification (nativeHandle);
			return null;
		}

		global::ObjCRuntime.INativeObject IManagedRegistrar.ConstructINativeObject (RuntimeTypeHandle typeHandle, NativeHandle nativeHandle, bool owns)
		{
			// No INativeObject type is constructed here, and owns is ignored.
			return null;
		}
	}
}
