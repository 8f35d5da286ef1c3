/*
 * Table cell view with an edit button for a property row. Its exported ButtonTitle supplies a
 * localized placeholder title, and its editValue: action passes the click to the cell's object
 * value.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using MacPropertyGrid.Properties;
using MacPropertyGrid.VisualDesign.Wrappers;

namespace MacPropertyGrid.VisualDesign.ValueEditors;

[Register("ButtonEditorCellView")]
public class ButtonEditorCellView : NSTableCellView
{
    #region Constructors

    public ButtonEditorCellView(NativeHandle handle)
        : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public ButtonEditorCellView(NSCoder coder)
        : base(coder)
    {
        Initialize();
    }

    // shared initialization code
    void Initialize()
    {
    }

    #endregion

    #region ObjC

    [Export("ButtonTitle")]
    public string ButtonTitle => StringResources.EditPlaceholder;

    /// <summary>
    /// Does nothing when ObjectValue is null or is not a VDPropertyWrapper.
    /// </summary>
    [Action("editValue:")]
    void EditValue(NSObject _)
    {
        (ObjectValue as VDPropertyWrapper)?.EditValue();
    }

    #endregion

    private void ReleaseDesignerOutlets()
    {
    }
}
