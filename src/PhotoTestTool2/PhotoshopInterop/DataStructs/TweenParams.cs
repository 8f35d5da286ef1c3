/*
 * Mutable tweening options that ToDescriptor turns into a Photoshop ActionDescriptor, looking up
 * each key through the application's StringIDToTypeID.
 */
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop.DataStructs {
	public struct TweenParams {
		public TweenType tweenType;
		public int framesCount;
		public bool animateAllLayers;
		public bool animatePosition;
		public bool animateOpacity;
		public bool animateEffects;

		public ActionDescriptor ToDescriptor(Application app) {
			ActionDescriptor desc = PS.CreateActionDescriptor();
			int keyNumFrames = app.StringIDToTypeID("animationTweenNumFrames");
			int keyAllLayers = app.StringIDToTypeID("animationTweenAllLayers");
			int keyPosition = app.StringIDToTypeID("animationTweenPosition");
			int keyOpacity = app.StringIDToTypeID("animationTweenOpacity");
			int keyEffects = app.StringIDToTypeID("animationTweenEffects");

			// The tween type is encoded as its own type ID used as a boolean key set to true,
			// while the remaining fields map one-to-one to fixed keys.
			desc.PutBoolean(tweenType.GetPhotoshopTypeID(app), true);
			desc.PutInteger(keyNumFrames, framesCount);
			desc.PutBoolean(keyAllLayers, animateAllLayers);
			desc.PutBoolean(keyPosition, animatePosition);
			desc.PutBoolean(keyOpacity, animateOpacity);
			desc.PutBoolean(keyEffects, animateEffects);
			return desc;
		}
	}
}
