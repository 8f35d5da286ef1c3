// Stand-in for SkiaSharp.Views.Mac's AppKit extensions: an SKImage made into an NSImage. SkiaSharp encodes the
// image as PNG and the NSImage is read from those bytes, as AppKit reads image data.
using AppKit;
using Foundation;

namespace SkiaSharp.Views.Mac;

public static class AppKitExtensions
{
    public static NSImage ToNSImage(this SKImage skiaImage)
    {
        using var data = skiaImage.Encode(SKEncodedImageFormat.Png, 100);
        return new NSImage(NSData.FromArray(data.ToArray()));
    }
}
