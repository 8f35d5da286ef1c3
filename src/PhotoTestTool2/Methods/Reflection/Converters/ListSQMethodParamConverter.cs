/*
 * Converts a list of SQ methods. Parsing passes the text and the user image info to
 * BlendedFilterParser. Serialization writes each method's name, followed by ':' and its serialized
 * parameters when there are any, joined by '|' inside parentheses.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
	public class ListSQMethodParamConverter : ParamConverterBase<List<SQMethodBase>>
	{
		public const char MethodNameDelimiter = ':';

		protected override List<SQMethodBase> ParseValueInternal(string stringValue, ParamConverterParseOptions options)
		{
			var sqMethods = BlendedFilterParser.ParseFiltersList(stringValue, options.UserImageInfo);
			return sqMethods.ToList();
		}

		protected override void SerializeValueInternal(List<SQMethodBase> propValue, StringBuilder builder, ParamConverterSerializeOptions options)
		{
			builder.Append('(');
			var isFirstItem = true;
			// Project serialization keeps disabled methods, and otherwise only enabled ones are
			// written. Example: enabled A with parameters "x" and enabled B with none give
			// "(A:x|B)".
			var arr = options.ForProject ? propValue : propValue.Where(x => x.Enabled);
			foreach (var method in arr)
			{
				if (isFirstItem)
				{
					isFirstItem = false;
				}
				else
				{
					builder.Append('|');
				}
				builder.Append(method.Name);
				var methodParams = MethodFactory.SerializeParameters(method, options.ForProject);
				if (methodParams.Length > 0)
				{
					builder.Append(':');
					builder.Append(methodParams);
				}
			}

			builder.Append(')');
		}
	}
}
