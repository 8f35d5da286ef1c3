/*
 * A table cell view that keeps a dropdown editor view and the cell's row object in step through
 * Cocoa bindings. Subclasses supply the editor view, the item list and the lookup from a wrapped
 * value to an item. Setting ObjectValue refreshes the editor's items. A declared KVO dependency
 * makes observers of Value re-read it whenever objectValue changes. A choice made in the editor
 * flows back through the Value setter into the property wrapper.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using SixLabors.ImageSharp;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI.VDDropdownListInternals;
using MacPropertyGrid;

namespace TestToolMac.CustomUI;

public abstract class DropDownEditorCellViewBase : NSTableCellView
{
    protected abstract DropDownImageEditorCellContent GetDropdownEditorView ();
    protected abstract NSMutableArray<VDDropdownListItemInfo>? GetDropdownItems();
    protected abstract VDDropdownListItemInfo? DropdownItemByWrappedObject(ObjectWrapper? objectWrapper);
    public DropDownEditorCellViewBase()
    {
    }

    public DropDownEditorCellViewBase(NSCoder coder) : base (coder)
    {
    }

    public DropDownEditorCellViewBase(CGRect frameRect) : base (frameRect)
    {
    }

    protected DropDownEditorCellViewBase(NSObjectFlag t) : base (t)
    {
    }

    protected internal DropDownEditorCellViewBase(NativeHandle handle) : base (handle)
    {
    }

    public override void AwakeFromNib()
    {
        base.AwakeFromNib();
        // Runs after the base AwakeFromNib, so the editor view returned by the subclass is in
        // place before it is bound.
        InitBindings();
    }

    private DropDownImageEditorCellContent DropdownEditorView => GetDropdownEditorView();

    protected void InitBindings()
    {
        // The editor's Enabled follows the enabled key of the current row object.
        DropdownEditorView.Bind((NSString)DropdownEditorView.GetExportName(x => x.Enabled),
                                this,
                                "objectValue.enabled",
                                null);
        var editorViewValuePropertyName = DropdownEditorView.GetExportName(x => x.Value);
        var dropdownViewValuePropertyName = this.GetExportName(x => x.Value);
        // Binding both ways lets the editor show the cell's Value, and lets edits in the editor
        // reach the Value setter.
        DropdownEditorView.Bind((NSString)editorViewValuePropertyName, this, dropdownViewValuePropertyName, null);
        Bind((NSString)dropdownViewValuePropertyName, DropdownEditorView, editorViewValuePropertyName, null);
    }

    [Export("keyPathsForValuesAffectingValueForKey:")]
    public static NSSet keyPathsForValuesAffectingValueForKey(NSString key)
    {
        // Only the exported Value key depends on objectValue, so replacing the row object sends a
        // change notice for Value.
        if ((string)key == NSObjectExtensions.GetExportName(typeof(DropDownEditorCellViewBase), nameof(Value)))
        {
            return new NSSet("objectValue");
        }

        return new NSSet();
    }

    protected virtual bool AllowEmptySelection => false;

    protected IServiceProvider? ServiceProvider
    {
        get { return (ObjectValue as MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper); }
    }

    protected object? ContextInstance
    {
        get
        {
            var objectProperty = (ObjectValue as MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper);
            return objectProperty?.Owner;
        }
    }

    public override NSObject ObjectValue
    {
        get { return base.ObjectValue; }
        set
        {
            base.ObjectValue = value;
            // Items are fetched after the base setter, so a subclass building them can already
            // read the new ObjectValue.
            DropdownEditorView.AvailableValues = GetDropdownItems();
        }
    }

    [Export ("Value")]
    VDDropdownListItemInfo? Value
    {
        get
        {
            // This is null when the row object is not a VDPropertyWrapper, and the lookup then
            // gets null.
            var tmp = (ObjectValue as MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper)?.Value;
            return DropdownItemByWrappedObject(tmp);
        }
        set
        {
            // The incoming value is not used; the editor's current selection is read instead.
            // Without empty selection, a missing item or a null WrappedValue leaves the wrapper
            // unchanged.
            if (!AllowEmptySelection)
            {
                if (this.DropdownEditorView.Value == null || this.DropdownEditorView.Value.WrappedValue == null)
                {
                    return;
                }
            }

            NSObjectExtensions.WillChangeValue(this, nameof(Value));
	        (this.ObjectValue as MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper)!.Value = DropdownEditorView.Value?.WrappedValue;
            NSObjectExtensions.DidChangeValue(this, nameof(Value));
        }
    }
}
