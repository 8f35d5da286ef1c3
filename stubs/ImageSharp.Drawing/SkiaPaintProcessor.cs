// Part of the SixLabors.ImageSharp.Drawing stand-in: an ImageSharp processor that lets SkiaSharp paint a
// layer the size of the image and blends that layer (source over) into every frame's pixels.
using System.Numerics;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing.Processors;
using SkiaSharp;

namespace SixLabors.ImageSharp.Drawing.Processing
{
    internal sealed class SkiaPaintProcessor : IImageProcessor
    {
        private readonly Action<SKCanvas> paint;

        public SkiaPaintProcessor(Action<SKCanvas> paint) => this.paint = paint;

        /// <summary>
        /// The sourceRectangle is dropped, so every frame is painted over its whole area, whereas
        /// ImageSharp's own processors limit their work to that rectangle.
        /// </summary>
        public IImageProcessor<TPixel> CreatePixelSpecificProcessor<TPixel>(Configuration configuration, Image<TPixel> source, Rectangle sourceRectangle)
            where TPixel : unmanaged, IPixel<TPixel>
            => new Processor<TPixel>(configuration, source, paint);

        private sealed class Processor<TPixel> : IImageProcessor<TPixel> where TPixel : unmanaged, IPixel<TPixel>
        {
            private readonly Configuration configuration;
            private readonly Image<TPixel> image;
            private readonly Action<SKCanvas> paint;

            public Processor(Configuration configuration, Image<TPixel> image, Action<SKCanvas> paint)
            {
                this.configuration = configuration;
                this.image = image;
                this.paint = paint;
            }

            public void Execute()
            {
                using var layer = new SKBitmap(new SKImageInfo(image.Width, image.Height, SKColorType.Rgba8888, SKAlphaType.Premul));
                using (var canvas = new SKCanvas(layer))
                {
                    canvas.Clear(SKColors.Transparent);
                    paint(canvas);
                }

                byte[] src = layer.GetPixelSpan().ToArray();
                int stride = layer.RowBytes;
                foreach (ImageFrame<TPixel> frame in image.Frames)
                {
                    frame.ProcessPixelRows(accessor =>
                    {
                        var vectors = new Vector4[accessor.Width];
                        for (int y = 0; y < accessor.Height; y++)
                        {
                            Span<TPixel> row = accessor.GetRowSpan(y);
                            PixelOperations<TPixel>.Instance.ToVector4(configuration, row, vectors);
                            ReadOnlySpan<byte> srcRow = src.AsSpan(y * stride, accessor.Width * 4);
                            for (int x = 0; x < accessor.Width; x++)
                            {
                                float sa = srcRow[x * 4 + 3] / 255f;
                                if (sa == 0)
                                    continue;
                                // premultiplied source over unpremultiplied destination
                                var s = new Vector3(srcRow[x * 4], srcRow[x * 4 + 1], srcRow[x * 4 + 2]) / 255f;
                                Vector4 d = vectors[x];
                                // Blending here is always source over, whereas
                                // ImageSharp.Drawing's own drawing follows the GraphicsOptions'
                                // colour blending and alpha composition modes.
                                float da = d.W * (1 - sa);
                                float a = sa + da;
                                var rgb = (s + new Vector3(d.X, d.Y, d.Z) * da) / a;
                                vectors[x] = new Vector4(rgb, a);
                            }

                            PixelOperations<TPixel>.Instance.FromVector4Destructive(configuration, vectors, row);
                        }
                    });
                }
            }

            public void Dispose()
            {
            }
        }
    }
}
