/*
 * Declares a wrapper contract that exposes a read-only string VariableName.
 */
namespace Photoshop.Impl
{
	interface IJSObject
	{
		string VariableName { get; }
	}
}
