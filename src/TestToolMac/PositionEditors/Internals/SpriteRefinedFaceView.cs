/*
 * Face view variant that swaps in the refined face generator and the tattoo head SVG. It keeps the
 * size and rotation lockout, legend setup and position checking inherited from SpriteFaceView.
 */
using ControlLibrary.Properties;
using ControlLibrary.Sprite;
using CoreGraphics;

namespace TestToolMac.PositionEditors.Internals
{
    [Foundation.Register("SpriteRefinedFaceView")]
    public class SpriteRefinedFaceView : SpriteFaceView
    {
        /// <summary>
        /// These constructors add nothing, because the SpriteFaceView constructors already call
        /// Initialize, and Initialize picks up the override below.
        /// </summary>
        public SpriteRefinedFaceView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Foundation.Export("initWithCoder:")]
        public SpriteRefinedFaceView(Foundation.NSCoder coder) : base(coder)
        {
        }

        [Foundation.Export("initWithFrame:")]
        public SpriteRefinedFaceView(CGRect frameRect) : base(frameRect)
        {
        }

        /// <summary>
        /// Sealed so further subclasses keep these settings; the validator is built from the same
        /// generator it returns.
        /// </summary>
        protected sealed override (IFacePointsGenerator PointsGenerator, ISpritePointsSelectionValidator SelectionValidator, string SvgText) GetInitSettings()
        {
            IFacePointsGenerator pointsGenerator = SpritePointsGenerators.RefinedFace;
            string svgText = Resources.tattooHead;

            //можно выделять все точки
            SizeRotationPointsAllowAllSelectionValidator validator = new SizeRotationPointsAllowAllSelectionValidator(pointsGenerator);
            return (PointsGenerator: pointsGenerator, SelectionValidator: validator, SvgText: svgText);
        }
    }
}
