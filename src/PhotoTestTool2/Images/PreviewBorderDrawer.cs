/*
 * Draws a dashed black frame and a dashed orange-red outline of the region's quadrangle onto an
 * ImageSharp image in place. When the quadrangle reaches outside the image, it first enlarges the
 * canvas.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Drawing.Processing;
using SixLabors.ImageSharp.Processing;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Images
{
	public class PreviewBorderDrawer : PreviewBorderDrawer<Image>
	{
		public PreviewBorderDrawer(Quadrangle region) : base(region)
		{
		}

		public override Image Transform(Image imgToTransform)
		{
			ArgumentNullException.ThrowIfNull(imgToTransform);

			var vertexes = new[] { Region.TopLeft.ToPointFImageSharp(), Region.TopRight.ToPointFImageSharp(), Region.BottomRight.ToPointFImageSharp(), Region.BottomLeft.ToPointFImageSharp() };

			int w = imgToTransform.Width;
			int h = imgToTransform.Height;

			// offset ends as the smallest distance from any vertex to any of the four image edges;
			// a negative value is how far the farthest vertex lies outside. Example: for a 100x100
			// image with a vertex at (-10, 50), the distances are -10, 50, 110 and 50, so offset
			// is -10.
			var offset = vertexes[0].X;
			foreach (var p in vertexes)
			{
				offset = (float) Math.Min(offset, Math.Min(p.X, Math.Min(p.Y, Math.Min((w - p.X), (h - p.Y)))));
			}

			imgToTransform.Mutate(graphics => {

					// For a negative offset, the canvas grows by 2*(-offset) in each dimension, so
					// -10 turns 100x100 into 120x120. The vertexes shift by the same +10 to match.
					if (offset < 0)
					{
						var resizeOptions = new ResizeOptions
						{
							Mode = SixLabors.ImageSharp.Processing.ResizeMode.BoxPad,
							CenterCoordinates = new PointF(-offset, -offset),
							Size = new Size(w - Convert.ToInt32(2 * offset), h - Convert.ToInt32(2 * offset)) };
						graphics.Resize(resizeOptions);

						for (int i = 0; i < vertexes.Length; ++i)
						{
							vertexes[i].X -= offset;
							vertexes[i].Y -= offset;
						}
					}
					else
					{
						// A non-negative offset means every vertex lies inside the image, so there
						// is no padding and the frame sits exactly on the image bounds.
						offset = 0;
					}

					var pen1 = new PatternPen(SixLabors.ImageSharp.Color.Black, 3, [ 4f, 2f]);
					// The frame keeps the original w by h size and is shifted by -offset, the same
					// shift applied to the vertexes.
					graphics.Draw(pen1, new RectangleF(-offset, -offset, w, h));

					var pen2 = new PatternPen(SixLabors.ImageSharp.Color.OrangeRed, 3, [ 3f, 2f ]);
					graphics.DrawPolygon(pen2, vertexes);
				});
			return imgToTransform;
		}
	}
}
