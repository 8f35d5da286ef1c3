/*
 * Converts an optional pair of face points. Parsing returns null for empty, whitespace-only or
 * null text; otherwise it requires one comma, splits the trimmed text and reads each item through
 * the FacePoint converter. Serializing writes null as the null text in project mode and as nothing
 * otherwise. A pair is written as a bracketed two-item form whose items are the face points'
 * integer values.
 */
using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using static PhotoTestTool2.Methods.SQMethodRasterization;
using SpriteLib;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class Tuple2FacePointParamConverter : ParamConverterBase<Tuple<FacePoint, FacePoint>>
{
    private const string NullStringRepresentation = "null";

    private readonly IParamConverter<FacePoint> facePointParamConverter;

    private readonly IParamConverter<int> intParamConverter;
    private readonly MethodStringParser methodStringParser;

    public Tuple2FacePointParamConverter(IParamConverter<FacePoint> facePointParamConverter,
        IParamConverter<int> intParamConverter, MethodStringParserFactory parserFactory)
    {
        this.facePointParamConverter = facePointParamConverter;
        this.intParamConverter = intParamConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override Tuple<FacePoint, FacePoint> ParseValueInternal(string stringValue,
        ParamConverterParseOptions options)
    {
        var trimmedString = stringValue.Trim();
        // The null text is matched ordinally, so the case must be exact, and text such as NULL
        // goes on to normal parsing.
        if (string.IsNullOrEmpty(trimmedString) || string.CompareOrdinal(trimmedString, NullStringRepresentation) == 0)
        {
            return null;
        }

        // No bracket check is made here, and the comma count uses the untrimmed input.
        methodStringParser.EnsureCommaCount(1, stringValue);
        
        var stringValues = methodStringParser.SplitItem(trimmedString);
        methodStringParser.EnsureSeparatedValues(stringValues);
        var facepoint1 = facePointParamConverter.ParseValue(stringValues[0], options);
        var facepoint2 = facePointParamConverter.ParseValue(stringValues[1], options);

        return Tuple.Create(facepoint1, facepoint2);
    }

    protected override void SerializeValueInternal(Tuple<FacePoint, FacePoint> propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var block = methodStringParser.Separators;
        if (propValue == null)
        {
            if (options.ForProject)
                builder.Append(NullStringRepresentation);

            return;
        }

        builder.Append(block.StartObject);
        // Items are written as integers through the int converter, while parsing reads them
        // through the FacePoint converter.
        intParamConverter.SerializeValue((int)propValue.Item1, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        intParamConverter.SerializeValue((int)propValue.Item2, builder, options);
        builder.Append(block.EndObject);
    }
}
