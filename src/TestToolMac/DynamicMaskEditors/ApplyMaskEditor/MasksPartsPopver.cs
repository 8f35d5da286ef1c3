/*
 * Registered NSView subclass whose two constructors both call the empty Initialize method.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor;

[Register("MasksPartsPopver")]
public class MasksPartsPopver : NSView {
    public MasksPartsPopver (NativeHandle handle) : base (handle) => Initialize();
        
    /// <summary>
    /// Used when the view is unarchived, as from a nib.
    /// </summary>
    [Export ("initWithCoder:")]
    public MasksPartsPopver (NSCoder coder) : base (coder)
    {
        Initialize();
    }

    void Initialize()
    {

    }
}
