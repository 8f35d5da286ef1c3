/*
 * Passes text through unchanged in both directions, with no escaping, so a value holding separator
 * symbols is written as is. A null value appends nothing to the builder.
 */
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class StringParamConverter : ParamConverterBase<string>
{
    protected override string ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        return stringValue;
    }

    protected override void SerializeValueInternal(string propValue, StringBuilder builder, ParamConverterSerializeOptions options)
    {
        builder.Append(propValue);
    }
}
