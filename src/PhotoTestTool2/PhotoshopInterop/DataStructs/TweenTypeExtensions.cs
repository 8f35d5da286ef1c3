/*
 * Maps previous-frame, next-frame and selected tween types to Photoshop string IDs and, through
 * StringIDToTypeID, to numeric type IDs; other values throw ArgumentException.
 */
using System;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public static class TweenTypeExtensions {
		public static int GetPhotoshopTypeID(this TweenType type, Application app) {
			return app.StringIDToTypeID(type.GetPhotoshopStringID());
		}

		public static string GetPhotoshopStringID(this TweenType type) {
			return type switch {
				TweenType.PREVIOUS_FRAME => "animationTweenWithPrev",
				TweenType.NEXT_FRAME => "animationTweenWithNext",
				TweenType.SELECTED => "animationTweenSel",
				_ => throw new ArgumentException("Unexpected enum value", nameof(type))
			};
		}
	}
}
