/*
 * Builds localized messages and throws ParamConverterException; every method is marked
 * DoesNotReturn so flow analysis treats each call as ending the path.
 */
using System.Diagnostics.CodeAnalysis;

using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

public static class ThrowHelper
{
    [DoesNotReturn]
    public static void Throw()
    {
        throw new ParamConverterException();
    }

    [DoesNotReturn]
    public static void Throw(string message, Exception inner = null)
    {
        throw new ParamConverterException(message, inner);
    }

    /// <summary>
    /// The value type comes before the converter type here, unlike ThrowParseError; a null
    /// valueType prints as "&lt;null&gt;", but inner must be non-null because its Message is read.
    /// </summary>
    [DoesNotReturn]
    public static void ThrowSerializationError(Type valueType, Type converterType, Exception inner)
    {
        Throw(
            string.Format(
                ConverterSerializationErrorFmt,
                converterType.FullName,
                valueType?.ToString() ?? "<null>",
                inner.Message),
            inner);
    }

    /// <summary>
    /// inner may be null; its missing message then formats as empty text.
    /// </summary>
    [DoesNotReturn]
    public static void ThrowParseError(Type converterType, Type valueType, string value, Exception? inner)
    {
        Throw(
            string.Format(
                ConverterParseErrorFmt,
                converterType.FullName,
                value,
                valueType.FullName,
                inner?.Message),
            inner);
    }
    
    /// <summary>
    /// No inner exception is attached; the message names the supported type, the rejected text and
    /// the requested type.
    /// </summary>
    [DoesNotReturn]
    public static void ThrowParseTypeMismatchException(Type converterType, Type supportedType, Type requestedType, string value)
    {
        Throw(
            string.Format(
                ConverterParseTypeMismatchErrorFmt,
                converterType.FullName,
                supportedType.FullName,
                value,
                requestedType.FullName),
            null);
    }

    [DoesNotReturn]
    public static void ThrowParamConverterNotImplementedException(
        string propName,
        string converterValue,
        Type expectedType,
        Exception inner = null)
    {
        // The format receives the value first, then the property name, then the type's full name.
        Throw(
            string.Format(ConvertersNotImplemented3F, converterValue, propName, expectedType.FullName),
            inner);
    }

}
