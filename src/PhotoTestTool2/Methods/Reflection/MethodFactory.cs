/*
 * Converts method objects to and from a flat "key=value;key=value" text and builds method
 * instances by name. Parameters are found by reflection as public instance properties carrying
 * MethodParameterAttribute, keyed by the attribute's Name. Each value passes through a converter
 * from the shared composition root, chosen by the property's declared type and optional version
 * marker. Serialization filters by project or worker target and by ShouldSerialize methods.
 * Parsing splits at top-level delimiters (parentheses protect nested ones), sets higher
 * ParsePriority first, and gathers recoverable value errors into one warning shown through a
 * weakly held user-interaction provider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.RegularExpressions;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;
using PhotoTestTool2.Properties;
using SystemDialogs;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.TemplateExport;
using OneOf;
using resources = PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Reflection;

public static class MethodFactory
{
	/// <summary>
	/// Built once in the static constructor and used for every converter lookup in this class, by
	/// both serialization and parsing.
	/// </summary>
	private static readonly CompositionRoot compositionRoot;
	
	/// <summary>
	/// ';' separates parameters, '=' separates key from value, and ',' separates several values
	/// inside one parameter; every split and build method here reads these, so changing them
	/// changes both the written and the accepted format.
	/// </summary>
	public static readonly SerializationChars Chars = new(';', '=', ',');

	private const BindingFlags PublicInstance = BindingFlags.Instance | BindingFlags.Public;

	/// <summary>
	/// Starts with no target, so parse warnings are shown only after a provider has been set and
	/// while it is still alive; otherwise they are dropped and parsing still returns normally.
	/// </summary>
	public static readonly WeakReference<IUserInteractionProvider> UserInteractionProvider = new(null);
	
	static MethodFactory()
	{
		compositionRoot = new CompositionRoot(null);
	}

	internal readonly record struct MethodParameterMetadata(PropertyInfo PropertyInfo, MethodParameterAttribute ParameterAttribute)
	{
		public Type PropertyType => PropertyInfo.PropertyType;
	}
	
	/// <summary>
	/// Only attributes declared directly on the property count (inherit: false). ToDictionary
	/// throws ArgumentException if two properties use the same attribute Name, so names must be
	/// unique per method type.
	/// </summary>
	internal static Dictionary<string, MethodParameterMetadata> GetParametersMetadata(Type methodType)
	{
		return methodType
			.GetProperties(PublicInstance)
			.Select(prop => (
				PropertyInfo: prop, 
				ParameterAttribute: prop.GetCustomAttribute<MethodParameterAttribute>(inherit: false)))
			.Where(x => x.ParameterAttribute != null)
			.Select(x => (
				x.PropertyInfo,
				ParameterAttribute: x.ParameterAttribute!))
			.ToDictionary(
				keySelector: x => x.ParameterAttribute.Name,
				elementSelector: x => new MethodParameterMetadata(x.PropertyInfo, x.ParameterAttribute)
				);
	}
	
	#region SerializeParameters
	
	/// <summary>
	/// Walks every attributed property, skips those excluded by the target flag or by a
	/// ShouldSerialize method, reads the value by reflection and appends it; two kept parameters
	/// give "a=1;b=2", with no trailing delimiter.
	/// </summary>
	public static String SerializeParameters(SQMethodBase method, bool forProject)
	{
		System.Type methodType = method.GetType();
		var parametersInfo = GetParametersMetadata(methodType);

		var parameters = new StringBuilder();
		bool firstParameter = true;
		foreach (var (_, metadata) in parametersInfo)
		{
			if (!ShouldSerializeParameter(metadata.ParameterAttribute, forProject))
				continue;
			
			if (!ShouldSerializeProperty(methodType, metadata.PropertyInfo, method))
				continue;
			
			var propertyValue = metadata.PropertyInfo.GetValue(method);
			
			SerializeSingleParameter(parameters, ref firstParameter, propertyValue, metadata, forProject);
		}
		
		return parameters.ToString();
	}

	/// <summary>
	/// Unlike the overload above, only the keys stored in the GenericMethod are written, in its key
	/// order, and no ShouldSerialize hook is consulted. A stored key without a matching attributed
	/// property throws, even when that parameter would have been filtered out.
	/// </summary>
	public static String SerializeParameters<TMethod>(GenericMethod<TMethod> method, bool forProject) where TMethod : SQMethodBase
	{
		ArgumentNullException.ThrowIfNull(method);
		
		System.Type methodType = typeof(TMethod);
		var parametersInfo = GetParametersMetadata(methodType);

		var parameters = new StringBuilder();
		bool firstParameter = true;
		foreach (string key in method.Keys)
		{
			if (!parametersInfo.TryGetValue(key, out var metadata))
			{
				throw new MethodParseException(resources.MethodFactoryExNoParameterFmt2, method.Name, key);
			}

			var propertyValue = method.Get(key);	
			
			if (!ShouldSerializeParameter(metadata.ParameterAttribute, forProject))
				continue;

			SerializeSingleParameter(parameters, ref firstParameter, propertyValue, metadata, forProject);
		}
		
		return parameters.ToString();
	}
	
	private static bool ShouldSerializeParameter(MethodParameterAttribute paramAttr, bool forProject)
	{
		// Picks the flag for the requested output: the project flag when forProject is true, else
		// the worker flag.
		return forProject ? paramAttr.WriteToProjectXml : paramAttr.WriteToWorkerXml;
	}

	private static bool ShouldSerializeProperty(Type methodType, PropertyInfo prop, SQMethodBase method)
	{
		// Looks for a public instance method named "ShouldSerialize" plus the property name; with
		// none, the property is always written.
		var shouldSerializeMethod = methodType.GetMethod(
			$"ShouldSerialize{prop.Name}", 
			BindingFlags.Public | BindingFlags.Instance);
		
		if (shouldSerializeMethod == null)
		{
			return true;
		}
		
		// Binds the found method to this instance; CreateDelegate throws if its signature does not
		// match Func<bool> (no parameters, bool result).
		var shouldSerializeCall = shouldSerializeMethod.CreateDelegate<Func<bool>>(method);
		
		return shouldSerializeCall();
	}
	
	// Returns false if properties should be skipped
	private static bool TryGetSerializationPropertyType(Type propertyType, object propertyValue, bool forProject, out Type serializationPropertyType)
	{
		// Non-nullable types keep their declared type and are written. A Nullable holding a value
		// is written as its underlying type, e.g. int? holding 5 gives int. A Nullable holding
		// null is skipped for worker output and written, still as the Nullable type, for project
		// output.
		serializationPropertyType = propertyType;
		var underlyingType = Nullable.GetUnderlyingType(propertyType);
		
		if (underlyingType == null)
		{
			return true; // propertyType is not nullable
		}
		
		if (propertyValue != null)
		{
			serializationPropertyType = underlyingType;
			return true; // value is set!
		}
		
		return forProject;
	}

	private static void SerializeSingleParameter(
		StringBuilder builder, 
		ref bool firstParameter, 
		object propertyValue,
		MethodParameterMetadata parameterMetadata,
		bool forProject)
	{
		var enumeratedPropertyType = parameterMetadata.PropertyType;
		var paramAttr = parameterMetadata.ParameterAttribute;
		var propertyName = parameterMetadata.PropertyInfo.Name;

		// propertyType is only used for error text; the converter below is chosen by the declared
		// type.
		var validValue = TryGetSerializationPropertyType(enumeratedPropertyType, propertyValue, forProject, out Type propertyType);
		
		if (!validValue)
		{
			return;
		}
			
		// The flag is shared with the caller's loop by ref, so the delimiter goes only between
		// written entries, never before the first.
		if (!firstParameter)
		{
			builder.Append(Chars.ParametersDelimiter);
		}

		firstParameter = false;
			
		builder.Append(paramAttr.Name);
		builder.Append(Chars.KeyValueDelimiter);

		// Looked up with the declared type, so a Nullable property needs a converter registered
		// for the Nullable type itself.
		var converter = compositionRoot.GetParamConverter(enumeratedPropertyType, paramAttr.ConverterVersionMarker);

		if (converter == null)
		{
			ThrowHelper.ThrowParamConverterNotImplementedException(propertyName, propertyValue?.ToString() ?? "<null>", propertyType);
		}
		
		ParamConverterSerializeOptions serializeOptions = new ParamConverterSerializeOptions(ForProject: forProject, Enum2Int: paramAttr.Enum2Int);
			
		// Any converter failure becomes an ArgumentException naming the type and property; the
		// original exception is not attached.
		try
		{
			converter.SerializeValue(propertyValue, builder, serializeOptions);
		}
		catch (Exception)
		{
			throw new ArgumentException(String.Format(resources.MethodFactoryExTypeNotSupportedFmt2, propertyType.Name,
				propertyName));
		}
	}
	#endregion
	
	#region ParseParameters
	/// <summary>
	/// Works in two passes. The first splits the text, checks each key against the metadata and
	/// queues it; the second converts in priority order and sets properties. Unknown keys and bad
	/// values are collected, not thrown, and reported once at the end as a warning.
	/// </summary>
	public static void ParseParametersList(SQMethodBase method, String parameters)
	{
		var methodName = method.Name;

		var parametersInfo = GetParametersMetadata(method.GetType());
		
		var errorBuilder = new StringBuilder();

		uint correctParametersCount = 0;

		var sortedKeyValueList = new List<(string, string, int)>();
		foreach (var param in SplitIntoKeyValuePairs(parameters))
		{
			var pair = SplitIntoKeyValuePair(param);
			if (pair == null)
			{
				errorBuilder.AppendFormat(resources.MethodFactoryExWrongParameterFmt2, methodName, param);
				errorBuilder.Append('\n');
				continue;
			}

			// Counts well-formed pairs even if their key turns out unknown; only a text with no
			// "key=value" segment at all throws below.
			correctParametersCount++;
			
			var key = pair.Value.Key;
			var value = pair.Value.Value;

			// The property must exist and have a public getter; a property with only a non-public
			// getter is reported as unknown.
			if ((!parametersInfo.TryGetValue(key, out MethodParameterMetadata metaData))
				|| !metaData.PropertyInfo.CanRead
				|| (metaData.PropertyInfo.GetGetMethod(false) == null))
			{
				errorBuilder.AppendFormat(resources.MethodFactoryExNoParameterFmt2, methodName, key);
				errorBuilder.Append('\n');
				
				continue;
			}

			// Duplicate keys are both queued and both applied.
			sortedKeyValueList.Add((key, value, metaData.ParameterAttribute.ParsePriority));
		}

		if (correctParametersCount == 0)
		{
			throw new MethodParseException(resources.MethodFactoryExWrongParametersList);
		}
		
		// Higher priority first
		sortedKeyValueList.Sort((x, y) => y.Item3.CompareTo(x.Item3));

		// Converters get the method's UserImage, so it must be set before this call; Create does
		// so.
		var parsingOptions = new ParamConverterParseOptions(method.UserImage);
		foreach ((var key, var value, var _) in sortedKeyValueList)
		{
			// The indexer cannot miss because the first pass queued only keys found in this
			// dictionary.
			var metaData = parametersInfo[key];
			var propertyType = metaData.PropertyInfo.PropertyType;
			
			try
			{
				var converter = compositionRoot.GetParamConverter(propertyType, metaData.ParameterAttribute.ConverterVersionMarker);

				if (converter == null)
				{
					ThrowHelper.ThrowParamConverterNotImplementedException(metaData.PropertyInfo.Name, value, propertyType);
				}
				else
				{
					var resultValue = converter.ParseValue(propertyType, value, parsingOptions);
					
					metaData.PropertyInfo.SetValue(method, resultValue);
				}
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null) {
				// A setter that throws during reflection arrives wrapped; the inner exception is
				// rethrown with its original stack trace.
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
			}
			catch (ParamConverterException pce)
			{
				// A value its converter rejects is recoverable: it is recorded, the property keeps
				// its current value, and the remaining parameters still run.
				errorBuilder.AppendFormat(resources.MethodFactoryExWrongValueFmt4, methodName, key, value, pce.Message);
				errorBuilder.Append('\n');
			}
			catch (Exception)
			{
				// Any other failure ends parsing at once, discarding the collected messages.
				throw new MethodParseException(resources.MethodFactoryExTypeNotSupportedFmt2, propertyType.Name, key);
			}
		}

		if (errorBuilder.Length > 0)
		{
			errorBuilder.Append('\n');
			errorBuilder.Append(resources.MethodFactoryExFilterLossFooter);

			if (UserInteractionProvider.TryGetTarget(out var provider))
			{
				provider.Show(errorBuilder.ToString(), resources.MBTitleWarning, UserResponseOption.Ok, MessageType.Warning);	
			}
		}
	}
	
	/// <summary>
	///     Returns up to ten characters on each side of the given position,
	///     with the symbol at that position enclosed in arrows.
	/// </summary>
	private static string PointSymbol(string largeString, int pos)
	{
		// Example: "abc)" at pos 3 gives prefix "abc", postLen Min(4, 13) = 4, suffix Substring(4,
		// 0) = "", result "abc→)←". pos must be a valid index.
		var preLen = Math.Max(0, pos - 10);
		var prestr = largeString.Substring(preLen, pos - preLen);

		var postLen = Math.Min(largeString.Length, pos + 10);
		var postStr = largeString.Substring(pos + 1, postLen - pos - 1);

		return $"{prestr}→{largeString[pos]}←{postStr}";
	}
	#endregion
	
	#region Splitting
	internal static KeyValuePair<string, string>? SplitIntoKeyValuePair(String str)
	{
		// Splits at the first '=' only, so "x=1=2" gives ("x", "1=2"). A missing key or value, as
		// in "x=" or "=1", leaves one piece and yields null. Key and value are not trimmed.
		var splittedParameters = str.Split(Chars.KeyValueSplitChars, 2, StringSplitOptions.RemoveEmptyEntries);
		
		if (splittedParameters.Length != 2)
		{
			return null;
		}

		return KeyValuePair.Create(splittedParameters[0], splittedParameters[1]);
	}

	internal static IEnumerable<String> SplitIntoKeyValuePairs(String parameters) =>
		SplitValuesInternal(parameters, Chars.ParametersDelimiter);

	public static IEnumerable<string> SplitIntoValuesPairs(string parameter) => 
		SplitValuesInternal(parameter, Chars.ValuesSplitChar);

	/// <summary>
	/// A lazy iterator, so an unbalanced ')' throws only while the result is being enumerated.
	/// Delimiters inside parentheses are kept: "a=(1;2);b=3" split on ';' gives "a=(1;2)" and
	/// "b=3". An unclosed '(' raises no error and keeps the rest as one piece.
	/// </summary>
	internal static IEnumerable<String> SplitValuesInternal(String parameters, char delimiter)
	{
		var lastDelimPos = 0;
		var depth = 0;
		int i = 0;
		for (; i < parameters.Length; i++)
		{
			var chr = parameters[i];
			if (chr == '(')
			{
				depth++;
				continue;
			}
			if (chr == ')')
			{
				if (depth == 0)
				{
					throw new MethodParseException(
						String.Format(resources.MethodFactoryExUnexpectedSymbolFmt1, PointSymbol(parameters, i)));
				}
				depth--;
				continue;
			}

			if (chr != delimiter || depth != 0 || i <= lastDelimPos)
				continue;

			yield return parameters.Substring(lastDelimPos, i - lastDelimPos);
			
			lastDelimPos = i + 1;
		}
		
		// A trailing delimiter gives no empty last piece: "a=1;" yields only "a=1".
		if (lastDelimPos < parameters.Length)
		{
			yield return parameters.Substring(lastDelimPos);
		}
	}

	#endregion

	/// <summary>Parses value from given string in accordance with specified type.</summary>
	/// <param name="value">Input string to parse.</param>
	/// <param name="result">Parsed value.</param>
	/// <typeparam name="T">Tells to convert input string as value of what type.</typeparam>
	/// <returns>Result of parsing.</returns>
	public static ParseResult ParseSingleParameter<T>(String value, out Object result)
	{
		// Uses the converter registered for T without a version marker.
		var converter = compositionRoot.GetParamConverter(typeof(T));
		return ParseSingleParameterImpl(converter, typeof(T), value, out result);
	}

	/// <summary>Parses value from given string in accordance with specified type.</summary>
	/// <param name="value">Input string to parse.</param>
	/// <param name="result">Parsed value.</param>
	/// <typeparam name="T">Tells to convert input string as value of what type.</typeparam>
	/// <typeparam name="TVersion">Converter marker for setting particular converter version</typeparam>
	/// <returns>Result of parsing.</returns>
	public static ParseResult ParseSingleParameter<T, TVersion>(string value, out object result)
	{
		var converter = compositionRoot.GetParamConverter(typeof(T), typeof(TVersion));
		return ParseSingleParameterImpl(converter, typeof(T), value, out result);
	}

	private static ParseResult ParseSingleParameterImpl(
		IParamConverter? converter, 
		Type valueType, 
		String value, 
		out Object result)
	{
		// result stays null unless parsing succeeds; no user image is passed to the converter.
		result = null;

		ParamConverterParseOptions parseOptions = new ParamConverterParseOptions(null);

		if (converter == null)
		{
			return ParseResult.UNKNOWN_TYPE;
		}

		try
		{
			result = converter.ParseValue(valueType, value, parseOptions);
		}
		catch (Exception)
		{
			// Every converter exception is reported as PARSE_ERROR and its detail is discarded.
			return ParseResult.PARSE_ERROR;
		}
		
		return ParseResult.PARSED;
	}
	
	#region Create methods

	/// <summary>
	/// The name must equal the Name in T's own MethodAttribute. Unlike ParseParametersList,
	/// segments without a "key=value" pair are silently dropped, values are set in text order
	/// without priority sorting, no user image is passed, and the first bad value aborts the whole
	/// call.
	/// </summary>
	public static GenericMethod<T> Create<T>(String name, String? parameters) where T : SQMethodBase
	{
		var methodAttr = typeof(T).GetCustomAttribute<MethodAttribute>(inherit: false);
		if (methodAttr?.Name != name)
		{
			throw new MethodParseException(resources.ConvertersNamesMissmatch2F, methodAttr?.Name, name);
		}

		ParamConverterParseOptions parseOptions = new ParamConverterParseOptions(null);
		
		GenericMethod<T> method = new GenericMethod<T>();

		if (!String.IsNullOrWhiteSpace(parameters))
		{
			var allParametersInfo = GetParametersMetadata(typeof(T));
			foreach ((string key, string value) in SplitIntoKeyValuePairs(parameters)
				.Select(SplitIntoKeyValuePair)
				.Where(x => x.HasValue)
				.Select(x => x!.Value))
			{
				MethodParameterMetadata parameterMetadata;
				if (!allParametersInfo.TryGetValue(key, out parameterMetadata))
				{
					// This throw sits outside the try below, so an unknown key is not rewrapped as
					// a parameters error.
					throw new MethodParseException(resources.MethodFactoryExNoParameterFmt2, name, key);
				}
				
				try
				{
					var converter = compositionRoot.GetParamConverter(parameterMetadata.PropertyType, parameterMetadata.ParameterAttribute.ConverterVersionMarker);
					
					if (converter == null)
					{
						ThrowHelper.ThrowParamConverterNotImplementedException(key, value, parameterMetadata.PropertyType);
					}
					
					var parsedValue = converter.ParseValue(parameterMetadata.PropertyType, value, parseOptions);
					
					method.SetValue(key, parsedValue);
				}
				catch (Exception ex)
				{
					throw new MethodParseException(
						resources.MethodFactoryExParametersErrorFmt2, ex,
						name, ex.Message);
				}
			}
		}

		return method;
	}

	public static SQMethodBase Create(String name, String? parameters, TemplateUserImageInfo? userImage)
	{
		Type? methodType = null;

		try
		{
			// Searches the executing and the calling assembly for classes whose own
			// MethodAttribute has this name and takes the first; with no match, First throws
			// InvalidOperationException, reported as an unknown name.
			methodType =
				Assembly.GetExecutingAssembly().GetTypes().Concat(Assembly.GetCallingAssembly().GetTypes())
					.Where(t => t.IsClass && t.IsDefined(typeof(MethodAttribute), false))
					.First(t => name == t.GetCustomAttribute<MethodAttribute>(inherit: false).Name);
		}
		catch (InvalidOperationException exc)
		{
			throw new MethodParseException(resources.MethodFactoryExUnknownFilterFmt1, exc, name);
		}

		// Only a public parameterless constructor is found; without one the type cannot be created
		// here.
		ConstructorInfo? ci = methodType.GetConstructor(Type.EmptyTypes);

		if (ci == null)
		{
			throw new MethodParseException(resources.MethodFactoryExUnable2CreateFilterFmt1, name);
		}

		SQMethodBase? result = null;

		try
		{
			// A type that does not derive from SQMethodBase fails this cast and is reported as a
			// creation failure.
			result = (SQMethodBase)ci.Invoke(null);
			// Set before parsing because ParseParametersList hands UserImage to the converters.
			result.UserImage = userImage;
		}
		catch (Exception e)
		{
			throw new MethodParseException(resources.MethodFactoryExFailed2CreateInstanceFmt2, e, name, e.Message);
		}


		if (!String.IsNullOrWhiteSpace(parameters))
		{
			try
			{
				ParseParametersList(result, parameters);
			}
			catch (Exception e)
			{
				// Only thrown failures arrive here; recoverable value errors were already shown as
				// a warning and do not stop creation.
				throw new MethodParseException(resources.MethodFactoryExParametersErrorFmt2, e, name, e.Message);
			}
		}

		return result;
	}
	#endregion
	#region Split

	/// <summary>
	/// Each segment "key=v1,v2" becomes the trimmed key with its values split on ',';
	/// "a=(1,2),3;b=4" gives ("a", ["(1,2)", "3"]) and ("b", ["4"]). Segments without a pair are
	/// dropped, and the result is lazy.
	/// </summary>
	public static IEnumerable<Tuple<string, string[]>> EnumerateParametersSplit(string parameters)
	{
		if (string.IsNullOrEmpty(parameters))
			return Enumerable.Empty<Tuple<string, string[]>>();

		var res = from param in SplitIntoKeyValuePairs(parameters)
			let halves = param.Split(Chars.KeyValueSplitChars, 2, StringSplitOptions.RemoveEmptyEntries)
			where halves.Length == 2
			select new Tuple<string, string[]>(halves[0].Trim(), SplitIntoValuesPairs(halves[1].Trim()).ToArray());

		return res;
	}

	/// <summary>
	/// Takes the subIndex-th value of each key and writes a delimiter after every entry: ("a",
	/// ["1","2"]) and ("b", ["3","4"]) with subIndex 1 give "a=2;b=4;". Every key needs more than
	/// subIndex values, otherwise indexing throws.
	/// </summary>
	public static string BuildSplitedParameters(IEnumerable<Tuple<string, string[]>> parameters, int subIndex)
	{
		var builder = new StringBuilder();
		foreach (var param in parameters)
		{
			builder.Append(param.Item1);
			builder.Append(Chars.KeyValueDelimiter);
			builder.Append(param.Item2[subIndex]);
			builder.Append(Chars.ParametersDelimiter);
		}

		return builder.ToString();
	}

	public static string BuildKeyValue(string key, string value)
	{
		var builder = new StringBuilder();
		builder.Append(key);
		builder.Append(Chars.KeyValueDelimiter);
		builder.Append(value);
		return builder.ToString();
	}

	public static Tuple<string, string> SplitKeyValue(string param)
	{
		// param must contain the delimiter; with fewer than two pieces, indexing temp[1] throws
		// IndexOutOfRangeException.
		var temp = param.Split(Chars.KeyValueSplitChars);
		return Tuple.Create(temp[0], temp[1]);
	}
	#endregion
	
	/// <summary>
	/// Each delimiter is kept in a one-element array, so KeyValueSplitChars can be passed straight
	/// to String.Split.
	/// </summary>
	public class SerializationChars
	{
		private readonly char[] parametersSplitChars;
		private readonly char[] keyValueSplitChars;
		private readonly char[] valuesSplitChar;
		public SerializationChars(char parameterDelimiter, char keyValueDelimiter, char valuesSplitChar)
		{
			parametersSplitChars = [parameterDelimiter];
			keyValueSplitChars = [keyValueDelimiter];
			this.valuesSplitChar =[valuesSplitChar];
		}

		public char ParametersDelimiter 
			=> parametersSplitChars[0];
		public char KeyValueDelimiter => 
			keyValueSplitChars[0];
		public char ValuesSplitChar => 
			valuesSplitChar[0];

		public char[] KeyValueSplitChars => 
			keyValueSplitChars;
	}
	
	/// <summary>
	/// Results of ParseSingleParameterImpl: no converter gives UNKNOWN_TYPE, a converter exception
	/// gives PARSE_ERROR.
	/// </summary>
	public enum ParseResult
	{
		PARSED,
		PARSE_ERROR,
		UNKNOWN_TYPE
	}
}
