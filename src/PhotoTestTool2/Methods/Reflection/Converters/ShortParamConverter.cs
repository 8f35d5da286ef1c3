/*
 * Reads and writes a short using the invariant culture. NumberStyles.Integer allows surrounding
 * whitespace and a leading sign. Text outside the short range, such as 40000, throws
 * OverflowException, which the base class turns into a parse error.
 */
using System.Globalization;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class ShortParamConverter : ParamConverterBase<short>
{
    protected override short ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        return short.Parse(stringValue, NumberStyles.Integer, PhotoUtils.INVARIANT_CULTURE);
    }

    protected override void SerializeValueInternal(short propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        builder.Append(propValue.ToString(PhotoUtils.INVARIANT_CULTURE));
    }
}
