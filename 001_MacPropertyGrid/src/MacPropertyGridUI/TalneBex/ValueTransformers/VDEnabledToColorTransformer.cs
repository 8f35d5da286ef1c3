using System;
using AppKit;
using Foundation;
using MacPropertyGrid.TalneBex.Wrappers;

namespace MacPropertyGrid.TalneBex.ValueTransformers;

[Register("VDEnabledToColorTransformer")]
public class VDEnabledToColorTransformer : NSValueTransformer
{
    public override NSObject TransformedValue(NSObject value)
    {
        if (value == null)
        {
            return NSColor.Text;
        }

        if (value is VDPropertyWrapper property)
        {
            if (!property.CanWrite || !property.Enabled)
            {
                return NSColor.DisabledControlText;
            }

            return NSColor.Text;
        }

        throw new ArgumentException(@"Only VDPropertyWrapper is supported.", nameof(value));
    }
}
