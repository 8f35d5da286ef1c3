// Stand-in for SixLabors.ImageSharp.Drawing.Processing's drawing extensions on IImageProcessingContext:
// fills, outlines, lines, Bézier curves, polygons and text. SkiaSharp rasterises each shape (text as the
// glyph outlines SixLabors.Fonts lays out) and the result is blended over the image's pixels.
using System.Numerics;
using SixLabors.Fonts;
using SixLabors.ImageSharp.Processing;
using SkiaSharp;

namespace SixLabors.ImageSharp.Drawing.Processing
{
    public static class DrawingExtensions
    {
        public static IImageProcessingContext Fill(this IImageProcessingContext ctx, Color color)
        {
            var size = ctx.GetCurrentSize();
            return ctx.Fill(color, new RectangleF(0, 0, size.Width, size.Height));
        }

        public static IImageProcessingContext Fill(this IImageProcessingContext ctx, Color color, RectangleF rect)
            => Paint(ctx, canvas => canvas.DrawRect(ToSk(rect), FillPaint(color)));

        public static IImageProcessingContext Fill(this IImageProcessingContext ctx, Color color, EllipsePolygon ellipse)
            => Paint(ctx, canvas => canvas.DrawOval(ellipse.Center.X, ellipse.Center.Y, ellipse.Size.Width / 2, ellipse.Size.Height / 2, FillPaint(color)));

        public static IImageProcessingContext FillPolygon(this IImageProcessingContext ctx, Color color, params PointF[] points)
            => Paint(ctx, canvas => canvas.DrawPath(Polyline(points, close: true), FillPaint(color)));

        public static IImageProcessingContext Draw(this IImageProcessingContext ctx, Pen pen, RectangleF rect)
            => Paint(ctx, canvas => canvas.DrawRect(ToSk(rect), StrokePaint(pen)));

        public static IImageProcessingContext Draw(this IImageProcessingContext ctx, Color color, float thickness, RectangleF rect)
            => ctx.Draw(new SolidPen(color, thickness), rect);

        public static IImageProcessingContext DrawLine(this IImageProcessingContext ctx, Pen pen, params PointF[] points)
            => Paint(ctx, canvas => canvas.DrawPath(Polyline(points, close: false), StrokePaint(pen)));

        public static IImageProcessingContext DrawPolygon(this IImageProcessingContext ctx, Pen pen, params PointF[] points)
            => Paint(ctx, canvas => canvas.DrawPath(Polyline(points, close: true), StrokePaint(pen)));

        /// <summary>Draws cubic Bézier segments: a start point, then three points (two controls, one end) per segment.</summary>
        public static IImageProcessingContext DrawBeziers(this IImageProcessingContext ctx, Pen pen, params PointF[] points)
        {
            if (points.Length < 4 || (points.Length - 1) % 3 != 0)
                throw new ArgumentOutOfRangeException(nameof(points), "A Bézier path needs 3n + 1 points.");

            return Paint(ctx, canvas =>
            {
                using var path = new SKPath();
                path.MoveTo(points[0].X, points[0].Y);
                for (int i = 1; i + 2 < points.Length; i += 3)
                    path.CubicTo(points[i].X, points[i].Y, points[i + 1].X, points[i + 1].Y, points[i + 2].X, points[i + 2].Y);
                canvas.DrawPath(path, StrokePaint(pen));
            });
        }

        public static IImageProcessingContext DrawText(this IImageProcessingContext ctx, RichTextOptions options, string text, Color color)
        {
            var glyphs = new GlyphPathBuilder();
            TextRenderer.RenderTextTo(glyphs, text, options);
            return Paint(ctx, canvas => canvas.DrawPath(glyphs.Path, FillPaint(color)));
        }

        private static IImageProcessingContext Paint(IImageProcessingContext ctx, Action<SKCanvas> paint)
            => ctx.ApplyProcessor(new SkiaPaintProcessor(paint));

        private static SKRect ToSk(RectangleF r) => new SKRect(r.Left, r.Top, r.Right, r.Bottom);

        private static SKColor ToSk(Color color)
        {
            var c = color.ToPixel<SixLabors.ImageSharp.PixelFormats.Rgba32>();
            return new SKColor(c.R, c.G, c.B, c.A);
        }

        /// <summary>
        /// This stub always draws shapes antialiased, whatever GraphicsOptions the context carries,
        /// while ImageSharp.Drawing takes its antialiasing setting from those options.
        /// </summary>
        private static SKPaint FillPaint(Color color)
            => new SKPaint { Color = ToSk(color), Style = SKPaintStyle.Fill, IsAntialias = true };

        private static SKPaint StrokePaint(Pen pen)
        {
            var paint = new SKPaint
            {
                Color = ToSk(pen.StrokeFill),
                Style = SKPaintStyle.Stroke,
                StrokeWidth = pen.StrokeWidth,
                IsAntialias = true,
                StrokeCap = pen.Options.EndCapStyle switch
                {
                    EndCapStyle.Round => SKStrokeCap.Round,
                    EndCapStyle.Square => SKStrokeCap.Square,
                    _ => SKStrokeCap.Butt,
                },
            };
            var pattern = pen.Options.StrokePattern;
            if (pattern.Length > 0)
            {
                var intervals = pattern.Select(x => x * pen.StrokeWidth).ToArray();
                if (intervals.Length % 2 == 1)
                    intervals = intervals.Concat(intervals).ToArray();
                paint.PathEffect = SKPathEffect.CreateDash(intervals, 0);
            }

            return paint;
        }

        private static SKPath Polyline(PointF[] points, bool close)
        {
            var path = new SKPath();
            if (points.Length == 0)
                return path;
            path.MoveTo(points[0].X, points[0].Y);
            foreach (var p in points.Skip(1))
                path.LineTo(p.X, p.Y);
            if (close)
                path.Close();
            return path;
        }

        /// <summary>Collects the glyph outlines SixLabors.Fonts renders into one path.</summary>
        private sealed class GlyphPathBuilder : IGlyphRenderer
        {
            public SKPath Path { get; } = new SKPath();

            public void BeginText(in FontRectangle bounds) { }
            public void EndText() { }
            public bool BeginGlyph(in FontRectangle bounds, in GlyphRendererParameters parameters) => true;
            public void EndGlyph() { }
            public void BeginFigure() { }
            public void MoveTo(Vector2 point) => Path.MoveTo(point.X, point.Y);
            public void LineTo(Vector2 point) => Path.LineTo(point.X, point.Y);
            public void QuadraticBezierTo(Vector2 secondControlPoint, Vector2 point)
                => Path.QuadTo(secondControlPoint.X, secondControlPoint.Y, point.X, point.Y);
            public void CubicBezierTo(Vector2 secondControlPoint, Vector2 thirdControlPoint, Vector2 point)
                => Path.CubicTo(secondControlPoint.X, secondControlPoint.Y, thirdControlPoint.X, thirdControlPoint.Y, point.X, point.Y);
            public void EndFigure() => Path.Close();
            /// <summary>
            /// This stub draws no underline, strikeout or overline that the text's runs ask for,
            /// while ImageSharp.Drawing draws them.
            /// </summary>
            public TextDecorations EnabledDecorations() => TextDecorations.None;
            public void SetDecoration(TextDecorations textDecorations, Vector2 start, Vector2 end, float thickness) { }
        }
    }
}
