/*
 * Adds lookup by name to the positional collection. A string key becomes a getByName call on the
 * collection, and any other key goes to the base class's handling by position from 1.
 */
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public abstract class JSCollectionWithNames<T> : JSCollection<T> where T : class
	{
		internal JSCollectionWithNames(string variableName, JSApplication app) : base(variableName, app)
		{
		}

		internal JSCollectionWithNames(JSApplication app, string refId) : base(app, refId)
		{
		}

		protected override string BuildIndexingOperation(object ItemKey)
		{
			if (ItemKey is string)
			{
				string index = InteropUtils.MakeArgument(ItemKey as string);
				return InteropUtils.MethodString(VariableName, "getByName", index);
			}

			return base.BuildIndexingOperation(ItemKey);
		}
	}
}
