/*
 * Fills a disc on an ImageSharp image at each face point computed by the base class, changing the
 * image in place and returning the same instance.
 */
using PhotoTestTool2.Methods;

using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Drawing;
using SixLabors.ImageSharp.Drawing.Processing;
using SixLabors.ImageSharp.Processing;

using SpriteLib;

namespace PhotoTestTool2.Images
{
	public class PreviewFacePointsDrawer : PreviewFacePointsDrawer<Image>
	{
		public PreviewFacePointsDrawer(SQMethodFaceInsertion faceInsertion, int radius) : base(faceInsertion, radius)
		{
		}


		public override Image Transform(Image imgToTransform)
		{
			if (imgToTransform == null)
				throw new ArgumentNullException(nameof(imgToTransform));

			var pointsToDraw = GetPointsToDraw(imgToTransform.Width, imgToTransform.Height);

			// The ellipse width and height both equal the diameter, so radius 8 gives a 16-pixel
			// disc centred on the rounded point.
			int diameter = 2 * radius;

			imgToTransform.Mutate(graphics => {
					for (int i = 0; i < pointsToDraw.Count; ++i)
					{
						var point = RoundPoint(pointsToDraw[i]);

						int width, height;
						Color color;

						// Listed points take their table colour, and all other points take the
						// FacePointsColorProvider colour for their type; both branches use the
						// same disc size.
						if (PointColors.TryGetValue(pointsToDraw[i].id, out var clr))
						{
							color = clr;
							width = height = diameter;
						}
						else
						{
							color = FacePointsColorProvider.ColorByFacePointType(pointsToDraw[i].id).ToImageSharpColor();
							width = height = diameter;
						}

						var fi = new EllipsePolygon(point.X, point.Y, width, height);
						graphics.Fill(color, fi);
					}
				});
			return imgToTransform;
		}
	}
}
