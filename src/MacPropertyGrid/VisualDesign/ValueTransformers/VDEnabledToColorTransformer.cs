/*
 * Turns a property wrapper into its row's text color: disabled text when the property is read-only
 * or disabled, normal text otherwise or for null.
 */
using System;
using AppKit;
using Foundation;
using MacPropertyGrid.VisualDesign.Wrappers;

namespace MacPropertyGrid.VisualDesign.ValueTransformers;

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

        // Other object types throw instead of falling back to a default color.
        throw new ArgumentException(@"Only VDPropertyWrapper is supported.", nameof(value));
    }
}
