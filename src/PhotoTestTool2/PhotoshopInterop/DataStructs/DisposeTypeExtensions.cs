/*
 * Maps AUTO, DISP and NONE frame replace types to Photoshop string IDs and, through
 * StringIDToTypeID, to numeric type IDs; other values throw ArgumentException.
 */
using System;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public static class DisposeTypeExtensions {
		public static int GetPhotoshopTypeID(this FrameReplaceType type, Application app) {
			return app.StringIDToTypeID(type.GetPhotoshopStringID());
		}

		public static string GetPhotoshopStringID(this FrameReplaceType type) {
			return type switch {
				FrameReplaceType.AUTO => "animationFrameReplaceAutoDispose",
				FrameReplaceType.DISP => "animationFrameReplaceDispose",
				FrameReplaceType.NONE => "animationFrameReplaceDontDispose",
				_ => throw new ArgumentException("Unexpected enum value", "method")
			};
		}
	}
}
