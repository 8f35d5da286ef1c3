/*
 * Exception used for failures reading or building methods; the format overloads run String.Format
 * on the message with the given arguments, optionally keeping an inner exception.
 */
using System;

namespace PhotoTestTool2.Methods.Reflection;

[Serializable]
public class MethodParseException : Exception
{
    public MethodParseException(String message) : base(message)
    {
    }

    public MethodParseException(String message, Exception cause) : base(message, cause)
    {
    }

    public MethodParseException(string format, params object[] args) : base(String.Format(format, args))
    {
    }

    public MethodParseException(string format, Exception cause, params object[] args) : base(String.Format(format, args), cause)
    {
    }
}
