/*
 * Converts Point3F to and from a bracketed three-item text form built from the default separators.
 * Parsing checks the brackets, requires exactly two commas, splits the trimmed text and parses X,
 * Y and Z as floats through the injected converter. Serializing writes the three components
 * between the start and end symbols, divided by the item separator from the same set.
 */
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class Point3FParamConverter : ParamConverterBase<Point3F>
{
    private readonly IParamConverter<float> floatConverter;
    private readonly MethodStringParser methodStringParser;

    public Point3FParamConverter(IParamConverter<float> floatConverter, MethodStringParserFactory parserFactory)
    {
        this.floatConverter = floatConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override Point3F ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        var trimmedString = stringValue.Trim();
        methodStringParser.EnsureBracketsSymbols(stringValue);
        // Two commas are needed for three components, so text holding only X and Y fails here
        // before any float is parsed.
        methodStringParser.EnsureCommaCount(2, stringValue);
        var stringValues = methodStringParser.SplitItem(trimmedString);
        methodStringParser.EnsureSeparatedValues(stringValues);

        var x = floatConverter.ParseValue(stringValues[0], options);
        var y = floatConverter.ParseValue(stringValues[1], options);
        var z = floatConverter.ParseValue(stringValues[2], options);

        return new Point3F(x, y, z);
    }

    protected override void SerializeValueInternal(Point3F propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        // Reading the separators from the parser keeps the written text in the form
        // ParseValueInternal expects.
        var block = methodStringParser.Separators;
        builder.Append(block.StartObject);
        floatConverter.SerializeValue(propValue.X, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        floatConverter.SerializeValue(propValue.Y, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        floatConverter.SerializeValue(propValue.Z, builder, options);
        builder.Append(block.EndObject);
    }
}
