/*
 * Empties an NSArrayController by removing the index range from 0 to the count of its arranged
 * objects in one call.
 */
using System;
using System.Collections.Generic;
using Foundation;
using AppKit;

namespace TestToolMac.CocoaUtils;

public static class ArrayControllerExtensions
{
	public static void Clear(this NSArrayController c)
	{
		c.Remove(NSIndexSet.FromNSRange(new NSRange(0, (nint)c.ArrangedObjects().Length)));
	}
}
