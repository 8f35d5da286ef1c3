// Stand-in for Microsoft.Msagl.Drawing.Color: an RGBA colour with the named colours the project uses.
namespace Microsoft.Msagl.Drawing
{
    public struct Color : IEquatable<Color>
    {
        public Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public Color(byte r, byte g, byte b) : this(255, r, g, b)
        {
        }

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color Black => new Color(0, 0, 0);
        public static Color Blue => new Color(0, 0, 255);
        public static Color DarkBlue => new Color(0, 0, 139);
        public static Color DarkGreen => new Color(0, 100, 0);
        public static Color Green => new Color(0, 128, 0);
        public static Color PaleGreen => new Color(152, 251, 152);
        public static Color Red => new Color(255, 0, 0);
        public static Color RoyalBlue => new Color(65, 105, 225);
        public static Color Transparent => new Color(0, 255, 255, 255);

        public bool Equals(Color other) => A == other.A && R == other.R && G == other.G && B == other.B;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(A, R, G, B);
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }
}
