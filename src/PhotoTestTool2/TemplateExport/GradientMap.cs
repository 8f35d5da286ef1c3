using System.Collections.Generic;
using System.Runtime.Serialization;
using Photoshop;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// A gradient map adjustment layer of the PSD, as Photoshop describes it: a solid gradient (colour
    /// stops) or a noise gradient (seed, roughness, channel ranges). The gradient map method's presets.
    /// </summary>
    [DataContract]
    public class GradientMap
    {
        /// <summary>
        /// A colour stop of a solid gradient: its colour, its location (0 to 100 along the gradient) and
        /// the midpoint (in percent) between it and the next stop.
        /// </summary>
        [DataContract]
        public class ColorStop
        {
            /// <summary>
            /// Location and midpoint are stored as given, with no range check.
            /// </summary>
            public ColorStop(ColorModel color, uint location, uint midpoint)
            {
                Color = color;
                Location = location;
                Midpoint = midpoint;
            }

            /// <summary>
            /// Not a data member itself: it is written and read through ColorValue.
            /// </summary>
            public ColorModel Color { get; private set; }

            [DataMember]
            public uint Location { get; private set; }

            [DataMember]
            public uint Midpoint { get; private set; }

            // The colour value itself, which the colour model surrogates serialize.
            [DataMember]
            private object ColorValue
            {
                // The setter rebuilds Color from the deserialized value. Only these six types are
                // accepted; anything else throws SerializationException.
                get => Color.Value;
                set => Color = value switch
                {
                    Cmyk cmyk => cmyk,
                    L8 l8 => l8,
                    Hsv hsv => hsv,
                    CieLab cieLab => cieLab,
                    Rgb24 rgb24 => rgb24,
                    Rgb rgb => rgb,
                    _ => throw new SerializationException($"Unsupported colour value {value}"),
                };
            }
        }

        [DataMember]
        public string LayerName { get; set; }

        [DataMember]
        public string GradientName { get; set; }

        /// <summary>
        /// Solid uses ColorStops and Interpolation. Noise uses ColorModel, RandomSeed, Roughness
        /// and the channel ranges.
        /// </summary>
        [DataMember]
        public GradientMapMode Mode { get; set; }

        /// <summary>
        /// When set, GetColorPoints mirrors each stop's location, so a stop at 30 becomes 70.
        /// </summary>
        [DataMember]
        public bool Reverse { get; set; }

        [DataMember]
        public bool Dither { get; set; }

        [DataMember]
        public InterpolationMethod InterMethod { get; set; }

        /// <summary>The smoothness of a solid gradient (0 to 4096).</summary>
        [DataMember]
        public short Interpolation { get; set; }

        /// <summary>
        /// Stops are kept in the order they were read; nothing here sorts them.
        /// </summary>
        [DataMember]
        public readonly List<ColorStop> ColorStops = new List<ColorStop>();

        /// <summary>The colour model of a noise gradient.</summary>
        [DataMember]
        public PsColorModel ColorModel { get; set; }

        [DataMember]
        public bool ShowTransparency { get; set; }

        [DataMember]
        public bool UseVectorColor { get; set; }

        /// <summary>
        /// The noise gradient fields follow; they do not apply to a solid gradient.
        /// </summary>
        [DataMember]
        public uint RandomSeed { get; set; }

        [DataMember]
        public uint Roughness { get; set; }

        [DataMember]
        public readonly List<ushort> MinChannelValues = new List<ushort>();

        [DataMember]
        public readonly List<ushort> MaxChannelValues = new List<ushort>();
    }
}
