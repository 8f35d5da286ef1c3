// Stand-in for SixLabors.ImageSharp.Drawing.EllipsePolygon: an ellipse given by its centre and size.
namespace SixLabors.ImageSharp.Drawing
{
    public sealed class EllipsePolygon
    {
        public EllipsePolygon(float x, float y, float width, float height)
        {
            Center = new PointF(x, y);
            Size = new SizeF(width, height);
        }

        public PointF Center { get; }
        public SizeF Size { get; }
    }
}
