// Stand-in for SixLabors.ImageSharp.Drawing's pens: solid and dashed outlines of a colour and width.
namespace SixLabors.ImageSharp.Drawing
{
    /// <summary>
    /// This stub has only three end caps, while ImageSharp.Drawing also has Polygon and Joined.
    /// </summary>
    public enum EndCapStyle
    {
        Butt,
        Round,
        Square,
    }
}

namespace SixLabors.ImageSharp.Drawing.Processing
{
    public class PenOptions
    {
        /// <param name="strokePattern">Dash and gap lengths, in multiples of the stroke width.</param>
        public PenOptions(Color color, float strokeWidth, float[]? strokePattern)
        {
            Color = color;
            StrokeWidth = strokeWidth;
            StrokePattern = strokePattern ?? Array.Empty<float>();
        }

        public Color Color { get; }
        public float StrokeWidth { get; }
        public float[] StrokePattern { get; }
        public EndCapStyle EndCapStyle { get; set; } = EndCapStyle.Butt;
    }

    public abstract class Pen
    {
        protected Pen(PenOptions options) => Options = options;

        internal PenOptions Options { get; }

        /// <summary>
        /// This stub gives a plain Color here, while ImageSharp.Drawing gives a Brush.
        /// </summary>
        public Color StrokeFill => Options.Color;
        public float StrokeWidth => Options.StrokeWidth;
        public ReadOnlySpan<float> StrokePattern => Options.StrokePattern;
    }

    public sealed class SolidPen : Pen
    {
        public SolidPen(Color color, float width) : base(new PenOptions(color, width, null))
        {
        }
    }

    public sealed class PatternPen : Pen
    {
        public PatternPen(Color color, float width, float[] strokePattern) : base(new PenOptions(color, width, strokePattern))
        {
        }

        public PatternPen(PenOptions options) : base(options)
        {
        }
    }

    public static class Pens
    {
        public static SolidPen Solid(Color color, float width) => new SolidPen(color, width);
    }
}
