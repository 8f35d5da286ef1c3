/*
 * Value transformer that ignores its input and returns a new "Not supported yet" string.
 */
using Foundation;

namespace MacPropertyGrid.VisualDesign.ValueTransformers;

[Register("VDUnknownValueTransformer")]
public class VDUnknownValueTransformer : NSValueTransformer
{
    public override NSObject TransformedValue(NSObject value)
    {
        return new NSString("Not supported yet");
    }
}
