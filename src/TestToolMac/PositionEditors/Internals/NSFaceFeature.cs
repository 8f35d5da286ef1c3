/*
 * Wraps a sprite editor face feature item in an NSObject so that Cocoa key-value coding can read
 * its face and skeleton captions by name. Value and the public field give managed code access to
 * the wrapped item.
 */
using Foundation;
using ObjCRuntime;

namespace TestToolMac.PositionEditors.Internals
{
	public class NSFaceFeature : NSObject
	{
		public readonly PhotoTestTool2.PositionEditors.StickerEditor.SpriteEditor.FaceFeatureItem faceFeature;

		public NSFaceFeature(PhotoTestTool2.PositionEditors.StickerEditor.SpriteEditor.FaceFeatureItem faceFeature)
		{
			this.faceFeature = faceFeature;
		}

		public PhotoTestTool2.Methods.SQMethodRasterization.FaceFeature Value => faceFeature.Value;

		[Export(nameof(FaceCaption))]
		public string FaceCaption => faceFeature.FaceCaption;

		[Export(nameof(SkeletonCaption))]
		public string SkeletonCaption => faceFeature.SkeletonCaption;
	}
}
