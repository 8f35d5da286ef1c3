using Foundation;

namespace TestToolMac.CocoaUtils;

/// <summary>
/// Options of a binding made in code: the options dictionary Bind takes
/// </summary>
public class NSBindingOptions : NSMutableDictionary
{
    /// <summary>
    /// Matches the key AppKit reads for the value transformer name in a binding's options
    /// dictionary.
    /// </summary>
    static readonly NSString ValueTransformerNameKey = new("NSValueTransformerName");

    /// <summary>The name of the value transformer the binding applies (e.g. NSValueTransformer.BooleanTransformerName)</summary>
    public NSString? ValueTransformerName
    {
        get => this[ValueTransformerNameKey] as NSString;
        set => this[ValueTransformerNameKey] = value;
    }
}
