/*
 * Reads and writes a float in the invariant culture, so '.' is the decimal separator whatever the
 * machine's culture is.
 */
#nullable disable
using System.Globalization;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class FloatParamConverter : ParamConverterBase<float>
    {
        protected override float ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            // NumberStyles.Float accepts a sign, a decimal point and an exponent such as "1.5e3",
            // but rejects group separators as in "1,000".
            return float.Parse(stringValue, NumberStyles.Float, PhotoUtils.INVARIANT_CULTURE);
        }

        protected override void SerializeValueInternal(float propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            builder.Append(propValue.ToString(PhotoUtils.INVARIANT_CULTURE));
        }
    }
}
