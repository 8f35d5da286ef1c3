/*
 * Adapts a typed converter to the untyped IParamConverter interface. Parsing refuses any requested
 * type other than exactly T. Serializing refuses null when T is a non-nullable value type, casts
 * the value to T, and reports a failed cast as a serialization error naming the value's runtime
 * type.
 */
using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public class ParamConverterImpl<T> : IParamConverter
{
    private readonly IParamConverter<T> innerConverter;

    public ParamConverterImpl(IParamConverter<T> innerConverter)
    {
        this.innerConverter = innerConverter;
    }

    object IParamConverter.ParseValue(Type type, string stringValue,
        ParamConverterParseOptions options)
    {
        if (type != typeof(T))
        {
            ThrowHelper.ThrowParseTypeMismatchException(GetType(), typeof(T), type, stringValue);
        }

        return innerConverter.ParseValue(stringValue, options);
    }

    void IParamConverter.SerializeValue(object propValue, StringBuilder builder,
        ParamConverterSerializeOptions options)
    {
        try
        {
            ThrowIfNullAndNullsAreIllegal(propValue);
            innerConverter.SerializeValue((T)propValue, builder, options);
        }
        catch (InvalidCastException notExpectedValue)
        {
            ThrowHelper.ThrowSerializationError(propValue?.GetType(), GetType(), notExpectedValue);
        }
    }

    internal void ThrowIfNullAndNullsAreIllegal(object value)
    {
        // default(T) is non-null only for non-nullable value types. For int it is 0, so null is
        // refused; for string or int? it is null, so null passes on to the inner converter.
        if (default(T) != null && value == null)
        {
            ThrowHelper.Throw();
        }
    }
}
