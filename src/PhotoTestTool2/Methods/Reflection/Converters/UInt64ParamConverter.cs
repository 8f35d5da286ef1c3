/*
 * Converts ulong parameters to and from text through PhotoUtils.INVARIANT_CULTURE, so serialized
 * digits parse back to the same value.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

using System.Globalization;
using System.Text;

using static PhotoTestTool2.TemplateExport.PhotoUtils;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class UInt64ParamConverter : ParamConverterBase<ulong>
{
    /// <summary>
    /// NumberStyles.Integer allows surrounding whitespace and a sign; a negative value or one above
    /// 18446744073709551615 makes ulong.Parse throw OverflowException.
    /// </summary>
    protected override ulong ParseValueInternal(string stringValue, ParamConverterParseOptions options) =>
        ulong.Parse(stringValue, NumberStyles.Integer, INVARIANT_CULTURE);

    protected override void SerializeValueInternal(ulong propValue, StringBuilder builder, ParamConverterSerializeOptions options) =>
        builder.Append(propValue.ToString(INVARIANT_CULTURE));
}
