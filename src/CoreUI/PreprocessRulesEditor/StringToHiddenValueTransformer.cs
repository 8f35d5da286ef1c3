/*
 * Cocoa binding transformer that yields true, meaning hidden, for any value that is not an
 * NSString or is null, empty or whitespace text, and false otherwise.
 */
using Foundation;

namespace CoreUI.PreprocessRulesEditor
{
    [Register("StringToHiddenValueTransformer")]
    public class StringToHiddenValueTransformer : NSValueTransformer
    {
        public override NSObject? TransformedValue(NSObject value)
        {
            return value is NSString nsTextString
                ? NSObject.FromObject(string.IsNullOrWhiteSpace(nsTextString))
                : NSObject.FromObject(true);
        }
    }
}
