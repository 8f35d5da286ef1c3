/*
 * Reads and writes a double with a shared number format that uses '.' as the decimal separator and
 * no group separator.
 */
#nullable disable
using System.Globalization;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class DoubleParamConverter : ParamConverterBase<double>
    {
        public static readonly NumberFormatInfo FLOAT3NF = GetFloat3NumberFormat();

        public static NumberFormatInfo GetFloat3NumberFormat()
        {
            var decimalNumberFormat = new NumberFormatInfo();
            decimalNumberFormat.NumberDecimalSeparator = ".";
            decimalNumberFormat.NumberGroupSeparator = "";
            decimalNumberFormat.NumberDecimalDigits = 3;
            return decimalNumberFormat;
        }

        protected override double ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no group
            // separators, so "1,5" or "1,000" fail to parse.
            return double.Parse(stringValue, NumberStyles.Float, FLOAT3NF);
        }

        protected override void SerializeValueInternal(double propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            // ToString with only a format provider uses the general format, so NumberDecimalDigits
            // does not shorten the output here: 1.23456 is written as "1.23456".
            builder.Append(propValue.ToString(FLOAT3NF));
        }
    }
}
