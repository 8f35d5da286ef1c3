/*
 * Contract for an engine with create, destroy and execute-code-string operations.
 */
namespace Photoshop.PhotoshopInterop
{
	public interface IActionExecuter
	{
		void CreateEngine();
		void DestroyEngine();
		IExecutionResult Execute(string code);
	}

}
