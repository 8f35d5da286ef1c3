// Stand-in for SixLabors.ImageSharp.Drawing.Processing.RichTextOptions: the text options of DrawText.
using SixLabors.Fonts;

namespace SixLabors.ImageSharp.Drawing.Processing
{
    public class RichTextOptions : TextOptions
    {
        public RichTextOptions(Font font) : base(font)
        {
        }
    }
}
