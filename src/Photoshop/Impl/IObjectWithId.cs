/*
 * Public contract for objects that expose a read-only integer id property.
 */
namespace Photoshop.Impl
{
	public interface IObjectWithId
	{
		int id { get; }
	}
}
