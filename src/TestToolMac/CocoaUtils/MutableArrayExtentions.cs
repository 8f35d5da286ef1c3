/*
 * Builds a single-index selection set for an array, clamping the requested index to the last
 * element.
 */
using Foundation;

namespace TestToolMac.CocoaUtils;

public static class MutableArrayExtentions
{
	public static NSMutableIndexSet SelectClosestIndex<T>(this NSMutableArray<T> array, nuint target) where T : class, ObjCRuntime.INativeObject
	{
		var count = array.Count;
		if (count == 0)
			return new NSMutableIndexSet();
		// For example, count 3 and target 7 gives {2}. An empty array gives an empty set.
		if (target >= count)
		{
			var set = new NSMutableIndexSet();
			set.Add(count - 1);
			return set;
		}

		var firstSet = new NSMutableIndexSet();
		firstSet.Add(target);

		return firstSet;
	}
}
