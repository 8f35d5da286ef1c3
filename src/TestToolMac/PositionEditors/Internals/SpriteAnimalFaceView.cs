/*
 * Configures a sprite skeleton view for animal faces. Each of the three native construction paths
 * calls Initialize, which takes the area size and points from the animal face generator, the cat
 * SVG as drawing text, the legend types from the animal list, and a validator that allows any
 * selection, then hands over to base initialization.
 */
using ControlLibrary.Properties;
using ControlLibrary.Sprite;
using CoreGraphics;

namespace TestToolMac.PositionEditors.Internals
{
    [Foundation.Register("SpriteAnimalFaceView")]
    public class SpriteAnimalFaceView : SpriteSkeletonViewBase
    {
        public SpriteAnimalFaceView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Foundation.Export("initWithCoder:")]
        public SpriteAnimalFaceView(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        [Foundation.Export("initWithFrame:")]
        public SpriteAnimalFaceView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        /// <summary>
        /// Sealed, so subclasses cannot change this setup; every value is assigned before the
        /// closing base.Initialize call runs.
        /// </summary>
        protected sealed override void Initialize()
        {
            IFacePointsGenerator pointsGenerator = SpritePointsGenerators.AnimalsFace;

            WIDTH = pointsGenerator.PointsAreaSize.Width;
            HEIGHT = pointsGenerator.PointsAreaSize.Height;
            SvgText = Resources.cat;
            FacePoints = pointsGenerator.FacePoints;
            LegendTypes = SpriteLib.PointTypeEnumerator.AnimalFaceTypes;
            validator = new SizeRotationPointsAllowAllSelectionValidator(pointsGenerator);
            base.Initialize();
        }
    }
}
