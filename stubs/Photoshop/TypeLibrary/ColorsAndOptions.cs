// Stands in for Photoshop's type library (COM, namespace Photoshop): colours and save options. Only the
// members the project calls; Photoshop.Impl's JSSolidColor, JSRGBColor, JSGrayColor, JSBMPSaveOptions,
// JSPNGSaveOptions and JSPhotoshopSaveOptions implement them.
namespace Photoshop
{
    public interface _SolidColor
    {
        RGBColor RGB { get; set; }
    }

    public interface SolidColor : _SolidColor
    {
    }

    public interface _RGBColor
    {
        double Red { get; set; }
        double Green { get; set; }
        double Blue { get; set; }
    }

    public interface RGBColor : _RGBColor
    {
    }

    public interface _GrayColor
    {
    }

    public interface GrayColor : _GrayColor
    {
    }

    public interface _BMPSaveOptions
    {
        bool AlphaChannels { get; set; }
        PsBMPDepthType Depth { get; set; }
        PsOperatingSystem OSType { get; set; }
        bool RLECompression { get; set; }
    }

    public interface BMPSaveOptions : _BMPSaveOptions
    {
    }

    public interface _PNGSaveOptions
    {
    }

    public interface PNGSaveOptions : _PNGSaveOptions
    {
    }

    public interface _PhotoshopSaveOptions
    {
    }

    public interface PhotoshopSaveOptions : _PhotoshopSaveOptions
    {
    }
}
