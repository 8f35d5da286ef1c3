/*
 * Converts PositionPoint to and from a bracketed two-item text form using the default separators.
 * Parsing reads the first item through the FacePoint converter and the second as a double.
 * Serializing writes the face point as its integer value through the int converter, then the
 * weight. Text written here therefore reaches the FacePoint converter as a number when it is read
 * back.
 */
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using PhotoTestTool2.TemplateExport;
using SpriteLib;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class PositionPointParamConverter : ParamConverterBase<PositionPoint>
{
    private readonly IParamConverter<FacePoint> enumConverterParam;
    private readonly IParamConverter<double> doubleParamConverter;
    private readonly IParamConverter<int> intParamConverter;
    private readonly MethodStringParser methodStringParser;

    public PositionPointParamConverter(IParamConverter<FacePoint> enumConverterParam, IParamConverter<double> doubleParamConverter,
        IParamConverter<int> intParamConverter, MethodStringParserFactory parserFactory)
    {
        this.enumConverterParam = enumConverterParam;
        this.doubleParamConverter = doubleParamConverter;
        this.intParamConverter = intParamConverter;

        methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
    }

    protected override PositionPoint ParseValueInternal(string stringValue, ParamConverterParseOptions options)
    {
        var trimmedString = stringValue.Trim();
        // Unlike the point converters, the bracket check here uses the trimmed text, while the
        // comma check still uses the original.
        methodStringParser.EnsureBracketsSymbols(trimmedString);
        methodStringParser.EnsureCommaCount(1, stringValue);
        var stringValues = methodStringParser.SplitItem(trimmedString);
        methodStringParser.EnsureSeparatedValues(stringValues);

        var facePoint = enumConverterParam.ParseValue(stringValues[0], options);
        var weight = doubleParamConverter.ParseValue(stringValues[1], options);

        return new PositionPoint {facePoint = facePoint, weight = weight};
    }

    protected override void SerializeValueInternal(PositionPoint propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        var block = methodStringParser.Separators;
        builder.Append(block.StartObject);
        // Because of this cast the enum converter is not used for output, so the face point is
        // written as a number whatever the options say about enums.
        intParamConverter.SerializeValue((int)propValue.facePoint, builder, options);
        builder.Append(block.ObjectParamsSeparator);
        doubleParamConverter.SerializeValue(propValue.weight, builder, options);
        builder.Append(block.EndObject);
    }
}
