/*
 * Converts Point2D to and from a bracketed two-item text form built from the default separators.
 * Parsing checks the brackets, requires exactly one comma, splits the trimmed text and parses each
 * item as a double through the injected converter. Serializing writes the start symbol, X, the
 * item separator, Y and the end symbol, taken from the same separator set so the output can be
 * read back.
 */
using System.Text;
using GeometryPrimitives;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class Point2DParamConverter : ParamConverterBase<Point2D>
{
    private readonly IParamConverter<double> doubleConverter;
    private readonly MethodStringParser methodStringParser;

    public Point2DParamConverter(IParamConverter<double> doubleConverter, MethodStringParserFactory parserFactory)
    {
        this.doubleConverter = doubleConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override Point2D ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        var trimmedString = stringValue.Trim();
        // The bracket and comma checks look at the original text, while the split below works on
        // the trimmed copy.
        methodStringParser.EnsureBracketsSymbols(stringValue);
        methodStringParser.EnsureCommaCount(1, stringValue);
        var stringValues = methodStringParser.SplitItem(trimmedString);
        methodStringParser.EnsureSeparatedValues(stringValues);
        var x = doubleConverter.ParseValue(stringValues[0], options);
        var y = doubleConverter.ParseValue(stringValues[1], options);

        return new Point2D(x, y);
    }

    protected override void SerializeValueInternal(Point2D propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var block = methodStringParser.Separators;
        builder.Append(block.StartObject);
        doubleConverter.SerializeValue(propValue.X, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        doubleConverter.SerializeValue(propValue.Y, builder, options);
        builder.Append(block.EndObject);
    }
}
