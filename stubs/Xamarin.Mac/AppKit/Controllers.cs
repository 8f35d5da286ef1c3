// Stand-in for Xamarin.Mac's AppKit controllers: NSObjectController and NSArrayController (content,
// arranged objects, selection, and their key-value notifications), and the table view with its cells,
// delegate and registered cell nibs.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public class NSController : NSObject
{
    public NSController() { }
    public NSController(NSCoder coder) { }
    protected NSController(NSObjectFlag t) : base(t) { }
    protected internal NSController(NativeHandle handle) : base(handle) { }

    /// <summary>
    /// In this stub CommitEditing always reports success and IsEditing is always false, because no
    /// editor ever registers with the controller. In AppKit, a controller with a bound editor
    /// holding uncommitted changes is editing until that edit is committed or discarded.
    /// </summary>
    public virtual bool CommitEditing() => true;
    public virtual void DiscardEditing() { }
    public bool IsEditing => false;
}

public class NSObjectController : NSController
{
    NSObject? content;

    public NSObjectController() { }
    public NSObjectController(NSObject content) => this.content = content;
    public NSObjectController(NSCoder coder) : base(coder) { }
    protected NSObjectController(NSObjectFlag t) : base(t) { }
    protected internal NSObjectController(NativeHandle handle) : base(handle) { }

    [Export("content")]
    public virtual NSObject? Content
    {
        get => content;
        set
        {
            WillChangeValue("content");
            WillChangeValue("selection");
            content = value;
            DidChangeValue("selection");
            DidChangeValue("content");
        }
    }

    /// <summary>The selected object (the key path "selection.x" reads it).</summary>
    [Export("selection")]
    public virtual NSObject? Selection => SelectedObjects.FirstOrDefault();

    [Export("selectedObjects")]
    public NSObject[] SelectedObjects => GetSelectedObjects();
    private protected virtual NSObject[] GetSelectedObjects() => content is null ? [] : [content];

    public bool Editable { get; set; } = true;
    public bool AutomaticallyPreparesContent { get; set; }
    public Class? ObjectClass { get; set; }
    public virtual bool CanAdd => Editable;
    public virtual bool CanRemove => Editable && SelectedObjects.Length > 0;
    public virtual NSObject NewObject() => ObjectClass is { } c ? NibLoader.Instantiate(c.Type) : new NSMutableDictionary();

    [Export("add:")]
    public virtual void Add(NSObject? sender) => Content = NewObject();
    [Export("remove:")]
    public virtual void Remove(NSObject? sender) => Content = null;
}

/// <summary>An array controller: its content array (its own, or a model's array bound as "contentArray"),
/// the arranged objects, and the selection. Changes made through it notify its observers and the
/// bound model's key.</summary>
public class NSArrayController : NSObjectController
{
    NSMutableArray own = new();
    NSMutableArray? bound;
    NSObject[] arranged = [];
    readonly NSMutableIndexSet selection = new();

    public NSArrayController() { }
    public NSArrayController(NSCoder coder) : base(coder) { }
    protected NSArrayController(NSObjectFlag t) : base(t) { }
    protected internal NSArrayController(NativeHandle handle) : base(handle) { }

    public bool SelectsInsertedObjects { get; set; } = true;
    public bool AvoidsEmptySelection { get; set; } = true;
    public bool PreservesSelection { get; set; } = true;
    public bool AlwaysUsesMultipleValuesMarker { get; set; }
    public bool ClearsFilterPredicateOnInsertion { get; set; } = true;
    public bool AutomaticallyRearrangesObjects { get; set; }

    NSSortDescriptor[] sortDescriptors = [];
    public NSSortDescriptor[] SortDescriptors
    {
        get => sortDescriptors;
        set => Change(() => sortDescriptors = value ?? [], content: true);
    }

    NSMutableArray Array => bound ?? own;

