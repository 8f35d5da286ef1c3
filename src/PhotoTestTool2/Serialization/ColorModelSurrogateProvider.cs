using System;
using System.Runtime.Serialization;
using PhotoTestTool2.TemplateExport.Xml.Surrogates;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.Serialization
{
    /// <summary>
    /// Lets the data contract serializer write the ImageSharp colour values that have no data contract
    /// of their own, through their surrogates (CieLab, Rgb24, Rgb), and read them back.
    /// </summary>
    public class ColorModelSurrogateProvider : ISerializationSurrogateProvider
    {
        /// <summary>
        /// Only the three colour types that have a wrapper are swapped. Every other type keeps its
        /// own data contract and is passed through unchanged.
        /// </summary>
        public Type GetSurrogateType(Type type)
        {
            if (type == typeof(CieLab)) return typeof(CieLabWrapper);
            if (type == typeof(Rgb24)) return typeof(Rgb24Wrapper);
            if (type == typeof(Rgb)) return typeof(RgbWrapper);
            return type;
        }

        public object GetObjectToSerialize(object obj, Type targetType)
        {
            return obj switch
            {
                CieLab cieLab => CieLabWrapper.Create(cieLab),
                Rgb24 rgb24 => Rgb24Wrapper.Create(rgb24),
                Rgb rgb => RgbWrapper.Create(rgb),
                _ => obj,
            };
        }

        /// <summary>
        /// This matches on the surrogate interface rather than on the wrapper classes, so any
        /// surrogate of these three colour types turns back into its source value.
        /// </summary>
        public object GetDeserializedObject(object obj, Type targetType)
        {
            return obj switch
            {
                IColorModelSurrogate<CieLab> cieLab => cieLab.ToSource(),
                IColorModelSurrogate<Rgb24> rgb24 => rgb24.ToSource(),
                IColorModelSurrogate<Rgb> rgb => rgb.ToSource(),
                _ => obj,
            };
        }
    }
}
