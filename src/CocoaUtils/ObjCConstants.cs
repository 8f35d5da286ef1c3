using Foundation;

namespace CocoaUtils;

/// <summary>
/// Objective-C constants that Xamarin does not bind
/// </summary>
public static class ObjCConstants
{
    /// <summary>NSNotFound: an index that is not found (NSIntegerMax)</summary>
    public static readonly nuint NSNotFound = (nuint)nint.MaxValue;

    /// <summary>NSValueBinding: the "value" binding of controls</summary>
    public static readonly NSString NSValueBindingName = new("value");

    /// <summary>Keys of the dictionary GetBindingInfo returns</summary>
    public static readonly NSString NSObservedObjectKey = new("NSObservedObject");
    /// <summary>
    /// These strings must match the AppKit key names exactly, because dictionary lookups compare
    /// their values.
    /// </summary>
    public static readonly NSString NSObservedKeyPathKey = new("NSObservedKeyPath");
    public static readonly NSString NSOptionsKey = new("NSOptions");

    /// <summary>Binding option: the name of the value transformer to apply</summary>
    public static readonly NSString NSValueTransformerNameBindingOption = new("NSValueTransformerName");
}
