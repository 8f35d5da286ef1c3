/*
 * Converts SpriteSize between two text forms. The project form, written when options.ForProject is
 * set, is the position mode, then a bracketed pair of face feature and value, then the size base.
 * The other form is a bracketed pair of size mode and value, followed by the size base only when
 * it is non-null. Only the project form can be parsed: text opening with the start symbol is
 * refused, and the top level must split into two or three items. A missing third item leaves
 * SizeBase null.
 */
using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using static PhotoTestTool2.Methods.SQMethodRasterization;
using SpriteLib;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class SpriteSizeParamConverter : ParamConverterBase<SpriteSize>
{
    private readonly IParamConverter<uint> uintParamConverter;
    private readonly IParamConverter<PositionModeEnum> positionModeConverter;
    private readonly IParamConverter<FaceFeature> faceFeatureConverter;
    private readonly IParamConverter<SizeMode> sizeModeParamConverter;
    private readonly IParamConverter<Tuple<FacePoint, FacePoint>> tuple2FacePointConverter;
    private readonly MethodStringParser methodStringParser;


    public SpriteSizeParamConverter(IParamConverter<uint> uintParamConverter,
        IParamConverter<PositionModeEnum> positionModeConverter,
        IParamConverter<Tuple<FacePoint, FacePoint>> tuple2FacePointConverter,
        IParamConverter<FaceFeature> faceFeatureConverter,
        IParamConverter<SizeMode> sizeModeParamConverter, MethodStringParserFactory parserFactory)
    {
        this.uintParamConverter = uintParamConverter;
        this.positionModeConverter = positionModeConverter;
        this.tuple2FacePointConverter = tuple2FacePointConverter;
        this.faceFeatureConverter = faceFeatureConverter;
        this.sizeModeParamConverter = sizeModeParamConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override SpriteSize ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        var trimmedString = stringValue.Trim();
        // An empty or all-whitespace input makes this index throw, and the base class reports that
        // as a parse error.
        if (trimmedString[0] == methodStringParser.Separators.StartObject)
        {
            ThrowHelper.Throw("Can't parse worker-specific, only project-specific supported");
        }

        var joinedValues = methodStringParser.SplitItem(trimmedString, false);
        methodStringParser.EnsureSeparatedValues(joinedValues);

        var spriteSizeLength = joinedValues.Count;
        // Two items mean there is no size base, and three carry one. Project output with a null
        // size base still has three items, the last being the tuple converter's null text.
        if (spriteSizeLength is < 2 or > 3)
        {
            ThrowHelper.Throw();
        }

        var positionMode = positionModeConverter.ParseValue(joinedValues[0], options);
        // The bracketed second item is split again into the feature and the value.
        var innerParameters = methodStringParser.SplitItem(joinedValues[1]);
        methodStringParser.EnsureSeparatedValues(innerParameters, 2);

        var feature = faceFeatureConverter.ParseValue(innerParameters[0], options);
        var value = uintParamConverter.ParseValue(innerParameters[1], options);

        var sizeBase = joinedValues.Count == 2 ? null : tuple2FacePointConverter.ParseValue(joinedValues[2], options);

        return new SpriteSize { PositionMode = positionMode, Feature = feature, Value = value, SizeBase = sizeBase };
    }

    protected override void SerializeValueInternal(SpriteSize propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var block = methodStringParser.Separators;
        if (options.ForProject) // serialize project-specific
        {
            // Position mode is written with Enum2Int off and the feature with it on, so the two
            // enums appear in different forms in the same output.
            positionModeConverter.SerializeValue(propValue.PositionMode, builder,
                options with { Enum2Int = false });
            builder.Append(block.ObjectParamsSeparator);
            builder.Append(block.StartObject);
            faceFeatureConverter.SerializeValue(propValue.Feature, builder, options with { Enum2Int = true });
            builder.Append(block.ObjectParamsSeparator);
            uintParamConverter.SerializeValue(propValue.Value, builder, options);
            builder.Append(block.EndObject);
        }
        else // serialize worker-specific
        {
            builder.Append(block.StartObject);
            // This form writes SizeMode rather than Feature, and ParseValueInternal does not read
            // it back.
            sizeModeParamConverter.SerializeValue(propValue.SizeMode, builder, options with { Enum2Int = true });
            builder.Append(block.ObjectParamsSeparator);
            uintParamConverter.SerializeValue(propValue.Value, builder, options);
            builder.Append(block.EndObject);
        }

        // for the worker, skip serializing of SizeBase param if it is null
        if (options.ForProject || propValue.SizeBase != null)
        {
            builder.Append(block.ObjectParamsSeparator);
            // In project form a null size base becomes the tuple converter's null text, which
            // parses back to null.
            tuple2FacePointConverter.SerializeValue(propValue.SizeBase, builder, options);
        }
    }
}
