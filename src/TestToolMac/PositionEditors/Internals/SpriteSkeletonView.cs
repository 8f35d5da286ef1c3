/*
 * Configures a sprite view for a body skeleton. Each constructor calls Initialize, which takes the
 * area size and points from the skeleton generator, draws the skeleton SVG, lists skeleton point
 * types in the legend, and then runs base initialization.
 */
using ControlLibrary.Properties;
using ControlLibrary.Sprite;
using CoreGraphics;

namespace TestToolMac.PositionEditors.Internals
{
    [Foundation.Register("SpriteSkeletonView")]
    public class SpriteSkeletonView : SpriteSkeletonViewBase
    {
        public SpriteSkeletonView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Foundation.Export("initWithCoder:")]
        public SpriteSkeletonView(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        [Foundation.Export("initWithFrame:")]
        public SpriteSkeletonView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        protected sealed override void Initialize()
        {
            IFacePointsGenerator pointsGenerator = SpritePointsGenerators.Skeleton;

            WIDTH = pointsGenerator.PointsAreaSize.Width;
            HEIGHT = pointsGenerator.PointsAreaSize.Height;
            SvgText = Resources.skeleton;
            FacePoints = pointsGenerator.FacePoints;
            LegendTypes = SpriteLib.PointTypeEnumerator.SkeletonTypes;
            // Unlike the face views, this uses the skeleton-specific selection validator type and
            // creates it without passing the generator.
            validator = new SizeRotationPointsSkeletonSelectionValidator();
            base.Initialize();
        }
    }
}
