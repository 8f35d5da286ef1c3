/*
 * Converts a Dictionary to and from a flat sequence of bracketed key-value pairs, handing each key
 * and value to its own injected converter. Parsing treats blank text as an empty dictionary;
 * otherwise it splits the text into items and each item into exactly two parts. Serializing writes
 * each pair as StartObject, key, ObjectParamsSeparator, value, EndObject, with
 * ObjectParamsSeparator between pairs.
 */
#nullable disable

using System.Collections.Generic;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    public class DictionaryParamConverter<TKey, TValue> : ParamConverterBase<Dictionary<TKey, TValue>>
    {
        private readonly IParamConverter<TKey> keyConverter;
        private readonly IParamConverter<TValue> valueConverter;
        private readonly MethodStringParser methodStringParser;

        public DictionaryParamConverter(IParamConverter<TKey> keyConverter, IParamConverter<TValue> valueConverter, MethodStringParserFactory parserFactory)
        {
            this.keyConverter = keyConverter;
            this.valueConverter = valueConverter;
            this.methodStringParser = parserFactory.Create(ParamConverterSeparators.Default);
        }

        protected override Dictionary<TKey, TValue> ParseValueInternal(string stringValue, ParamConverterParseOptions options)
        {
            string changedStringValue = stringValue.Trim();
            // An empty dictionary serializes to nothing at all, so this check lets that text parse
            // back as empty before the bracket checks run.
            if (changedStringValue.Length == 0)
            {
                return new Dictionary<TKey, TValue>();
            }

            methodStringParser.EnsureBracketsSymbols(stringValue);
            var words = methodStringParser.SplitItem(changedStringValue, false);
            methodStringParser.EnsureSeparatedValues(words);
            var result = new Dictionary<TKey, TValue>(words.Count);
            foreach (string item in words)
            {
                var itemWords = methodStringParser.SplitItem(item, true);
                // Each item must split into exactly a key and a value; one part or three parts
                // stop the parse through ThrowHelper.Throw.
                if (itemWords.Count != 2)
                {
                    ThrowHelper.Throw();
                }

                TKey key = keyConverter.ParseValue(itemWords[0], options);
                TValue value = valueConverter.ParseValue(itemWords[1], options);
                // Dictionary.Add throws an ArgumentException when two items parse to the same key.
                result.Add(key, value);
            }

            return result;
        }

        protected override void SerializeValueInternal(Dictionary<TKey, TValue> propValue, StringBuilder builder,
            ParamConverterSerializeOptions options)
        {
            bool hasAnyPair = false;
            var separators = methodStringParser.Separators;
            foreach (var pair in propValue)
            {
                // The flag puts a separator before each pair except the first, so two pairs give
                // pair, separator, pair with no trailing separator. Pairs come out in the
                // dictionary's enumeration order.
                if (hasAnyPair)
                {
                    builder.Append(separators.ObjectParamsSeparator);
                }

                hasAnyPair = true;
                builder.Append(separators.StartObject);
                keyConverter.SerializeValue(pair.Key, builder, options);
                builder.Append(separators.ObjectParamsSeparator);
                valueConverter.SerializeValue(pair.Value, builder, options);
                builder.Append(separators.EndObject);
            }
        }
    }
}
