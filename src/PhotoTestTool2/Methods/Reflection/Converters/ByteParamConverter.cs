/*
 * Reads and writes a byte as a plain integer in the invariant culture.
 */
#nullable disable
using System.Globalization;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class ByteParamConverter : ParamConverterBase<byte>
    {
        protected override byte ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            // NumberStyles.Integer allows surrounding whitespace and a leading sign but no decimal
            // point; anything outside 0 to 255, such as "256", throws an OverflowException.
            return byte.Parse(stringValue, NumberStyles.Integer, PhotoUtils.INVARIANT_CULTURE);
        }

        protected override void SerializeValueInternal(byte propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            builder.Append(propValue.ToString(PhotoUtils.INVARIANT_CULTURE));
        }
    }
}
