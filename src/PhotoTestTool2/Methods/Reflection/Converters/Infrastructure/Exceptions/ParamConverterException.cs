/*
 * Exception for parameter converter failures; with no arguments it uses the localized
 * UnexpectedConverterError message, and the inner-only form passes a null message.
 */
using static PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

public class ParamConverterException(string message, Exception inner = null) : Exception(message, inner)
{
    public ParamConverterException() : this(UnexpectedConverterError)
    {
    }

    public ParamConverterException(Exception inner) : this(null, inner)
    {
    }
}
