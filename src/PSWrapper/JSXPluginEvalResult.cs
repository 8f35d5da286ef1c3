/*
 * Immutable outcome of one Execute call. Success sets Result with LineNumber -1; a script error
 * sets Error, Line and the parsed LineNumber alongside the non-zero ErrorCode.
 */
using Photoshop.PhotoshopInterop;

namespace PSWrapper;

public class JSXPluginEvalResult : IExecutionResult
{
    public JSXPluginEvalResult(string? result, string? error, string? line, int lineNo, int errorCode)
    {
        Result = result;
        Error = error;
        Line = line;
        LineNumber = lineNo;
        ErrorCode = errorCode;
    }

    public string? Result { get; }
    public string? Error { get; }
    public string? Line { get; }
    public int LineNumber { get; }
    public int ErrorCode { get; }
}