    public override NSObject? Content
    {
        get => Array;
        set
        {
            Change(() =>
            {
                bound = null;
                own = value switch
                {
                    NSMutableArray m => m,
                    NSArray a => new NSMutableArray(a.Items),
                    null => new NSMutableArray(),
                    _ => new NSMutableArray([value]),
                };
            }, content: true);
        }
    }

    /// <summary>The "contentArray" binding: the model's array itself becomes the content.</summary>
    [Export("contentArray")]
    NSObject? ContentArray
    {
        get => Array;
        set => Change(() => bound = value switch { NSMutableArray m => m, NSArray a => new NSMutableArray(a.Items), _ => null }, content: true);
    }

    [Export("arrangedObjects")]
    NSArray ArrangedObjectsArray => NSArray.FromNSObjects(arranged);

    public NSObject[] ArrangedObjects() => (NSObject[])arranged.Clone();

    [Export("selectionIndexes")]
    public NSIndexSet SelectionIndexes
    {
        get => new(selection);
        set => SetSelectionIndexes(value);
    }

    [Export("selectionIndex")]
    public nuint SelectionIndex
    {
        get => selection.FirstIndex;
        set => SetSelectionIndex(value);
    }

    private protected override NSObject[] GetSelectedObjects() => selection.Where(i => i < (nuint)arranged.Length).Select(i => arranged[i]).ToArray();
    public override NSObject? Selection => SelectedObjects.FirstOrDefault();

    public bool SetSelectionIndex(nuint index) => SetSelectionIndexes(index == NSIndexSet.NotFound ? new NSIndexSet() : new NSIndexSet(index));

    public bool SetSelectionIndexes(NSIndexSet indexes)
    {
        Change(() =>
        {
            selection.Clear();
            if (indexes is not null) selection.Add(indexes);
        }, content: false);
        return true;
    }

    public bool AddSelectionIndexes(NSIndexSet indexes) => SetSelectionIndexes(new NSMutableIndexSet(selection) is var s ? Union(s, indexes) : indexes);
    public bool RemoveSelectionIndexes(NSIndexSet indexes)
    {
        var s = new NSMutableIndexSet(selection);
        s.Remove(indexes);
        return SetSelectionIndexes(s);
    }

    static NSIndexSet Union(NSMutableIndexSet s, NSIndexSet other)
    {
        s.Add(other);
        return s;
    }

    public bool SetSelectedObjects(NSObject[] objects) => SetSelectionIndexes(IndexesOf(objects));

    /// <summary>The selected objects; setting selects those of them that are arranged.</summary>
    public new NSObject[] SelectedObjects
    {
        get => GetSelectedObjects();
        set => SetSelectedObjects(value ?? []);
    }
    public bool AddSelectedObjects(NSObject[] objects) => AddSelectionIndexes(IndexesOf(objects));
    public bool RemoveSelectedObjects(NSObject[] objects) => RemoveSelectionIndexes(IndexesOf(objects));

    NSIndexSet IndexesOf(IEnumerable<NSObject> objects) =>
        NSIndexSet.FromArray(objects.Select(o => System.Array.IndexOf(arranged, o)).Where(i => i >= 0).Select(i => (nuint)i).ToArray());

    public void AddObject(NSObject obj) => AddObjects([obj]);
    public void AddObjects(NSArray objects) => AddObjects(objects.Items.ToArray());

    public void AddObjects(NSObject[] objects) => Mutate(a =>
    {
        a.AddObjects(objects);
        return SelectsInsertedObjects ? objects : null;
    });

    public void Insert(NSObject aObject, nint index) => Mutate(a =>
    {
        a.Insert(aObject, index);
        return SelectsInsertedObjects ? [aObject] : null;
    });

    public void RemoveObject(NSObject obj) => RemoveObjects([obj]);
    public void RemoveObjects(NSObject[] objects) => Mutate(a =>
    {
        foreach (var o in objects) a.Items.Remove(o);
        return null;
    });

