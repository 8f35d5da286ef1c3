/*
 * Converts uint parameters to and from text through PhotoUtils.INVARIANT_CULTURE, so serialized
 * digits parse back to the same value.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

using System.Globalization;
using System.Text;

using static PhotoTestTool2.TemplateExport.PhotoUtils;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class UIntParamConverter : ParamConverterBase<uint>
{
    /// <summary>
    /// NumberStyles.Integer allows surrounding whitespace and a sign; a negative value or one above
    /// 4294967295 makes uint.Parse throw OverflowException.
    /// </summary>
    protected override uint ParseValueInternal(string stringValue, ParamConverterParseOptions options) =>
        uint.Parse(stringValue, NumberStyles.Integer, INVARIANT_CULTURE);

    protected override void SerializeValueInternal(uint propValue, StringBuilder builder, ParamConverterSerializeOptions options) =>
        builder.Append(propValue.ToString(INVARIANT_CULTURE));
}
