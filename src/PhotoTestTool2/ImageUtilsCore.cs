/*
 * Builds bordered thumbnails with ImageSharp. The source is scaled to fit inside the thumbnail
 * size, keeping its aspect ratio, and padded with white. The same fit is also computed by hand so
 * an optional inner border can be drawn around where the scaled picture lands. An optional outer
 * border marks the thumbnail edge, and the string overload loads a file and passes it to the image
 * overload.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Advanced;
using SixLabors.ImageSharp.Drawing.Processing;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using System;

namespace PhotoTestTool2
{
    public static class ImageUtilsCore
    {   
        public static Image GetThumbnailImage(Image img, Size thumbSize, bool outerBorder = true, bool innerBorder = true)
        {
            var srcSize = img.Size();

            // The fit scale is the smaller of the two axis ratios: a 400x200 image going into
            // 100x100 gives 0.25 and 0.5, so the scale is 0.25 and the picture is 100x50.
            var scale1 = (double)thumbSize.Width / srcSize.Width;
            var scale2 = (double)thumbSize.Height / srcSize.Height;
            var scale = Math.Min(scale1, scale2);

            var newSize = new Size((int)Math.Round(srcSize.Width * scale), (int)Math.Round(srcSize.Height * scale));
            // Very thin images can round to zero on one axis, e.g. 1000x2 at scale 0.1 gives
            // height 0. Such an axis is clamped to one pixel so the inner border stays visible.
            var hCrop = newSize.Width == 0;
            var vCrop = newSize.Height == 0;
            
            if (hCrop)
                newSize.Width = 1;
            if (vCrop)
                newSize.Height = 1;

            // These offsets centre the picture the way Pad mode does by default: in the 100x50
            // case x = 0 and y = 25.
            var x = (int)Math.Round((thumbSize.Width - newSize.Width) / 2.0);
            var y = (int)Math.Round((thumbSize.Height - newSize.Height) / 2.0);

            var opts = new ResizeOptions()
            {
                Size = thumbSize,
                PadColor = Color.White,
                Mode = ResizeMode.Pad,
            };

            // Clone resizes a copy and leaves the caller's image unchanged; the returned thumbnail
            // is a new image that the caller must dispose.
            var thumb = img.Clone(a => a.Resize(opts));

            thumb.Mutate(ctx =>
            {
                if (outerBorder)
                {
                    // The outer rectangle ends one pixel short of the size so the 1-pixel line
                    // falls inside the image.
                    ctx.Draw(Color.Gainsboro, 1,
                        new SixLabors.ImageSharp.RectangleF(0, 0, thumbSize.Width - 1, thumbSize.Height - 1)
                        );
                }

                if (innerBorder)
                {
                    ctx.Draw(Color.Gainsboro, 1, new SixLabors.ImageSharp.RectangleF(x, y, newSize.Width, newSize.Height));
                }
            });

            return thumb;
        }

        public static Image GetThumbnailImage(string path, Size ThumbSize, bool outerBorder = true, bool innerBorder = true)
        {
            // The loaded source is disposed on return, but the thumbnail is a separate clone and
            // outlives it.
            using var img = Image.Load(path);
            return GetThumbnailImage(img, ThumbSize, outerBorder, innerBorder);
        }
    }
}
