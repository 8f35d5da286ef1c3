/*
 * Parses and writes a gradient map stop. The text is split into two values: the first goes to the
 * colour converter and the second to the int converter. On output, the same two parts are written
 * between the parser's object brackets.
 */
using System.Drawing;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using static PhotoTestTool2.Methods.SQMethodGradientMap;

namespace PhotoTestTool2.Methods.Reflection.Converters;

/// <summary>
/// A colour stop of a gradient map as "((r,g,b),location)": its colour as <see cref="ColorParamConverter"/>
/// writes it, then its location.
/// </summary>
public class ColorPointParamConverter : ParamConverterBase<ColorPoint>
{
    private readonly IParamConverter<Color> colorParamConverter;
    private readonly IParamConverter<int> intParamConverter;
    private readonly MethodStringParser methodStringParser;

    public ColorPointParamConverter(IParamConverter<Color> colorParamConverter, IParamConverter<int> intParamConverter,
        MethodStringParserFactory parserFactory)
    {
        this.colorParamConverter = colorParamConverter;
        this.intParamConverter = intParamConverter;

        // The default separators are used both to split and to write, so what
        // SerializeValueInternal writes is what SplitItem splits.
        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override ColorPoint ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        var stringValues = methodStringParser.SplitItem(stringValue.Trim());
        // Checks that the split gave two values before either converter runs.
        methodStringParser.EnsureSeparatedValues(stringValues, 2);

        // Both parts get the same parse options as the whole stop.
        var color = colorParamConverter.ParseValue(stringValues[0], options);
        var location = intParamConverter.ParseValue(stringValues[1], options);

        return new ColorPoint(color, location);
    }

    protected override void SerializeValueInternal(ColorPoint propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        // For the format in the summary, red at 50 comes out as its colour text and 50, joined by
        // the separator, inside the outer brackets.
        var block = methodStringParser.Separators;
        builder.Append(block.StartObject);
        colorParamConverter.SerializeValue(propValue.Color, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        intParamConverter.SerializeValue(propValue.Location, builder, options);
        builder.Append(block.EndObject);
    }
}
