/*
 * Converts between packed integer colors and AppKit NSColor values, and closes the shared color
 * panel. Integers are split into bytes and scaled to 0–1 components; NSColor goes back to 0–255
 * RGB after conversion to an RGB color space. Alpha is dropped in both directions.
 */
using AppKit;
using CoreGraphics;
using ObjCRuntime;

namespace TestToolMac.CocoaUtils
{
    public static class ColorHelper
    {
        private const int FloatToIntCoef = 255;

        private static void IntArgbToNfloatRgb(int argb, out nfloat red, out nfloat green, out nfloat blue)
        {
            // The unchecked cast keeps the bit pattern, so negative values with a high alpha byte
            // still yield correct channel bytes.
            uint unsigned = unchecked((uint)argb);
            // Each channel is one byte: 0xFF336699 gives blue 0x99 = 153, so 153 / 255 = 0.6.
            blue =  (nfloat)(unsigned        % 0x100) / (nfloat)FloatToIntCoef;
            green = (nfloat)((unsigned >> 8)  % 0x100) / (nfloat)FloatToIntCoef;
            red =   (nfloat)((unsigned >> 16) % 0x100) / (nfloat)FloatToIntCoef;
        }

        public static NSColor NSColorFromIntArgb(int argb)
        {
            IntArgbToNfloatRgb(argb, out var red, out var green, out var blue);
            return NSColor.FromRgb(red, green, blue);
        }

        public static (int r, int g, int b) NSColorToIntRgb(this NSColor color)
        {
            if (color.ColorSpace.ColorSpaceModel != NSColorSpaceModel.RGB)
            {
                // GetRgba needs an RGB-model color, so grayscale or catalog colors are converted
                // first.
                color = color.UsingColorSpace(NSColorSpace.GenericRGBColorSpace);
            };

            color.GetRgba(out var red, out var green, out var blue, out var alpha);

            return ((int)(red * FloatToIntCoef), (int)(green * FloatToIntCoef), (int)(blue * FloatToIntCoef));
        }

        public static void CloseColorWell()
        {
            if (NSColorPanel.SharedColorPanel.IsVisible)
            {
                NSColorPanel.SharedColorPanel.PerformClose(null);
            }
        }
    }
}
