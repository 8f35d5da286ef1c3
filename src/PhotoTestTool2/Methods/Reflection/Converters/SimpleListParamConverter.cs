/*
 * Splits comma-separated list text into element strings for the base list converter, treating
 * parentheses as grouping so nested lists stay whole. When the element type is itself a List<>,
 * each element is written in, and read back from, its own parentheses.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using System.Collections.Generic;
using System;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
	public class SimpleListParamConverter<T> : ListParamConverterBase<T>
	{
		/// <summary>
		/// <see cref="ParamConverterSeparators"/> + additional separators which are needed to convert input enum data
		/// </summary>
		private readonly MethodStringParser parserWithBraces;

		private readonly MethodStringParser methodStringParser;

		public SimpleListParamConverter(IParamConverter<T> typeConverter, MethodStringParserFactory parserFactory)
			: base(typeConverter, CreateSeparators())
		{
			methodStringParser = parserFactory.Create(separators);
			parserWithBraces = parserFactory.Create(new ParamConverterSeparators
			{
				StartObject = '(',
				EndObject = ')',
				ObjectParamsSeparator = ','
			});
		}

		/// <summary>
		/// For T = List&lt;int&gt; the separators are '(', ')' and ','. For any other T there are
		/// no start or end characters, so elements are written bare.
		/// </summary>
		private static ParamConverterSeparators CreateSeparators()
		{
			var enumerableType = typeof(T);
			var isList = enumerableType.IsGenericType && enumerableType.GetGenericTypeDefinition() == typeof(List<>);
			char? startObject = null, endObject = null;
			if (isList) // if not List - using predecessor separators
			{
				startObject = '(';
				endObject = ')';
			}
			return new ParamConverterSeparators
			{
				StartObject = startObject,
				EndObject = endObject,
				ObjectParamsSeparator = ','
			};
		}

		protected override List<string> SplitIntoElements(string stringValue)
		{
			var paramTrimmed = stringValue.Trim();
			var groups = parserWithBraces.SplitItem(paramTrimmed);
			var usedEnumeratorSeparators = methodStringParser.Separators;

			var splittedElements = new List<string>();

			foreach (var group in groups)
			{
				var item = group.Trim();
				// The first and last characters are stripped only when the element separators wrap
				// objects. For example, the group "(1,2)" becomes "1,2" for the inner list
				// converter, so every group must be enclosed.
				if (usedEnumeratorSeparators is { StartObject: not null, EndObject: not null })
				{
					item = item.Remove(0, 1);
					item = item.Remove(item.Length - 1, 1);
				}

				splittedElements.Add(item);
			}

			return splittedElements;
		}
	}
}