    /// <summary>Removes the arranged objects at the indexes.</summary>
    public void Remove(NSIndexSet indexes) => RemoveObjects(indexes.Where(i => i < (nuint)arranged.Length).Select(i => arranged[i]).ToArray());
    public void RemoveAt(nuint index) => Remove(new NSIndexSet(index));
    public void Remove(NSObject[] objects) => RemoveObjects(objects);

    [Export("remove:")]
    public override void Remove(NSObject? sender) => RemoveObjects(SelectedObjects);
    [Export("add:")]
    public override void Add(NSObject? sender) => AddObject(NewObject());
    [Export("insert:")]
    public void Insert(NSObject? sender) => Insert(NewObject(), selection.Count > 0 ? (nint)selection.FirstIndex : arranged.Length);

    public bool CanInsert => Editable;
    public bool CanSelectNext => selection.Count > 0 && selection.LastIndex + 1 < (nuint)arranged.Length;
    public bool CanSelectPrevious => selection.Count > 0 && selection.FirstIndex > 0;
    [Export("selectNext:")]
    public void SelectNext(NSObject? sender) { if (CanSelectNext) SetSelectionIndex(selection.LastIndex + 1); }
    [Export("selectPrevious:")]
    public void SelectPrevious(NSObject? sender) { if (CanSelectPrevious) SetSelectionIndex(selection.FirstIndex - 1); }

    public void Rearrange() => Change(() => { }, content: true);

    /// <summary>A change of the content made through the controller: the bound model's key is notified as
    /// a change of its array, the selection follows inserted objects or stays on what remains.</summary>
    void Mutate(Func<NSMutableArray, NSObject[]?> change)
    {
        var info = bound is null ? null : GetBindingInfo((NSString)"contentArray");
        var model = info?[(NSString)"NSObservedObject"];
        var path = info?[(NSString)"NSObservedKeyPath"]?.ToString();
        var owner = model is null || path is null ? null : path.Contains('.') ? model.ValueForKeyPath((NSString)path[..path.LastIndexOf('.')]) : model;
        var key = path?[(path.LastIndexOf('.') + 1)..];
        var kept = SelectedObjects;
        var firstSelected = selection.FirstIndex;
        owner?.WillChangeValue(key!);
        NSObject[]? inserted = null;
        Change(() =>
        {
            inserted = change(Array);
            Arrange();
            var select = inserted ?? kept.Where(o => arranged.Contains(o)).ToArray();
            selection.Clear();
            selection.Add(IndexesOf(select));
            if (selection.Count == 0 && AvoidsEmptySelection && arranged.Length > 0)
                selection.Add(firstSelected == NSIndexSet.NotFound ? 0 : (nuint)Math.Min((long)firstSelected, arranged.Length - 1));
        }, content: true, keepSelection: false);
        owner?.DidChangeValue(key!);
    }

    void Arrange()
    {
        var items = Array.Items.ToList();
        if (sortDescriptors.Length > 0)
            items.Sort((a, b) => NSSortDescriptor.Compare(sortDescriptors, a, b));
        arranged = items.ToArray();
    }

    static readonly string[] contentKeys = ["content", "arrangedObjects"];
    static readonly string[] selectionKeys = ["selectionIndexes", "selectionIndex", "selectedObjects", "selection", "canRemove", "canSelectNext", "canSelectPrevious"];

    void Change(Action change, bool content, bool keepSelection = true)
    {
        var keys = content ? contentKeys.Concat(selectionKeys).ToArray() : selectionKeys;
        var kept = SelectedObjects;
        var selectedBefore = selection.ToArray();
        foreach (var k in keys) WillChangeValue(k);
        change();
        if (content)
        {
            Arrange();
            if (keepSelection && selection.Any(i => i >= (nuint)arranged.Length || !kept.Contains(arranged[i])))
            {
                var again = PreservesSelection ? IndexesOf(kept) : new NSIndexSet();
                selection.Clear();
                selection.Add(again);
            }
            if (selection.Count == 0 && AvoidsEmptySelection && arranged.Length > 0)
                selection.Add(0);
        }
        // The selection bindings go both ways: the model's index follows the controller's selection, which
        // new content sets again, before the controller's observers (a table bound to it) hear of it
        if (content || !selection.SequenceEqual(selectedBefore))
        {
            Binding.PushBack(this, "selectionIndexes", SelectionIndexes);
            Binding.PushBack(this, "selectionIndex", new NSNumber((ulong)SelectionIndex));
        }
        foreach (var k in keys.Reverse()) DidChangeValue(k);
    }
}

