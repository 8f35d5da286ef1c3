/*
 * Computes the zoom that makes an image fit inside a fixed area of 61.77 by 109.82 mm at a given
 * pixel density.
 */
using System;

namespace ControlLibrary
{
    public static class SystemDPI
    {
        private const float desiredWInMm = 61.77f;
        private const float desiredHInMm = 109.82f;

        public static float CalculateZoomForPhone(float imageWidth, float imageHeight, int dpi)
        {
            // Converts dots per inch to pixels per millimetre; for example, 254 dpi gives 10.
            float scale = dpi / 25.4f;
            return CalculateZoomForPhone(imageWidth, imageHeight, scale, scale);
        }

        public static float CalculateZoomForPhone(float imageWidth, float imageHeight, float scaleX, float scaleY)
        {
            float zx = (desiredWInMm * scaleX) / imageWidth;
            float zy = (desiredHInMm * scaleY) / imageHeight;

            // Takes the smaller factor so that both dimensions fit inside the target area.
            return Math.Min(zy, zx);
        }
    }
}
