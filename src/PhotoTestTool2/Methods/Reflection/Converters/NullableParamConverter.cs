/*
 * Lets a converter for a non-nullable value type also handle null. Parsing maps the marker string
 * to null and hands every other string to the wrapped converter. Serializing null writes the
 * marker only when options.ForProject is set, and writes nothing otherwise. Untyped
 * IParamConverter calls go through a ParamConverterImpl built over this instance, which checks the
 * requested type against T? before calling the typed methods here.
 */
using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class NullableParamConverter<T> : IParamConverter<T?> where T : struct
{
    private const string NullableNullStringRepresentation = "nullableNull";

    private readonly IParamConverter<T> generalConverter;
    private readonly IParamConverter paramConverterDelegate;

    public NullableParamConverter(IParamConverter<T> converter)
    {
        generalConverter = converter;
        paramConverterDelegate = new ParamConverterImpl<T?>(this);
    }

    public T? ParseValue(string stringValue, ParamConverterParseOptions options)
    {
        // The match is exact and case-sensitive, so any other text, including the marker with
        // whitespace around it, goes to the wrapped converter.
        if (stringValue == NullableNullStringRepresentation)
        {
            return null;
        }

        try
        {
            return generalConverter.ParseValue(stringValue, options);
        }
        catch (Exception e) when (stringValue == "")
        {
            // Only an empty input gets this extra message. An empty string is what a null
            // serialized without ForProject produces, and the wrapped converter may reject it.
            ThrowHelper.Throw(
                $"Failed to parse empty string as {typeof(T).FullName}. Most likely you are trying to deserialize value, serialized with forProject=true and this is not supported. This can be also a problem with the nested converter {generalConverter.GetType().FullName}",
                e);
            throw;
        }
    }

    public void SerializeValue(T? propValue, StringBuilder builder, ParamConverterSerializeOptions options)
    {
        if (propValue == null)
        {
            // Without ForProject the builder is left unchanged, and parsing that empty text back
            // reaches the catch in ParseValue.
            if (!options.ForProject)
                return;

            builder.Append(NullableNullStringRepresentation);
        }
        else
        {
            generalConverter.SerializeValue(propValue, builder, options);
        }
    }

    object IParamConverter.ParseValue(Type type, string stringValue, ParamConverterParseOptions options)
        => paramConverterDelegate.ParseValue(type, stringValue, options);

    void IParamConverter.SerializeValue(object propValue, StringBuilder builder, ParamConverterSerializeOptions options) =>
        paramConverterDelegate.SerializeValue(propValue, builder, options);
}