public class NSTableColumn : NSObject
{
    public NSTableColumn() { }
    public NSTableColumn(string identifier) => Identifier = identifier;
    public NSTableColumn(NSCoder coder) { }

    public string Identifier { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public NFloat Width { get; set; } = 100;
    public NFloat MinWidth { get; set; }
    public NFloat MaxWidth { get; set; } = 10000;
    public bool Hidden { get; set; }
    public bool Editable { get; set; } = true;
    public NSTableView? TableView { get; internal set; }
    /// <summary>File's Owner of the nib that holds the column (its prototype cell's owner), if a nib added it.</summary>
    internal NSObject? PrototypeOwner { get; set; }
}

public class NSTableCellView : NSView
{
    NSObject? objectValue;

    public NSTableCellView() { }
    public NSTableCellView(CGRect frameRect) : base(frameRect) { }
    public NSTableCellView(NSCoder coder) : base(coder) { }
    protected NSTableCellView(NSObjectFlag t) : base(t) { }
    protected internal NSTableCellView(NativeHandle handle) : base(handle) { }

    [Export("objectValue")]
    public virtual NSObject? ObjectValue
    {
        get => objectValue;
        set => objectValue = value;
    }

    public NSTextField? TextField { get; set; }
    public NSImageView? ImageView { get; set; }
}

public class NSTableRowView : NSView
{
    internal readonly Dictionary<nint, NSView> Cells = [];
    public NSTableRowView() { }
    public NSTableRowView(NSCoder coder) : base(coder) { }
    protected internal NSTableRowView(NativeHandle handle) : base(handle) { }

    public bool Selected { get; set; }
    public NSView? ViewAtColumn(nint column) => Cells.TryGetValue(column, out var v) ? v : null;
}

public interface INSTableViewDelegate : INativeObject, IDisposable
{
}

public class NSTableViewDelegate : NSObject, INSTableViewDelegate
{
    public NSTableViewDelegate() { }
    protected NSTableViewDelegate(NSObjectFlag t) : base(t) { }
    protected internal NSTableViewDelegate(NativeHandle handle) : base(handle) { }

    [Export("tableView:viewForTableColumn:row:")]
    public virtual NSView? GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
    [Export("tableView:heightOfRow:")]
    public virtual NFloat GetRowHeight(NSTableView tableView, nint row) => tableView.RowHeight;
    [Export("tableView:isGroupRow:")]
    public virtual bool IsGroupRow(NSTableView tableView, nint row) => false;
    [Export("tableView:shouldSelectRow:")]
    public virtual bool ShouldSelectRow(NSTableView tableView, nint row) => true;
    [Export("tableViewSelectionDidChange:")]
    public virtual void SelectionDidChange(NSNotification notification) { }
}

public delegate bool NSTableViewPredicate(NSTableView tableView);

/// <summary>A table: its rows come from its "content" binding; cells are made from
/// the nibs or classes registered for their identifiers.</summary>
public class NSTableView : NSControl
{
    readonly Dictionary<string, NSNib> nibs = [];
    readonly List<NSTableColumn> columns = [];
    readonly NSMutableIndexSet selectedRows = new();
    readonly ConditionalWeakTable<NSView, object> cells = new();
    NSObject? content;

    public NSTableView() { }
    public NSTableView(CGRect frameRect) : base(frameRect) { }
    public NSTableView(NSCoder coder) : base(coder) { }
    protected NSTableView(NSObjectFlag t) : base(t) { }
    protected internal NSTableView(NativeHandle handle) : base(handle) { }

