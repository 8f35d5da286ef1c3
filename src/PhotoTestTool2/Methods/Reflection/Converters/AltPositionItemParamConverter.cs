/*
 * Converts an AltPositionItemClass to and from a two-part bracketed object, with Attraction first
 * and Position second, and hands each part to its own injected converter. Parsing trims the text,
 * runs the parser's checks, splits it and parses the two parts. Serializing writes the same two
 * parts in the same order between StartObject and EndObject.
 */
#nullable disable

using System.Collections.Generic;
using System.Text;
using GeometryPrimitives;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class AltPositionItemParamConverter : ParamConverterBase<SQMethodFaceInsertion.AltPositionItemClass>
{
    private readonly IParamConverter<SpriteLib.PositionPoint> positionPointConverter;
    private readonly IParamConverter<Point2D> point2dConverter;
    private readonly MethodStringParser methodStringParser;

    public AltPositionItemParamConverter(IParamConverter<SpriteLib.PositionPoint> positionPointConverter,
        IParamConverter<Point2D> point2dConverter,
        MethodStringParserFactory parserFactory)
    {
        this.positionPointConverter = positionPointConverter;
        this.point2dConverter = point2dConverter;
        // The parser is built with the default separators, and SerializeValueInternal reads
        // Separators back from it, so the text it writes uses the same delimiters that parsing
        // splits on.
        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override SQMethodFaceInsertion.AltPositionItemClass ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        stringValue = stringValue.Trim();
        methodStringParser.EnsureBracketsSymbols(stringValue);
        List<string> words = methodStringParser.SplitItem(stringValue, true);
        methodStringParser.EnsureSeparatedValues(words);
        // Index 0 is always read as the attraction and index 1 as the position, which is the order
        // SerializeValueInternal writes them in; changing one side alone breaks round-tripping.
        return new()
        {
            Attraction = positionPointConverter.ParseValue(words[0], options),
            Position = point2dConverter.ParseValue(words[1], options)
        };
    }

    protected override void SerializeValueInternal(SQMethodFaceInsertion.AltPositionItemClass propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var separators = methodStringParser.Separators;
        builder.Append(separators.StartObject);

        positionPointConverter.SerializeValue(propValue.Attraction, builder, options);
        builder.Append(separators.ObjectParamsSeparator);
        point2dConverter.SerializeValue(propValue.Position, builder, options);

        builder.Append(separators.EndObject);
    }
}
