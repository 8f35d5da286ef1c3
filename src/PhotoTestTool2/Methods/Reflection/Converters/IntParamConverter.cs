/*
 * Reads and writes a 32-bit int as plain invariant-culture digits.
 */
#nullable disable
using System.Globalization;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    /// <summary>
    /// ParamConverter for integer numbers (32-bit). It uses invariant culture, e.g. number separator: '.' 
    /// </summary>
    public class IntParamConverter : ParamConverterBase<int>
    {
        protected override int ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            // NumberStyles.Integer allows whitespace and a leading sign but no decimal point or
            // group separator. So "1.5" throws a FormatException, and "2147483648", one past
            // int.MaxValue, throws an OverflowException.
            return int.Parse(stringValue, NumberStyles.Integer, PhotoUtils.INVARIANT_CULTURE);
        }

        protected override void SerializeValueInternal(int propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            builder.Append(propValue.ToString(PhotoUtils.INVARIANT_CULTURE));
        }
    }
}
