using OneOf;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.TemplateExport;

// What OneOf's source generator makes of [GenerateOneOf] (the generator is not served): the constructor
// from the OneOf value and a conversion from each colour type.
public partial class ColorModel
{
    /// <summary>
    /// Wraps an already built union. The operators below build one from a single colour value, so
    /// an Rgb24 can go wherever a ColorModel is expected.
    /// </summary>
    public ColorModel(OneOf<Cmyk, L8, Hsv, CieLab, Rgb24, Rgb> _) : base(_) { }

    public static implicit operator ColorModel(Cmyk _) => new ColorModel(_);
    public static implicit operator ColorModel(L8 _) => new ColorModel(_);
    public static implicit operator ColorModel(Hsv _) => new ColorModel(_);
    public static implicit operator ColorModel(CieLab _) => new ColorModel(_);
    public static implicit operator ColorModel(Rgb24 _) => new ColorModel(_);
    public static implicit operator ColorModel(Rgb _) => new ColorModel(_);
}
