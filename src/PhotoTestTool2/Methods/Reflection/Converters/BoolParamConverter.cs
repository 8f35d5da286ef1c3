/*
 * Reads a bool with bool.Parse and writes it as upper-case TRUE or FALSE.
 */
#nullable disable
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class BoolParamConverter : ParamConverterBase<bool>
    {
        protected override bool ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            return bool.Parse(stringValue);
        }

        protected override void SerializeValueInternal(bool propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            // bool.Parse ignores case and surrounding whitespace, so the upper-case text written
            // here parses back to the same value.
            builder.Append(propValue ? "TRUE" : "FALSE");
        }
    }
}
