/*
 * Configures a sprite skeleton view for the human face with size and rotation editing switched
 * off, and adds optional position checking. Initialize gets its generator, validator and SVG from
 * the virtual GetInitSettings, so subclasses can swap those three while the rest of the setup
 * stays the same. Whenever the position changes and a PositionValidator is set, the view updates
 * the mass center and highlights the first point the validator reports, all before the base class
 * handles the change.
 */
using ControlLibrary.Properties;
using ControlLibrary.Sprite;
using CoreGraphics;
using GeometryPrimitives;
using SpriteLib;
using System.Collections.Generic;
using System.Linq;

namespace TestToolMac.PositionEditors.Internals
{
    [Foundation.Register("SpriteFaceView")]
    public class SpriteFaceView : SpriteSkeletonViewBase
    {
        public SpriteFaceView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Foundation.Export("initWithCoder:")]
        public SpriteFaceView(Foundation.NSCoder coder) : base(coder)
        {
            Initialize();
        }

        [Foundation.Export("initWithFrame:")]
        public SpriteFaceView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        protected sealed override void Initialize()
        {
            SizeEnabled = false;
            RotationEnabled = false;

            (IFacePointsGenerator pointsGenerator, ISpritePointsSelectionValidator validator, string svgText) = GetInitSettings();
            this.validator = validator;
            SvgText = svgText;

            WIDTH = pointsGenerator.PointsAreaSize.Width;
            HEIGHT = pointsGenerator.PointsAreaSize.Height;
            FacePoints = pointsGenerator.FacePoints;
            LegendTypes = pointsGenerator.PointTypes;
            base.Initialize();
        }

        protected virtual (IFacePointsGenerator PointsGenerator, ISpritePointsSelectionValidator SelectionValidator, string SvgText) GetInitSettings()
        {
            IFacePointsGenerator pointsGenerator = SpritePointsGenerators.Face;
            string svgText = Resources.head_made_by_designers;

            //можно выделять любое количество точек
            SizeRotationPointsAllowAllSelectionValidator validator = new SizeRotationPointsAllowAllSelectionValidator(pointsGenerator);

            return (PointsGenerator: pointsGenerator, SelectionValidator: validator, SvgText: svgText);
        }

        /// <summary>
        /// Optional; when null, ValidatePosition returns at once and leaves the mass center and
        /// highlighted point as they were.
        /// </summary>
        public ISpritePositionValidator PositionValidator { get; set; }

        protected override void OnPositionChanged()
        {
            ValidatePosition();
            base.OnPositionChanged();
        }

        private void ValidatePosition()
        {
            if (PositionValidator == null) return;

            List<PositionPoint> weighedPosition = GetWeighedPosition();

            PositionView.MassCenterPoint = PositionValidator.GetMassCenter(weighedPosition);
           
            IEnumerable<FacePoint> validatedPoints = PositionValidator.ValidatePosition(weighedPosition);
            // An empty result clears the highlight; otherwise only the first reported point is
            // highlighted, so three reported points highlight just the first one.
            if (!validatedPoints.Any())
            {
                PositionView.HighlightedPoint = null;
                return;
            }

            PositionView.HighlightedPoint = validatedPoints.First();
        }
    }
}
