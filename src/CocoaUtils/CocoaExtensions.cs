using System.Collections.Generic;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace CocoaUtils;

public static class CocoaExtensions
{
    /// <summary>
    /// The array's items as their own type (an NSMutableArray&lt;T&gt; is both IEnumerable&lt;NSObject&gt; and
    /// IEnumerable&lt;T&gt;, so LINQ cannot choose)
    /// </summary>
    public static IEnumerable<T> AsEnumerable<T>(this NSMutableArray<T> array)
        where T : class, INativeObject
    {
        // Returning the array typed as IEnumerable<T> gives LINQ a single element type to pick.
        return array;
    }

    /// <summary>
    /// Exchanges the array's items at the two indexes
    /// </summary>
    public static void SwapNotNull<T>(this NSMutableArray<T> array, nuint index1, nuint index2)
        where T : class, INativeObject
    {
        // The swap happens in place; ExchangeObject takes signed indexes, hence the casts.
        array.ExchangeObject((nint)index1, (nint)index2);
    }

    /// <summary>
    /// The items as an NSArray (for array controllers and bindings)
    /// </summary>
    public static NSArray<T> ToNSArray<T>(this IEnumerable<T> items)
        where T : class, INativeObject
    {
        // FromNSObjects takes an array, so the items are enumerated once into one here.
        return NSArray<T>.FromNSObjects(System.Linq.Enumerable.ToArray(items));
    }

    /// <summary>
    /// Colours are equal when both are null, or when their RGBA components are equal
    /// </summary>
    public static bool IsEquals(this NSColor? color, NSColor? other)
    {
        // Two nulls are equal; one null against a colour is not.
        if (color == null || other == null)
            return color == null && other == null;
        var a = color.UsingColorSpace(NSColorSpace.GenericRGBColorSpace);
        var b = other.UsingColorSpace(NSColorSpace.GenericRGBColorSpace);
        // A colour with no generic RGB form falls back to the native isEqual comparison.
        if (a == null || b == null)
            return color.IsEqual(other);
        a.GetRgba(out var ar, out var ag, out var ab, out var aa);
        b.GetRgba(out var br, out var bg, out var bb, out var ba);
        // Components are compared exactly, so colours that differ only by float rounding are
        // unequal.
        return ar == br && ag == bg && ab == bb && aa == ba;
    }
}
