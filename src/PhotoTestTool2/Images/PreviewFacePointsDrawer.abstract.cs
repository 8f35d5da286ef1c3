/*
 * Base for face-point transformers. It validates the face insertion and the radius, then turns the
 * insertion's stored relative face positions into pixel positions for a given image size, mirrored
 * according to the insertion's flip mode. It also provides the colour table and the rounding
 * helper that subclasses use when drawing each point.
 */
using PhotoTestTool2.Methods;
using PhotoTestTool2.TemplateExport;

using SpriteLib;

namespace PhotoTestTool2.Images
{
	public abstract class PreviewFacePointsDrawer<TImage> : IImageTransformer<TImage>
	{
		protected readonly SQMethodFaceInsertion faceInsertion;

		protected readonly int radius;

		protected PreviewFacePointsDrawer(SQMethodFaceInsertion faceInsertion, int radius)
		{
			ArgumentNullException.ThrowIfNull(faceInsertion);

			// A radius of zero is accepted; only negative values throw.
			if (radius < 0)
				throw new ArgumentOutOfRangeException(nameof(radius));

			this.faceInsertion = faceInsertion;
			this.radius = radius;
		}


		/// <summary>
		/// Recomputed on every call from the width and height it is given, so the points follow the
		/// size of the image being drawn.
		/// </summary>
		protected virtual List<FacePointInfo> GetPointsToDraw(int width, int height)
		{
			var ccv = new CoordConverter(width, height);
			// Face mode draws the FacePointEnumerator.FacePoints set and RefinedFace draws the
			// Tattoo set; any other mode throws ArgumentOutOfRangeException.
			var facePointsToDraw = faceInsertion.PositionMode switch {
				SQMethodFaceInsertion.FacePositionMode.Face          => FacePointEnumerator.FacePoints,
				SQMethodFaceInsertion.FacePositionMode.RefinedFace   => FacePointEnumerator.Tattoo,
				_ => throw new ArgumentOutOfRangeException(nameof(faceInsertion.PositionMode), $"Unknown face position mode {faceInsertion.PositionMode}")
			};
			// Each selected point's stored relative position is converted to pixels by
			// CoordConverter for this width and height.
			var pointsToDraw = facePointsToDraw.Select(x => KeyValuePair.Create(x, faceInsertion.FacePointsPosition[x]))
											   .Select(x => {
												   var pos = ccv.FromRelativeCoords(x.Value);
												   // Horizontal flip reflects the X coordinate and
												   // Vertical flip reflects Y; any other flip value
												   // leaves the position unchanged.
												   switch (faceInsertion.Flip)
												   {
													case TemplateExport.FaceExport.FlipMode.Horizontal:
														pos = ccv.ReflectX(pos);
														break;
													case TemplateExport.FaceExport.FlipMode.Vertical:
														pos = ccv.ReflectY(pos);
														break;
												   }
												   return new FacePointInfo(x.Key, pos.X, pos.Y);
											   })
											   .ToList();
			return pointsToDraw;
		}


		/// <summary>
		/// Fixed colours for the pupils, chin and nose tip, identical in both modes so the two
		/// point sets look alike. A point that is not listed here gets its colour from
		/// FacePointsColorProvider in the drawer.
		/// </summary>
		protected static readonly Dictionary<FacePoint, SixLabors.ImageSharp.Color> PointColors = new() {
				// Точки режима Face
				{ FacePoint.LeftPupil,  SixLabors.ImageSharp.Color.Red   },
				{ FacePoint.RightPupil, SixLabors.ImageSharp.Color.Lime },
				{ FacePoint.Chin,       SixLabors.ImageSharp.Color.Blue   },
				{ FacePoint.NoseTip,    SixLabors.ImageSharp.Color.Yellow   },
				// Точки режима RefinedFace
				{ FacePoint.Tattoo_LeftPupil,  SixLabors.ImageSharp.Color.Red   },
				{ FacePoint.Tattoo_RightPupil, SixLabors.ImageSharp.Color.Lime },
				{ FacePoint.Tattoo_Chin,       SixLabors.ImageSharp.Color.Blue   },
				{ FacePoint.Tattoo_NoseTip,    SixLabors.ImageSharp.Color.Yellow   },
			};
		/// <summary>
		/// Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
		/// </summary>
		protected static SixLabors.ImageSharp.Point RoundPoint(FacePointInfo point)
		{
			return new SixLabors.ImageSharp.Point((int)Math.Round(point.x), (int)Math.Round(point.y));
		}


		public abstract TImage Transform(TImage imgToTransform);
	}
}
