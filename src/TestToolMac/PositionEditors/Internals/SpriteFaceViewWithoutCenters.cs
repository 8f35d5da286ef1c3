/*
 * Configures a sprite skeleton view for the face variant whose points come from the
 * without-centers generator, drawn on the same designer head SVG as the plain face view. Each
 * native constructor calls Initialize, which turns off size and rotation editing, copies the area
 * size, points and legend types from the generator, and installs a validator that allows any
 * selection before handing over to base initialization.
 */
using ControlLibrary.Properties;
using ControlLibrary.Sprite;
using CoreGraphics;

namespace TestToolMac.PositionEditors.Internals
{
    [Foundation.Register("SpriteFaceViewWithoutCenters")]
    public class SpriteFaceViewWithoutCenters : SpriteSkeletonViewBase
    {
        public SpriteFaceViewWithoutCenters(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Foundation.Export("initWithCoder:")]
        public SpriteFaceViewWithoutCenters(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        [Foundation.Export("initWithFrame:")]
        public SpriteFaceViewWithoutCenters(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        protected sealed override void Initialize()
        {
            SizeEnabled = false;
            RotationEnabled = false;

            IFacePointsGenerator pointsGenerator = SpritePointsGenerators.FaceWithoutCenters;

            WIDTH = pointsGenerator.PointsAreaSize.Width;
            HEIGHT = pointsGenerator.PointsAreaSize.Height;
            SvgText = Resources.head_made_by_designers;
            FacePoints = pointsGenerator.FacePoints;
            LegendTypes = pointsGenerator.PointTypes;
            validator = new SizeRotationPointsAllowAllSelectionValidator(pointsGenerator);
            base.Initialize();
        }
    }
}
