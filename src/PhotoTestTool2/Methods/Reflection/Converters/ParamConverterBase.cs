/*
 * Base for typed converters. The public ParseValue and SerializeValue call the abstract Internal
 * methods that subclasses implement, and turn any exception those throw into a parse or
 * serialization error through ThrowHelper. The error carries the converter type, the target type
 * and, for parsing, the input text. Untyped IParamConverter calls go to a ParamConverterImpl built
 * over this instance, which checks the type and then calls back into the typed virtual methods, so
 * the same wrapping applies there too.
 */
using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public abstract class ParamConverterBase<T> : IParamConverter<T>
{
    private readonly IParamConverter rawParamConverterDelegate;

    protected ParamConverterBase() => rawParamConverterDelegate = new ParamConverterImpl<T>(this);

    public virtual T ParseValue(string stringValue, ParamConverterParseOptions options)
    {
        try
        {
            return ParseValueInternal(stringValue, options);
        }
        catch (Exception innerException)
        {
            ThrowHelper.ThrowParseError(GetType(), typeof(T), stringValue, innerException);
            // This line exists only so the method returns a value on every path, because the
            // compiler does not treat the helper call as ending the method.
            return default;
        }
    }

    public virtual void SerializeValue(T propValue, StringBuilder builder, ParamConverterSerializeOptions options)
    {
        try
        {
            SerializeValueInternal(propValue, builder, options);
        }
        catch (Exception innerException)
        {
            ThrowHelper.ThrowSerializationError(typeof(T), GetType(), innerException);
        }
    }

    protected abstract T ParseValueInternal(string stringValue, ParamConverterParseOptions options);

    protected abstract void SerializeValueInternal(T propValue, StringBuilder builder, ParamConverterSerializeOptions options);

    object
        IParamConverter.ParseValue(Type type, string stringValue,
            ParamConverterParseOptions options) => rawParamConverterDelegate.ParseValue(type, stringValue, options);

    void IParamConverter.SerializeValue(object propValue, StringBuilder builder,
        ParamConverterSerializeOptions options) => rawParamConverterDelegate.SerializeValue(propValue, builder, options);
}
