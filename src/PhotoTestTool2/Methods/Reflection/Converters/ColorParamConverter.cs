/*
 * Converts a Color to and from a bracketed list of three byte components, red, green and blue,
 * each handled by the injected byte converter. Parsing runs the parser's bracket and comma-count
 * checks, splits the trimmed text and builds the colour. Serializing writes R, G and B between
 * StartObject and EndObject, with ObjectParamsSeparator between them.
 */
#nullable disable

using System.Collections.Generic;
using System.Drawing;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class ColorParamConverter : ParamConverterBase<Color>
    {
        private readonly IParamConverter<byte> byteParamConverter;
        private readonly MethodStringParser methodStringParser;

        public ColorParamConverter(IParamConverter<byte> byteParamConverter, MethodStringParserFactory parserFactory)
        {
            this.byteParamConverter = byteParamConverter;
            this.methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
        }

        protected override Color ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            string changedStringValue = stringValue.Trim();
            methodStringParser.EnsureBracketsSymbols(stringValue);
            methodStringParser.EnsureCommaCount(2, stringValue);
            List<string> words = methodStringParser.SplitItem(changedStringValue, true);
            methodStringParser.EnsureSeparatedValues(words);
            // Words are read in the order red, green, blue, the same order SerializeValueInternal
            // writes them in.
            byte r = byteParamConverter.ParseValue(words[0], options);
            byte g = byteParamConverter.ParseValue(words[1], options);
            byte b = byteParamConverter.ParseValue(words[2], options);
            // The three-argument FromArgb sets alpha to 255, and serializing never writes alpha. A
            // colour with R=10, G=20, B=30 and alpha 128 therefore comes back fully opaque.
            return Color.FromArgb(r, g, b);
        }

        protected override void SerializeValueInternal(Color propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            var separators = methodStringParser.Separators;

            builder.Append(separators.StartObject);
            byteParamConverter.SerializeValue(propValue.R, builder, options);
            builder.Append(separators.ObjectParamsSeparator);
            byteParamConverter.SerializeValue(propValue.G, builder, options);
            builder.Append(separators.ObjectParamsSeparator);
            byteParamConverter.SerializeValue(propValue.B, builder, options);
            builder.Append(separators.EndObject);
        }
    }
}
