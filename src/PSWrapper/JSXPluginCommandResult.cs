/*
 * Immutable pair of status code and optional message that SendCommand returns to its callers.
 */
namespace PSWrapper;

[Serializable]
public class JSXPluginCommandResult
{
    public JSXPluginCommandResult(int errorCode, string? message)
    {
        ErrorCode = errorCode;
        Message = message;
    }

    public int ErrorCode { get; }
    public string? Message { get; }
}
