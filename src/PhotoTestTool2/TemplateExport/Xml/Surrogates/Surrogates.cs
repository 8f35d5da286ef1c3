/*
 * Data-contract wrappers for three ImageSharp color types. Each one copies the color's components
 * into DataMember properties in its constructor and rebuilds the color from them in ToSource. The
 * static Create returns the wrapper typed as IColorModelSurrogate, so serialization code can
 * convert a color to its wrapper and back again.
 */
using System.Runtime.Serialization;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.ColorSpaces.Companding;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.TemplateExport.Xml.Surrogates
{
    #region CieLabWrapper

    [DataContract]
    public class CieLabWrapper : IColorModelSurrogate<CieLab>
    {
        /// <summary>
        /// The white point is kept as its three XYZ components, so ToSource restores a Lab color
        /// relative to the same reference white rather than a default one.
        /// </summary>
        public CieLabWrapper(CieLab cieLab)
        {
            L = cieLab.L;
            A = cieLab.A;
            B = cieLab.B;
            X = cieLab.WhitePoint.X;
            Y = cieLab.WhitePoint.Y;
            Z = cieLab.WhitePoint.Z;
        }

        [DataMember]
        public float L { get; set; }
        [DataMember]
        public float A { get; set; }
        [DataMember]
        public float B { get; set; }
        [DataMember]
        public float X { get; set; }
        [DataMember]
        public float Y { get; set; }
        [DataMember]
        public float Z { get; set; }

        public static IColorModelSurrogate<CieLab> Create(CieLab source)
        {
            return new CieLabWrapper(source);
        }

        /// <summary>
        /// Rebuilds the color from the stored L, A, B and white point, so the values round-trip as
        /// the same floats.
        /// </summary>
        public CieLab ToSource()
        {
            return new CieLab(L, A, B, new CieXyz(X, Y, Z));
        }
    }
    #endregion

    #region Rgb24Wrapper

    [DataContract]
    public class Rgb24Wrapper : IColorModelSurrogate<Rgb24>
    {
        /// <summary>
        /// Copies the three 8-bit channels unchanged, so the round trip is exact.
        /// </summary>
        public Rgb24Wrapper(Rgb24 rgb24)
        {
            R = rgb24.R;
            G = rgb24.G;
            B = rgb24.B;
        }

        [DataMember]
        public byte R { get; set; }
        [DataMember]
        public byte G { get; set; }
        [DataMember]
        public byte B { get; set; }

        public static IColorModelSurrogate<Rgb24> Create(Rgb24 source)
        {
            return new Rgb24Wrapper(source);
        }

        public Rgb24 ToSource()
        {
            return new Rgb24(R, G, B);
        }
    }
    #endregion

    #region RgbWrapper

    [DataContract]
    public class RgbWrapper : IColorModelSurrogate<Rgb>
    {
        /// <summary>
        /// Only the three float channels are stored. ToSource builds the Rgb from them with the
        /// three-argument constructor, so anything else the original value carried is not restored.
        /// </summary>
        public RgbWrapper(Rgb rgb)
        {
            R = rgb.R;
            G = rgb.G;
            B = rgb.B;
        }

        [DataMember]
        public float R { get; set; }
        [DataMember]
        public float G { get; set; }
        [DataMember]
        public float B { get; set; }

        public static IColorModelSurrogate<Rgb> Create(Rgb source)
        {
            return new RgbWrapper(source);
        }

        public Rgb ToSource()
        {
            return new Rgb(R, G, B);
        }
    }
    #endregion
}
