/*
 * Converts between text and a list of light sources using Sprache parser combinators. Each light
 * is a brace block of comma-separated name = value arguments. Each argument parses into an object
 * that carries its value and a target property name, and MakeLightSource applies those objects in
 * text order onto a new LightSource. Serialization writes the same block layout through the four
 * injected element converters and includes only the fields that matter for each light's type.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using Sprache;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
	public class ListLightSourceParamConverter : ParamConverterBase<List<LightSource>>
	{
		protected static class ParamNamesConstants
		{
			public const string Type = "type";
			public const string Intensity = "intensity";
			public const string Color = "color";
			public const string Position = "position";
			public const string Direction = "direction";
			public const string Divergence = "divergence";
		}

		private static readonly NumberFormatInfo floatNF = DoubleParamConverter.GetFloat3NumberFormat();

		private static readonly Parser<char> whiteSpaceOrNewLine = Parse.Or(Parse.WhiteSpace, Parse.Chars("\r\n"));

		/// <summary>
		/// Comma with any whitespace or line breaks on either side. It separates both the arguments
		/// inside a block and the blocks themselves, so serialized output using ',' plus a newline
		/// reads back.
		/// </summary>
		private static readonly Parser<char> delimiterParser =
			from leading in Parse.Many(whiteSpaceOrNewLine)
			from val in Parse.Char(',')
			from trailing in Parse.Many(whiteSpaceOrNewLine)
			select val;

		private static readonly Parser<char> eqParser =
			from ws in Parse.Many(Parse.WhiteSpace)
			from a in Parse.Char('=')
			from ws2 in Parse.Many(Parse.WhiteSpace)
			select a;

		private readonly IParamConverter<LightSourceType> lightSourceType;
		private readonly IParamConverter<int> intParamConverter;
		private readonly IParamConverter<Color> colorParamConverter;
		private readonly IParamConverter<Point3F> point3FParamConverter;

		/// <summary>
		/// Matches left, optional whitespace, p, optional whitespace, then right, and yields only
		/// p's value. No whitespace is skipped before left, so the input must sit directly at the
		/// opening character.
		/// </summary>
		private static Parser<T> ParseBetween<T>(Parser<T> p, char left, char right)
		{
			return from _ in Parse.Char(left).Then(_ => Parse.Many(whiteSpaceOrNewLine))
				   from val in p
				   from __ in Parse.Many(whiteSpaceOrNewLine)
				   from a in Parse.Char(right)
				   select val;
		}
		private static Parser<T[]> ParseListInBrackets<T>(Parser<T> p)
		{

			// Example: "( 1.5, -2 , 3E+1 )" read with the float parser gives [1.5, -2, 30].
			return ParseBetween(p.DelimitedBy(delimiterParser), '(', ')').Select(enumerator => enumerator.ToArray());
		}

		private static Parser<ILightSourceArgument> ParseNamedValue<T>(string name, Parser<T> valueParser, string propertyName)
		{
			// Wraps the value with propertyName so all six argument kinds share the
			// ILightSourceArgument type and can be combined with Or.
			return from a in Parse.String(name).Then(nameStr => eqParser)
				   from val in valueParser
				   select new LightSourceArgument<T>(val, propertyName);
		}
		private static LightSource MakeLightSource(IEnumerable<ILightSourceArgument> arguments)
		{
			var result = new LightSource();
			foreach (var a in arguments)
			{
				a.Set(result);
			}
			return result;
		}
		public ListLightSourceParamConverter(IParamConverter<LightSourceType> lightSourceType, IParamConverter<int> intParamConverter, IParamConverter<Color> colorParamConverter, IParamConverter<Point3F> point3FParamConverter)
		{
			this.lightSourceType = lightSourceType;
			this.intParamConverter = intParamConverter;
			this.colorParamConverter = colorParamConverter;
			this.point3FParamConverter = point3FParamConverter;
		}
		protected override List<LightSource> ParseValueInternal(string data, ParamConverterParseOptions options)
		{
			// Null, empty or whitespace-only input yields an empty list instead of a parse error.
			if (string.IsNullOrWhiteSpace(data))
			{
				return [];
			}

			// Color components accept zero digits, so an empty component reaches int.Parse and
			// throws, which the catch below reports as a parse error.
			var colorComOp = Parse.Select(Parse.Text(Parse.Many(Parse.Digit)), r => int.Parse(r));

			// The exponent sign is mandatory. Example: for "-1.5E-3", the sign is '-', the
			// mantissa is "1.5" and the exponent is "E-3", so float.Parse gives 0.0015, and
			// multiplying by -1 gives -0.0015.
			var expParser = from exp in Parse.Text(Parse.Once(Parse.Char('E')))
							from expSign in Parse.Chars('+', '-')
							from expVal in Parse.Text(Parse.AtLeastOnce(Parse.Digit))
							select exp + expSign + expVal;

			// (1.234E-5|1.234)
			var dm = from sign in Parse.Optional(Parse.Char('-'))
					 from f in Parse.DecimalInvariant
					 from exp in Parse.Optional(expParser)
					 select float.Parse(f + (exp.IsDefined ? exp.Get() : ""), NumberStyles.Float, floatNF) * (sign.IsDefined ? -1 : 1);

			var intComOp = Parse.Select(Parse.Text(Parse.AtLeastOnce(Parse.Digit)), numStr => int.Parse(numStr));

			// Reads exactly one digit and converts it with Enum.Parse from the numeric text, which
			// matches the serializer writing the type with Enum2Int set.
			var lightSourceTypePraser = Parse.Select(Parse.Text(Parse.Once(Parse.Digit)), strVal => (LightSourceType)Enum.Parse(typeof(LightSourceType), strVal));

			// turple from 3 of int digit
			var colorParser = Parse.Select(ParseListInBrackets(colorComOp), array => Color.FromArgb(array[0], array[1], array[2]));

			// turple from 3 of float digit
			var point3DParser = Parse.Select(ParseListInBrackets(dm), array => new Point3F(array[0], array[1], array[2]));

			// type = digit character(1 char)
			var parsedParameterType = ParseNamedValue(ParamNamesConstants.Type, lightSourceTypePraser, nameof(LightSource.Type));
			// intensity = digits
			var parsedParameterIntensity = ParseNamedValue(ParamNamesConstants.Intensity, intComOp, nameof(LightSource.Intensity));
			// divergence = digits
			var parsedParameterDivergence = ParseNamedValue(ParamNamesConstants.Divergence, intComOp, nameof(LightSource.Divergence));
			// color = (data, data, data)
			var parsedParameterColor = ParseNamedValue(ParamNamesConstants.Color, colorParser, nameof(LightSource.Color));
			// position = (data, data, data)
			var parsedParameterPosition = ParseNamedValue(ParamNamesConstants.Position, point3DParser, nameof(LightSource.Position));
			// direction = (data, data, data)
			var parsedParameterDirection = ParseNamedValue(ParamNamesConstants.Direction, point3DParser, nameof(LightSource.Direction));

			// Reads one or more '{...}' blocks separated by commas. Inside a block, arguments come
			// in any order and an optional trailing comma is allowed, which the serializer needs
			// because it ends every argument line with ','. Example: "{ type = 1, intensity = 5,
			// }" gives one light with only Type and Intensity set.
			var parser =
				ParseBetween(
					from arguments in parsedParameterType.Or(parsedParameterIntensity).Or(parsedParameterDivergence).Or(parsedParameterColor).Or(parsedParameterPosition).Or(parsedParameterDirection).DelimitedBy(delimiterParser)
					from trailing in Parse.Optional(delimiterParser)
					select MakeLightSource(arguments),
					'{', '}').DelimitedBy(delimiterParser).Select(enumerator => enumerator.ToList());
			// Any exception is routed to ThrowHelper with the raw text. This includes exceptions
			// thrown inside Select projections, such as Color.FromArgb rejecting a component above
			// 255 or a color list with fewer than three items.
			try
			{
				return parser.Parse(data);
			}
			catch (Exception ex)
			{
				ThrowHelper.ThrowParseError(GetType(), typeof(List<LightSource>), data, ex);
			}
			return null;
		}

		protected override void SerializeValueInternal(List<LightSource> propValue, StringBuilder builder, ParamConverterSerializeOptions options)
		{
			var needsSeparator = false;	
			foreach (var light in propValue)
			{
				if (needsSeparator)
				{
					builder.AppendLine(",");
				}

				needsSeparator = true;

				builder.AppendLine("{");

				builder.Append($"{ParamNamesConstants.Type} = ");
				// Enum2Int is forced so the type is written as a number, which the single-digit
				// type rule of the parser expects.
				lightSourceType.SerializeValue(light.Type, builder, options: options with { Enum2Int = true });
				builder.AppendLine(",");

				builder.Append($"{ParamNamesConstants.Intensity} = ");
				intParamConverter.SerializeValue(light.Intensity, builder, options: options);
				builder.AppendLine(",");

				builder.Append($"{ParamNamesConstants.Color} = ");
				colorParamConverter.SerializeValue(light.Color, builder, options: options);
				builder.AppendLine(",");

				// Position is written only for OMNI and SPOT, direction only for DIRECTIONAL and
				// SPOT, and divergence only for SPOT. When the text is read back, omitted fields
				// keep the values a new LightSource starts with.
				if (light.Type is LightSourceType.OMNI or LightSourceType.SPOT)
				{
					builder.Append($"{ParamNamesConstants.Position} = ");
					point3FParamConverter.SerializeValue(light.Position, builder, options: options);
					builder.AppendLine(",");
				}

				if (light.Type is LightSourceType.DIRECTIONAL or LightSourceType.SPOT)
				{
					builder.Append($"{ParamNamesConstants.Direction} = ");
					point3FParamConverter.SerializeValue(light.Direction, builder, options: options);
					builder.AppendLine(",");
				}

				if (light.Type == LightSourceType.SPOT)
				{
					builder.Append($"{ParamNamesConstants.Divergence} = ");
					intParamConverter.SerializeValue(light.Divergence, builder, options: options);
					builder.AppendLine(",");
				}
				
				builder.Append("}");
			}
		}
	}
}
