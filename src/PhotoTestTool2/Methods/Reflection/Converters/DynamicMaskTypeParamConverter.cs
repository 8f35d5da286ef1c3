/*
 * Converts a DynamicMaskType to and from a two-part object: the mask kind, then the face segments
 * nested inside their own brackets. Parsing splits the text into exactly two values, parses the
 * first as a DynamicMaskKind, drops one character from each end of the second and parses the rest
 * as FaceSegments. Serializing writes the kind, then the segments wrapped in a second StartObject
 * and EndObject pair.
 */
#nullable disable
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class DynamicMaskTypeParamConverter : ParamConverterBase<DynamicMaskType>
    {
        private readonly IParamConverter<DynamicMaskKind> maskKindConverter;
        private readonly IParamConverter<FaceSegments> faceSegmentsConverter;
        private readonly MethodStringParser methodStringParser;

        public DynamicMaskTypeParamConverter(
            IParamConverter<DynamicMaskKind> maskKindConverter,
            IParamConverter<FaceSegments> faceSegmentsConverter,
            MethodStringParserFactory parserFactory)
        {
            this.maskKindConverter = maskKindConverter;
            this.faceSegmentsConverter = faceSegmentsConverter;
            this.methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
        }

        protected override DynamicMaskType ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            var values = methodStringParser.SplitItem(stringValue, true);
            // Any count other than two, such as a missing segments part, stops the parse through
            // ThrowHelper.Throw.
            if (values.Count != 2)
            {
                PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions.ThrowHelper.Throw();
            }
            var str1 = values[0];
            var str2 = values[1];
            var maskKind = maskKindConverter.ParseValue(str1, options);
            FaceSegments maskParts;
            // The first and last characters are taken to be the inner StartObject and EndObject
            // that SerializeValueInternal writes around the segments. A second value shorter than
            // two characters makes this range throw.
            str2 = str2[1..^1];
            maskParts = faceSegmentsConverter.ParseValue(str2, options);
            return new DynamicMaskType(maskKind, maskParts);
        }

        protected override void SerializeValueInternal(DynamicMaskType propValue, StringBuilder builder,
            ParamConverterSerializeOptions options)
        {
            var separators = methodStringParser.Separators;
            builder.Append(separators.StartObject);
            maskKindConverter.SerializeValue(propValue.MaskKind, builder, options);
            builder.Append(separators.ObjectParamsSeparator);
            builder.Append(separators.StartObject);
            faceSegmentsConverter.SerializeValue(propValue.MaskParts, builder, options);
            builder.Append(separators.EndObject);
            builder.Append(separators.EndObject);
        }
    }
}
