/*
 * Outcome of one Execute call: result text, error text, line, line number and error code.
 */
namespace Photoshop.PhotoshopInterop
{
	public interface IExecutionResult
	{
		string Result { get; }
		string Error { get; }
		string Line { get; }
		int LineNumber { get; }
		int ErrorCode { get; }
	}

}
