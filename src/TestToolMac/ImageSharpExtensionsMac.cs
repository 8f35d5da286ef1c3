/*
 * Converts an ImageSharp image to an AppKit NSImage by encoding it as PNG into memory and letting
 * AppKit decode those bytes.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Advanced;
using SixLabors.ImageSharp.Formats.Png;
using System.IO;

namespace TestToolMac
{
    public static class ImageSharpExtensionsMac
    {
        public static NSImage ToNsImage(this Image image)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                var encoder = image.GetConfiguration().ImageFormatsManager.FindEncoder(PngFormat.Instance);
                image.Save(stream, encoder);
                // Rewind, since saving leaves the position at the end and decoding would start
                // past the data.
                stream.Seek(0, SeekOrigin.Begin);
                return NSImage.FromStream(stream);
            }
        }
    }
}
