/*
 * Supplies a table cell view with a key-value-observable list of strings for a popup button. Each
 * time the cell's object value is set, the list is cleared and refilled with the string form of
 * each of the wrapper's property values. The refill sits between change notifications so observers
 * of ValuesArray see one update. Designer outlets are disposed when the view is disposed.
 */
using System.Linq;
using static TestToolMac.CocoaUtils.NSObjectExtensions;

using AppKit;
using Foundation;
using ObjCRuntime;
using MacPropertyGrid.VisualDesign.Wrappers;

namespace MacPropertyGrid.VisualDesign;

[Register("VDPropertyGridPopupButtonCellView")]
public class VDPropertyGridPopupButtonCellView : NSTableCellView
{
    /// <summary>
    /// One array instance is kept for the cell's lifetime and refilled in place.
    /// </summary>
    readonly NSMutableArray<NSString> valuesArray = [];

    public VDPropertyGridPopupButtonCellView()
    {

    }

    [Export("initWithCoder:")]
    public VDPropertyGridPopupButtonCellView(NSCoder coder) : base(coder)
    {

    }

    public VDPropertyGridPopupButtonCellView(NativeHandle handle) : base(handle)
    {

    }

    public override NSObject ObjectValue
    {
        get => base.ObjectValue;
        set
        {
            base.ObjectValue = value;

            OnObjectValueChanged(value);
        }
    }

    /// <summary>
    /// Exported so Objective-C key-value coding can reach the list under this key.
    /// </summary>
    [Export("ValuesArray")]
    NSMutableArray<NSString> ValuesArray => valuesArray;

    void OnObjectValueChanged(NSObject value)
    {
        this.WillChangeValue(x => x.ValuesArray);
        ValuesArray.RemoveAllObjects();

        // A null value or any non-wrapper object leaves the list empty.
        if (value is VDPropertyWrapper wrapper)
        {
            var array = wrapper.GetPropertyValues().Select(x => wrapper.GetPropertyStringValue(x)).Select(x => (NSString)x).ToArray();
            ValuesArray.AddObjects(array);
        }

        this.DidChangeValue(x => x.ValuesArray);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Outlets are released only on explicit disposal, not from the finalizer.
        if (disposing)
        {
            ReleaseDesignerOutlets();
        }
    }

    [Outlet]
    NSPopUpButton PopupButton { get; set; }

    [Outlet]
    NSArrayController valuesArrayController { get; set; }

    void ReleaseDesignerOutlets()
    {
        if (PopupButton is not null)
        {
            PopupButton.Dispose();
            PopupButton = null;
        }

        if (valuesArrayController is not null)
        {
            valuesArrayController.Dispose();
            valuesArrayController = null;
        }
    }
}
