/*
 * Converts ScaleParams to and from text. An empty bracket pair stands for SizeMode.NONE; any other
 * value has three items: the BetweenPoints pair, the size mode and the uint rate. Serializing
 * writes the pair through the tuple converter with the caller's options. It then writes the mode
 * and rate with Enum2Int forced on.
 */
using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using static PhotoTestTool2.Methods.SQMethodRasterization;
using SpriteLib;
using ScaleParams = PhotoTestTool2.Methods.SQMethodTattoo.ScaleParams;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class ScaleParamsParamConverter : ParamConverterBase<ScaleParams>
{
    private readonly IParamConverter<Tuple<FacePoint, FacePoint>> tupleFacePoint2Converter;
    private readonly IParamConverter<SizeMode> sizeModeConverter;
    private readonly IParamConverter<uint> uintParamConverter;
    private readonly MethodStringParser methodStringParser;


    public ScaleParamsParamConverter(IParamConverter<Tuple<FacePoint, FacePoint>> tupleFacePoint2Converter,
        IParamConverter<SizeMode> sizeModeConverter, IParamConverter<uint> uintParamConverter,
        MethodStringParserFactory parserFactory)
    {
        this.tupleFacePoint2Converter = tupleFacePoint2Converter;
        this.sizeModeConverter = sizeModeConverter;
        this.uintParamConverter = uintParamConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override ScaleParams ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        // Only the exact text () after trimming counts as the empty form, while the serializer
        // builds its empty form from the separator symbols.
        if (stringValue.Trim() == "()")
        {
            return new ScaleParams { Method = SizeMode.NONE };
        }
        
        var parts = methodStringParser.SplitItem(stringValue);
        methodStringParser.EnsureSeparatedValues(parts);
        // Three commas are needed because the nested pair brings its own. The pair, then the mode,
        // then the rate give one comma inside the pair and two between the items.
        methodStringParser.EnsureCommaCount(3, stringValue);

        var given2Points = tupleFacePoint2Converter.ParseValue(parts[0], options);
        var method = sizeModeConverter.ParseValue(parts[1], options);
        var rate = uintParamConverter.ParseValue(parts[2], options);

        return new ScaleParams { BetweenPoints = given2Points, Method = method, Rate = rate };
    }

    protected override void SerializeValueInternal(ScaleParams propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var block = methodStringParser.Separators;

        // BetweenPoints and Rate are dropped for NONE, and parsing the empty form sets only
        // Method.
        if (propValue.Method == SizeMode.NONE)
        {
            builder.Append(block.StartObject);
            builder.Append(block.EndObject);
            return;
        }

        builder.Append(block.StartObject);
        tupleFacePoint2Converter.SerializeValue(propValue.BetweenPoints, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        // The with expression copies the options record with Enum2Int set and leaves the caller's
        // options unchanged. The same copy is also passed when writing the rate.
        var noEnumConverterOptions = options with { Enum2Int = true };
        sizeModeConverter.SerializeValue(propValue.Method, builder, noEnumConverterOptions);
        builder.Append(block.ObjectParamsSeparator);
        uintParamConverter.SerializeValue(propValue.Rate, builder, noEnumConverterOptions);
        builder.Append(block.EndObject);
    }
}
