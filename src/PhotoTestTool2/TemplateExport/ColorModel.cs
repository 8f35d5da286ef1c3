/*
 * Wraps one of six color representations in a single value and converts it to a
 * System.Drawing.Color; only the two RGB cases convert, the rest throw NotImplementedException.
 * Rgb goes through a cast to Rgb24 and then the same FromArgb path. A separate extension maps an
 * int type ID, via the Photoshop application's char ID, to a PsColorModel.
 */
using System.Drawing;
using OneOf;
using Photoshop;
using SixLabors.ImageSharp.ColorSpaces;
using SixLabors.ImageSharp.PixelFormats;

namespace PhotoTestTool2.TemplateExport;

[GenerateOneOf]
public partial class ColorModel : OneOfBase<Cmyk, L8, Hsv, CieLab, Rgb24, Rgb>
{
}

public static class ColorModelExtensions
{
    public static System.Drawing.Color ToRgb(this ColorModel colorModel)
    {
        return colorModel.Match(
            cmyk => throw new NotImplementedException(),
            l8  => throw new NotImplementedException(),
            hsv => throw new NotImplementedException(),
            cielab => throw new NotImplementedException(),
            rgb24 => ConvertRgb24ToColor(rgb24),
            rgb => ConvertRgbToColor(rgb)
        );
    }

        private static System.Drawing.Color ConvertRgb24ToColor(Rgb24 rgb24)
    {
        // The three-argument FromArgb sets alpha to 255, so the result is always fully opaque.
        return System.Drawing.Color.FromArgb(rgb24.R, rgb24.G, rgb24.B);
    }

    private static System.Drawing.Color ConvertRgbToColor(Rgb rgb)
    {
        var rgb24 = (Rgb24)rgb;
        return ConvertRgb24ToColor(rgb24);
    }
    
    /// <summary>
    /// Needs a live Application because the char ID comes from it; any char ID other than the three
    /// listed throws ArgumentException.
    /// </summary>
    public static PsColorModel ConvertToPsColorModel(this int value, Application app)
    {
        var charId = app.TypeIDToCharID(value);
        return charId switch
        {
            "RGBC" => PsColorModel.psRGBModel,
            "HSBl" => PsColorModel.psHSBModel,
            "LbCl" => PsColorModel.psLabModel,
            _ => throw new ArgumentException($"Unsupported ColorModel value {value}", nameof(value))
        };
    }

}
