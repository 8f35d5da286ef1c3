/*
 * Wraps a scripting-side collection as a typed collection addressed from 1. Count reads the
 * collection's length. The indexer turns a key into an indexing expression, stores its result as a
 * reference and lets the subclass's ConstructInstance build the wrapper. Enumeration walks
 * positions 1 to Count through that same indexer.
 */
using System.Collections;
using System.Collections.Generic;
using Photoshop.PhotoshopInterop;

namespace Photoshop.Impl
{
	public abstract class JSCollection<T> : JSObjectWithAppAndParent, IEnumerable, IEnumerable<T> where T : class
	{
		internal JSCollection(string variableName, JSApplication app) : base(variableName, app)
		{
		}

		internal JSCollection(JSApplication app, string refId) : base(app, refId)
		{
		}

		public int Count
		{
			get { return ExecuteGetIntProperty("length"); }
		}

		public T this[object ItemKey]
		{
			get
			{
				string indexingOperation = BuildIndexingOperation(ItemKey);
				string itemRef = StoreRefNotNull(indexingOperation);
				// When StoreRefNotNull gives no reference, the indexer returns null instead of
				// calling ConstructInstance.
				if (itemRef != null)
				{
					return ConstructInstance(itemRef);
				}

				return null;
			}
		}

		protected abstract T ConstructInstance(string refId);

		protected virtual string BuildIndexingOperation(object ItemKey)
		{
			string indexingExpression;
			if (ItemKey is int)
			{
				// Keys start at 1 here and are shifted to start at 0 in the script, so this[1]
				// reads element 0 and this[Count] reads the last one.
				string index = InteropUtils.MakeArgument((int) ItemKey - 1);
				indexingExpression = InteropUtils.ArrayAccessString(VariableName, index);
			}
			else if (ItemKey is string)
			{
				throw new PhotoshopInteropException("Collection does not support getting objects by name");
			}
			else
			{
				throw new System.NotImplementedException();
			}

			return indexingExpression;
		}

		public IEnumerator GetEnumerator()
		{
			return GetEnumeratorImpl();
		}
		
		public int Index(T ItemPtr)
		{
			throw new System.NotImplementedException();
		}

		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			return GetEnumeratorImpl();
		}

		private IEnumerator<T> GetEnumeratorImpl()
		{
			// Count is read once, so the loop covers the length seen when enumeration starts. Each
			// item then costs its own indexer round trip.
			int count = this.Count;
			for (int i = 1; i <= count; ++i)
			{
				yield return this[i];
			}
		}
	}
}
