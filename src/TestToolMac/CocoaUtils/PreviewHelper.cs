/*
 * Builds small thumbnail images and styles the image view in table cells that show them.
 * CreatePreview scales an image to fit a 64-point square, keeping aspect ratio. AddPreviewBorder
 * gives a cell's first image view a thin gray border.
 */
using AppKit;
using CoreGraphics;
using System.Linq;

namespace TestToolMac.CocoaUtils
{
    public static class PreviewHelper
    {
        private const int PreviewSize = 64;

        public static NSImage CreatePreview(NSImage fullImage)
        {
            int width = PreviewSize;
            int height = PreviewSize;

            // The longer side becomes 64: a 200x100 image gives 64x32. Square images take the else
            // branch and stay 64x64.
            if (fullImage.Size.Width > fullImage.Size.Height)
            {
                height = (int)(PreviewSize * fullImage.Size.Height / fullImage.Size.Width);
            }
            else
            {
                width = (int)(PreviewSize * fullImage.Size.Width / fullImage.Size.Height);
            }

            var resizedImage = new NSImage(new CGSize(width, height));
            var target = new CGRect(0, 0, width, height);
            var source = new CGRect(0, 0, fullImage.Size.Width, fullImage.Size.Height);
            // Drawing lands in the new image only between LockFocus and UnlockFocus. Copy replaces
            // pixels instead of blending them.
            resizedImage.LockFocus();
            fullImage.Draw(target, source, NSCompositingOperation.Copy, 1f);
            resizedImage.UnlockFocus();

            return resizedImage;
        }

        public static void AddPreviewBorder(NSTableCellView cellView)
        {
            var imageView = cellView?.Subviews?.FirstOrDefault(view => view is NSImageView);

            if (imageView != null)
            {
                imageView.WantsLayer = true;
                imageView.Layer.MasksToBounds = true;
                imageView.Layer.BorderColor = NSColor.FromRgb(160, 160, 160).CGColor;
                imageView.Layer.BorderWidth = 0.5f;
            }
        }
    }
}
