/*
 * Holds one gradient stop, a colour and a location, with its colour readable and settable as ARGB
 * numbers. PointsComparer matches stops by location and ARGB value rather than by reference.
 */
using System.Drawing;

namespace PhotoTestTool2.Methods
{
    public partial class SQMethodGradientMap
    {
        /// <summary>
        /// A colour stop of the gradient map: a colour at a location from 0 to 100 along the gradient.
        /// </summary>
        public class ColorPoint
        {
            /// <summary>
            /// Leaves Color at its default, Color.Empty, whose ToArgb is 0, and Location at 0.
            /// </summary>
            public ColorPoint()
            {
            }

            public ColorPoint(Color color, int location)
            {
                Color = color;
                Location = location;
            }

            public Color Color { get; set; }

            public int Location { get; set; }

            public int GetColorArgb() => Color.ToArgb();

            /// <summary>
            /// Color.FromArgb with three components sets alpha to 255, so the stop becomes opaque,
            /// and each component must be 0 to 255.
            /// </summary>
            public void SetColorArgb(int r, int g, int b) => Color = Color.FromArgb(r, g, b);

            /// <summary>Compares colour points by location and colour.</summary>
            public static readonly IEqualityComparer<ColorPoint> PointsComparer = new ColorPointComparer();

            private sealed class ColorPointComparer : IEqualityComparer<ColorPoint>
            {
                public bool Equals(ColorPoint x, ColorPoint y)
                {
                    if (ReferenceEquals(x, y))
                        return true;
                    if (x is null || y is null)
                        return false;
                    // Comparing ToArgb values means Color.White and Color.FromArgb(255, 255, 255)
                    // count as equal, though Color's own equality tells them apart.
                    return x.Location == y.Location && x.Color.ToArgb() == y.Color.ToArgb();
                }

                public int GetHashCode(ColorPoint obj) => HashCode.Combine(obj.Location, obj.Color.ToArgb());
            }
        }
    }
}
