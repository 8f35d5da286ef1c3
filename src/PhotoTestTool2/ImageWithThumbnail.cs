/*
 * Loads an image once to record its full path, pixel size, nearest template orientation and a
 * thumbnail. It then releases the full image and keeps only the thumbnail, which Dispose releases.
 */
using PhotoTestTool2.TemplateExport;
using SixLabors.ImageSharp;
using System;
using System.IO;
using System.Linq;

namespace PhotoTestTool2
{
    public class ImageWithThumbnail : IDisposable
    {
        private bool disposed;

        public TemplateOrientation Orientation { get; }
        public int Width { get; }
        public int Height { get; }
        public string Path { get; }
        public Image Thumbnail { get; }

        public ImageWithThumbnail(string path, Size thumbnailSize)
        {
            // Stored as an absolute path, resolved against the current directory at construction
            // time.
            Path = System.IO.Path.GetFullPath(path);
             
            using (var img = Image.Load(path))
            {
                Width = img.Width;
                Height = img.Height;

                Orientation = GetOrientation(Width, Height);
                Thumbnail = ImageUtilsCore.GetThumbnailImage(img, thumbnailSize);
            }
        }

        private TemplateOrientation GetOrientation(int width, int height)
        {
            var ratio = (double)width / height;

            // Pairs each traditional orientation with the distance between its proportion and the
            // image's width/height ratio.
            var q = TemplateOrientationExtensions.GetTraditionalOrientations().Select(x => (Math.Abs(ratio - x.GetProportion()), x)).ToList();
            var minDelta = q.Min(x => x.Item1);
            // Orientations within 0.00001 of the smallest distance count as ties, and the fixed
            // order below picks the first of them: Horizontal wins over Square, Square over
            // Vertical, and Vertical over Stories.
            var qq = q.Where(x => Math.Abs(x.Item1 - minDelta) < 0.00001).Select(x => x.x);
            return new[] {
                TemplateOrientation.Horizontal,
                TemplateOrientation.Square,
                TemplateOrientation.Vertical,
                TemplateOrientation.Stories,
            }.Intersect(qq).First();

    }

        protected virtual void Dispose(bool disposing)
        {
            // Once the flag is set, further Dispose calls do nothing.
            if (disposed)
                return;

            if (disposing)
            {
                Thumbnail?.Dispose();
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
