/*
 * Small ImageSharp helpers for sprite images: resizing a PNG file by a scale factor, creating a
 * fully transparent RGBA canvas, and drawing an orange-red dashed border and a white-and-red
 * centre marker onto an image in place.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Drawing;
using SixLabors.ImageSharp.Drawing.Processing;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using System;
using System.Linq;

namespace PhotoTestTool2.TemplateExport
{
    public static class Magick
    {
        public static void CopyAndResizePNG(string fromPNG, string toPNG, double scale)
        {
            using (var image = SixLabors.ImageSharp.Image.Load( fromPNG ))
            {
                // Both sides are scaled and then rounded with Math.Round's default to-even rule,
                // so 1000x333 at scale 0.5 becomes 500x166.
                image.Mutate( x => x.Resize( (int)Math.Round( scale * image.Width ), (int)Math.Round( scale * image.Height ) ) );
                image.SaveAsPng( toPNG );
            }
        }

        public static SixLabors.ImageSharp.Image CreateTransparentImage(int width, int height)
        {
            return new SixLabors.ImageSharp.Image<Rgba32>( width, height, (Rgba32)SixLabors.ImageSharp.Color.Transparent );
        }

        public static void DrawSpriteBorder(SixLabors.ImageSharp.Image image, float factor)
        {
            // Border thickness follows the longer side: 920x460 with factor 1 gives 10 px, with 4
            // px dashes and 2 px gaps.
            float borderWidth = Math.Max( image.Width, image.Height ) / 92f / factor;
            float borderPad = borderWidth / 2;
            var drawOptions = new SixLabors.ImageSharp.Drawing.Processing.PenOptions( SixLabors.ImageSharp.Color.OrangeRed, borderWidth, new float[] { 0.4f * borderWidth, 0.2f * borderWidth }) { EndCapStyle = EndCapStyle.Round };
            var pen = new PatternPen(drawOptions);
            // The stroke is centred on the rectangle edge, so insetting by half the width keeps it
            // inside the image; for 920x460 the rectangle is 5,5,910,450.
            var border = new RectangleF( borderPad, borderPad, image.Width - borderPad * 2, image.Height - borderPad * 2 );
            image.Mutate( img => img.Draw( pen, border ) );
        }

        /// <summary>
        /// Создает маркер anchor для изображения image:
        /// - белый квадрат со стороной cSize, 
        /// - в центре нарисован красный квадрат со стороной bSize.
        /// </summary>
        public static void DrawSpriteAnchor(SixLabors.ImageSharp.Image image, int cSize, int bSize)
        {
            // Integer division centres the square, so a 101x101 image with cSize 11 gives left and
            // top 45. The red square is filled second so that it sits on top of the white one.
            var left = image.Width / 2 - cSize / 2;
            var top = image.Height / 2 - cSize / 2;
            var width = cSize;
            var height = cSize;

            image.Mutate( i => i.Fill( SixLabors.ImageSharp.Color.White, new RectangleF(left, top, width, height) ) );

            left = image.Width / 2 - bSize / 2;
            top = image.Height / 2 - bSize / 2;
            width = bSize;
            height = bSize;

            image.Mutate( i => i.Fill( SixLabors.ImageSharp.Color.Red, new RectangleF( left, top, width, height ) ) );
        }
    }
}