    public event EventHandler? SelectionDidChange;
    public event EventHandler? DoubleClick;
    public event EventHandler<NSTableViewRowEventArgs>? DidAddRowView;
    public event EventHandler<NSTableViewRowEventArgs>? DidRemoveRowView;
    public NSTableViewPredicate? SelectionShouldChange { get; set; }

    public INSTableViewDelegate? Delegate { get; set; }
    public NSObject? WeakDelegate { get => Delegate as NSObject; set => Delegate = value as INSTableViewDelegate; }
    public NFloat RowHeight { get; set; } = 17;
    public bool AllowsMultipleSelection { get; set; }
    public bool AllowsEmptySelection { get; set; } = true;
    public nint ClickedRow { get; internal set; } = -1;
    public override bool IsFlipped => true;
    public nint ClickedColumn { get; internal set; } = -1;
    public NSTableColumn[] TableColumns() => columns.ToArray();
    public void AddColumn(NSTableColumn tableColumn)
    {
        columns.Add(tableColumn);
        tableColumn.TableView = this;
    }

    /// <summary>The "content" binding (usually an array controller's arrangedObjects).</summary>
    [Export("content")]
    NSObject? Content
    {
        get => content;
        set
        {
            content = value;
            ReloadData();
        }
    }

    public nint RowCount => content is NSArray a ? (nint)a.Count : 0;

    public nint SelectedRow => selectedRows.Count == 0 ? -1 : (nint)selectedRows.FirstIndex;
    public NSIndexSet SelectedRows => new(selectedRows);
    public nint SelectedRowCount => (nint)selectedRows.Count;

    public void SelectRow(nint row, bool byExtendingSelection) => SelectRows(new NSIndexSet(row), byExtendingSelection);

    public void SelectRows(NSIndexSet indexes, bool byExtendingSelection)
    {
        if (SelectionShouldChange is { } should && !should(this)) return;
        if (!byExtendingSelection) selectedRows.Clear();
        selectedRows.Add(indexes);
        SelectionChanged(true);
    }

    public void DeselectAll(NSObject? sender)
    {
        selectedRows.Clear();
        SelectionChanged(true);
    }

    public void DeselectRow(nint row)
    {
        selectedRows.Remove((nuint)row);
        SelectionChanged(true);
    }

    /// <summary>The "selectionIndexes" binding: the table selects what it gives, and a selection made in the
    /// table goes back to it.</summary>
    [Export("selectionIndexes")]
    NSIndexSet SelectionIndexes
    {
        get => SelectedRows;
        set
        {
            selectedRows.Clear();
            if (value is not null) selectedRows.Add(value);
            SelectionChanged(false);
        }
    }

    void SelectionChanged(bool made)
    {
        if (made) Binding.PushBack(this, "selectionIndexes", SelectedRows);
        var note = new NSNotification("NSTableViewSelectionDidChangeNotification", this, null);
        if (Delegate is NSObject d) Dispatch.Send(d, "tableViewSelectionDidChange:", note);
        SelectionDidChange?.Invoke(this, EventArgs.Empty);
    }

    public bool IsRowSelected(nint row) => selectedRows.Contains((nuint)row);
    /// <summary>
    /// ReloadData, its row and column overload, ScrollRowToVisible and the update calls below have
    /// empty bodies in this stub. AppKit redisplays or scrolls the visible rows in response to
    /// these calls. Here a cell gets its row's object only when GetView makes it.
    /// </summary>
    public void ReloadData() { }
    public void ReloadData(NSIndexSet rowIndexes, NSIndexSet columnIndexes) { }
    public void ScrollRowToVisible(nint row) { }
    public void NoteNumberOfRowsChanged() { }
    public void BeginUpdates() { }
    public void EndUpdates() { }

