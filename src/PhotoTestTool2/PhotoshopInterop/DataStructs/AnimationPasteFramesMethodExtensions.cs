/*
 * Maps the four paste-frames methods to Photoshop string IDs and, through the application's
 * StringIDToTypeID, to numeric type IDs. Any other enum value throws ArgumentException.
 */
using System;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public static class AnimationPasteFramesMethodExtensions {
		public static int GetPhotoshopTypeID(this AnimationPasteFramesMethod method, Application psApp) {
			var id = method.GetPhotoshopStringID();
			return psApp.StringIDToTypeID(id);
		}

		public static string GetPhotoshopStringID(this AnimationPasteFramesMethod method) {
			return method switch {
				AnimationPasteFramesMethod.BEFORE => "animationPasteFramesBefore",
				AnimationPasteFramesMethod.AFTER => "animationPasteFramesAfter",
				AnimationPasteFramesMethod.REPLACE => "animationPasteFramesReplace",
				AnimationPasteFramesMethod.OVER => "animationPasteFramesOver",
				_ => throw new ArgumentException("Unexpected enum value", nameof(method))
			};
		}
	}
}
