/*
 * Base for list converters. Serialization wraps the whole list in parentheses and each element in
 * the optional start and end characters, joining elements with the params separator. Parsing lets
 * the subclass split the text into element strings and passes each one to the element converter.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
	public abstract class ListParamConverterBase<T> : ParamConverterBase<List<T>>
	{
		protected readonly IParamConverter<T> typeConverter;
		protected readonly ParamConverterSeparators separators;

		protected abstract List<string> SplitIntoElements(string stringValue);

		protected ListParamConverterBase(IParamConverter<T> typeConverter, ParamConverterSeparators separators)
		{
			this.typeConverter = typeConverter;
			this.separators = separators;
		}

		protected override void SerializeValueInternal(List<T> propValue, StringBuilder builder, ParamConverterSerializeOptions options)
		{
			builder.Append('(');
			// Example: with no start or end characters, ',' as the separator, and an element
			// converter that writes 1, 2 and 3, the list serializes as "(1,2,3)". An empty list
			// gives "()".
			for (int i = 0; i < propValue.Count; i++)
			{
				builder.Append(separators.StartObject);
				var value = propValue[i];
				typeConverter.SerializeValue(value, builder, options);
				builder.Append(separators.EndObject);

				if (i != propValue.Count - 1)
				{
					builder.Append(separators.ObjectParamsSeparator);
				}
			}
			builder.Append(')');
		}

		protected override List<T> ParseValueInternal(string stringValue, ParamConverterParseOptions options)
		{
			return SplitIntoElements(stringValue).Select(item => typeConverter.ParseValue(item, options)).ToList();
		}
	}
}
