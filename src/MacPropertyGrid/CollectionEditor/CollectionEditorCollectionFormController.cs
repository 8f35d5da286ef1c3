/*
 * Keeps an editable copy of the collection's items for the dialog. OnEditValueChanged refills the
 * copy whenever the edited value changes, Add and Remove change only the copy, and only Ok writes
 * it back to Items. The copy reaches the list through the array controller's contentArray binding
 * set up in WindowDidLoad. A key-value observer on the controller's selection feeds the selected
 * wrapper to the property grid.
 */
using System.Linq;
using AppKit;
using CocoaUtils;
using Foundation;
using ObjCRuntime;
using TestToolMac.CocoaUtils;

namespace MacPropertyGrid.CollectionEditor;

/// <summary>
/// The collection editor's dialog: the collection's items in a list, the selected item in a property grid,
/// Add and Remove; OK keeps the edited items, Cancel drops them
/// </summary>
[Register("CollectionEditorCollectionFormController")]
public class CollectionEditorCollectionFormController : CollectionEditor.CollectionFormController
{
    private const ushort ReturnKeyCode = 36;
    private const ushort EscapeKeyCode = 53;

    /// <summary>
    /// The array is filled and emptied in place and never replaced, so the binding keeps watching
    /// the same object; each item is wrapped because an NSArray holds only NSObjects.
    /// </summary>
    private readonly NSMutableArray<ObjectWrapper> itemsArray = new();
    private System.IDisposable selectionObserver;

    public CollectionEditorCollectionFormController(NativeHandle handle) : base(handle) { }

    [Export("initWithCoder:")]
    public CollectionEditorCollectionFormController(NSCoder coder) : base(coder) { }

    public CollectionEditorCollectionFormController(CollectionEditor editor) : base(editor, "CollectionEditorCollectionForm") { }

    [Outlet]
    private NSArrayController itemsArrayController { get; set; }

    [Outlet]
    private VDPropertyGridView propertyGridView { get; set; }

    [Export("itemsArray")]
    public NSMutableArray<ObjectWrapper> ItemsArray => itemsArray;

    public override void WindowDidLoad()
    {
        base.WindowDidLoad();
        // GetExportName gives the exported key "itemsArray", so the array controller re-reads the
        // list after each DidChangeValue on that key.
        itemsArrayController.Bind((NSString)"contentArray", this, this.GetExportName(x => x.ItemsArray), null);
        // With Initial, the callback also runs once right away, so the grid shows the first
        // selection on load; when nothing is selected, the grid gets null.
        selectionObserver = itemsArrayController.AddObserver("selectionIndexes", NSKeyValueObservingOptions.Initial | NSKeyValueObservingOptions.New,
            _ => propertyGridView.SelectedObject = itemsArrayController.SelectedObjects.FirstOrDefault() as ObjectWrapper);
    }

    protected override void OnEditValueChanged()
    {
        // The array itself is edited rather than the property reassigned, so this Will/Did pair is
        // what makes the bound controller see the change.
        this.WillChangeValue(x => x.ItemsArray);
        itemsArray.RemoveAllObjects();
        // A null edit value leaves the list empty.
        if (EditValue != null)
        {
            foreach (var item in Items)
                itemsArray.Add(ObjectWrapper.Create(item));
        }
        this.DidChangeValue(x => x.ItemsArray);
    }

    [Action("add:")]
    private void Add(NSObject sender)
    {
        if (!CollectionEditable)
            return;
        // A new item is always of the first type in NewItemTypes.
        var item = CreateInstance(NewItemTypes[0]);
        this.WillChangeValue(x => x.ItemsArray);
        itemsArray.Add(ObjectWrapper.Create(item));
        this.DidChangeValue(x => x.ItemsArray);
        // Selecting the new last row shows it in the grid; with three items before Add, the index
        // is 3.
        itemsArrayController.SetSelectionIndex(itemsArray.Count - 1);
    }

    [Action("remove:")]
    private void Remove(NSObject sender)
    {
        if (!CollectionEditable)
            return;
        this.WillChangeValue(x => x.ItemsArray);
        // Selected items that CanRemoveInstance refuses stay in the list.
        foreach (var item in itemsArrayController.SelectedObjects.OfType<ObjectWrapper>().Where(x => CanRemoveInstance(x.WrappedObject)))
            itemsArray.Remove(item);
        this.DidChangeValue(x => x.ItemsArray);
    }

    [Action("ok:")]
    private void Ok(NSObject sender)
    {
        // When the collection is not editable, Items is left as it was, yet the dialog still ends
        // with true.
        if (CollectionEditable)
            Items = itemsArray.AsEnumerable().Select(x => x.WrappedObject).ToArray();
        DialogResult = true;
        // PerformClose goes through the window's should-close path, so a Closing handler can still
        // cancel it.
        Window.PerformClose(this);
    }

    [Action("cancel:")]
    private void Cancel(NSObject sender)
    {
        CancelChanges();
        DialogResult = false;
        Window.PerformClose(this);
    }

    /// <summary>
    /// Return is OK, Escape is Cancel
    /// </summary>
    internal bool PerformKey(NSEvent theEvent)
    {
        // A true result tells the caller the key was handled; any other key returns false and is
        // left to the caller.
        switch (theEvent.KeyCode)
        {
            case ReturnKeyCode:
                Ok(this);
                return true;
            case EscapeKeyCode:
                Cancel(this);
                return true;
            default:
                return false;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The selection observer is released only when disposing.
        if (disposing)
            selectionObserver?.Dispose();
        base.Dispose(disposing);
    }
}