    /// <summary>A double click on a row.</summary>
    internal void PerformDoubleClick(nint row)
    {
        ClickedRow = row;
        DoubleClick?.Invoke(this, EventArgs.Empty);
    }

    public void RegisterNib(NSNib nib, string identifier) => nibs[identifier] = nib;

    /// <summary>Makes a cell view for the identifier: from the nib registered for it, else the class
    /// registered under it.</summary>
    public NSView? MakeView(string identifier, NSObject? owner)
    {
        var view = nibs.TryGetValue(identifier, out var nib) ? NibLoader.LoadCell(nib.Name, owner) : NibLoader.LoadCell(identifier, owner);
        view.Identifier = identifier;
        return view;
    }

    /// <summary>The cell of a column and row, made through the delegate (a group row's one cell with no
    /// column), or with no delegate from the column's prototype (the cell nib named by its identifier, owned by
    /// the owner of the nib that holds the column, so its bindings reach that nib's objects); a
    /// table whose content is bound gives a cell view its row's object.</summary>
    public NSView? GetView(nint column, nint row, bool makeIfNecessary)
    {
        // With makeIfNecessary false this stub always gives null, whereas AppKit returns the
        // existing view of a visible row. With true it makes a new cell on every call instead of
        // reusing the one already shown.
        if (!makeIfNecessary || column >= columns.Count) return null;
        object? v;
        if (Delegate is not NSObject d)
            v = MakeView(columns[(int)column].Identifier, columns[(int)column].PrototypeOwner);
        else
        {
            var group = Dispatch.TrySend(d, "tableView:isGroupRow:", out var g, this, row) && g is true;
            if (!Dispatch.TrySend(d, "tableView:viewForTableColumn:row:", out v, this, group ? null : columns[(int)column], row)) return null;
        }
        if (v is NSTableCellView cell && content is NSArray a && row < (nint)a.Count) cell.ObjectValue = a.GetItem<NSObject>((nuint)row);
        if (v is NSView made) cells.AddOrUpdate(made, row);
        return v as NSView;
    }

    /// <summary>A point of the table: rows lie their heights apart from the top, columns their widths apart from
    /// the left; the cell there is made (with its row's frame) and the point goes on into it.</summary>
    internal override NSView HitTestInside(CGPoint aPoint)
    {
        NFloat top = 0, left = 0, height = RowHeight;
        var row = 0;
        for (; row < RowCount; row++, top += height)
        {
            height = Delegate is NSObject d && Dispatch.TrySend(d, "tableView:heightOfRow:", out var h, this, (nint)row) && h is NFloat given ? given : RowHeight;
            if (aPoint.Y < top + height) break;
        }
        var column = columns.FindIndex(c => (left += c.Width) > aPoint.X);
        if (row >= RowCount || column < 0 || GetView(column, row, true) is not { } cell) return this;
        left -= columns[column].Width;
        cell.Frame = new CGRect(left, top, columns[column].Width, height);
        return cell.HitTestInside(new CGPoint(aPoint.X - left, aPoint.Y - top));
    }

    /// <summary>
    /// Here a call with makeIfNecessary gives a new, empty row view each time, unrelated to the row
    /// and with no cells. AppKit returns the table's own row view for that row, holding its cell
    /// views.
    /// </summary>
    public NSTableRowView? GetRowView(nint row, bool makeIfNecessary) => makeIfNecessary ? new NSTableRowView() : null;

    /// <summary>The row of a cell this table made, or of a view inside one; -1 for any other view.</summary>
    public nint RowForView(NSView? view)
    {
        for (; view is not null; view = view.Superview)
            if (cells.TryGetValue(view, out var row)) return (nint)row;
        return -1;
    }
    public nint ColumnWithIdentifier(string identifier) => columns.FindIndex(c => c.Identifier == identifier);
}

public class NSTableViewRowEventArgs(NSTableRowView rowView, nint row) : EventArgs
{
    public NSTableRowView RowView { get; } = rowView;
    public nint Row { get; } = row;
}
