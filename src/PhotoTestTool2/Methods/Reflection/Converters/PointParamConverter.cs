/*
 * Converts System.Drawing.Point to and from a bracketed pair of integers using the default
 * separators. Parsing checks the brackets, requires exactly one comma, splits the trimmed text and
 * parses X and Y through the injected int converter. Serializing writes the start symbol, X, the
 * item separator, Y and the end symbol.
 */
using System.Drawing;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class PointParamConverter : ParamConverterBase<Point>
{
    private readonly IParamConverter<int> intParamConverter;
    private readonly MethodStringParser methodStringParser;

    public PointParamConverter(IParamConverter<int> intParamConverter, MethodStringParserFactory parserFactory)
    {
        this.intParamConverter = intParamConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override Point ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        var trimmedString = stringValue.Trim();
        methodStringParser.EnsureBracketsSymbols(stringValue);
        methodStringParser.EnsureCommaCount(1, stringValue);
        var stringValues = methodStringParser.SplitItem(trimmedString);
        methodStringParser.EnsureSeparatedValues(stringValues);
        // An item such as 1.5 is handed to the int converter unchanged, so whether it is accepted
        // depends on that converter. Any exception it throws becomes a parse error in the base
        // class.
        var x = intParamConverter.ParseValue(stringValues[0], options);
        var y = intParamConverter.ParseValue(stringValues[1], options);

        return new Point(x, y);
    }

    protected override void SerializeValueInternal(Point propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var block = methodStringParser.Separators;
        builder.Append(block.StartObject);
        intParamConverter.SerializeValue(propValue.X, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        intParamConverter.SerializeValue(propValue.Y, builder, options);
        builder.Append(block.EndObject);
    }
}
