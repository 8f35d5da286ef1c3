// Stand-in for Xamarin.Mac's AppKit collection views: the collection view with its content (set, or taken
// from its "content" binding), its items made from the item prototype or the class registered for them,
// its selection, and its layout object; nothing is drawn.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public interface INSCollectionViewDelegate : INativeObject, IDisposable
{
}

public class NSCollectionViewDelegate : NSObject, INSCollectionViewDelegate
{
    public NSCollectionViewDelegate() { }
    protected NSCollectionViewDelegate(NSObjectFlag t) : base(t) { }
    protected internal NSCollectionViewDelegate(NativeHandle handle) : base(handle) { }
}

public class NSCollectionViewDelegateFlowLayout : NSCollectionViewDelegate
{
    public NSCollectionViewDelegateFlowLayout() { }
    protected NSCollectionViewDelegateFlowLayout(NSObjectFlag t) : base(t) { }
    protected internal NSCollectionViewDelegateFlowLayout(NativeHandle handle) : base(handle) { }

    [Export("collectionView:layout:sizeForItemAtIndexPath:")]
    public virtual CGSize SizeForItem(NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, NSIndexPath indexPath) => CGSize.Empty;
}

/// <summary>A collection view item: a view controller for one content object (its RepresentedObject). Its
/// view comes from its nib; the project's item nibs hold a box, so that is the view a missing nib gives.</summary>
public class NSCollectionViewItem : NSViewController
{
    bool selected;

    public NSCollectionViewItem() { }
    public NSCollectionViewItem(string? nibNameOrNull, NSBundle? nibBundleOrNull) : base(nibNameOrNull, nibBundleOrNull) { }
    public NSCollectionViewItem(NSCoder coder) : base(coder) { }
    protected NSCollectionViewItem(NSObjectFlag t) : base(t) { }
    protected internal NSCollectionViewItem(NativeHandle handle) : base(handle) { }

    public NSCollectionView? CollectionView { get; internal set; }

    [Export("selected")]
    public virtual bool Selected
    {
        get => selected;
        set => selected = value;
    }

    public NSImageView? ImageView { get; set; }
    public NSTextField? TextField { get; set; }

    private protected override Type DefaultViewType => typeof(NSBox);
}

public class NSCollectionViewLayoutAttributes : NSObject
{
    public NSCollectionViewLayoutAttributes() { }
    protected internal NSCollectionViewLayoutAttributes(NativeHandle handle) : base(handle) { }

    public static NSCollectionViewLayoutAttributes CreateForItem(NSIndexPath indexPath) => new() { IndexPath = indexPath };

    public NSIndexPath? IndexPath { get; private set; }
    public CGRect Frame { get; set; }
    public CGSize Size { get => Frame.Size; set => Frame = new CGRect(Frame.Location, value); }
    public NFloat Alpha { get; set; } = 1;
    public bool Hidden { get; set; }
}

/// <summary>A collection view's layout: the project's subclasses compute the attributes of the items.</summary>
public class NSCollectionViewLayout : NSObject
{
    public NSCollectionViewLayout() { }
    public NSCollectionViewLayout(NSCoder coder) { }
    protected NSCollectionViewLayout(NSObjectFlag t) : base(t) { }
    protected internal NSCollectionViewLayout(NativeHandle handle) : base(handle) { }

    public NSCollectionView? CollectionView { get; internal set; }

    public virtual void PrepareLayout() { }
    public virtual NSCollectionViewLayoutAttributes? GetLayoutAttributesForItem(NSIndexPath indexPath) => null;
    public virtual NSCollectionViewLayoutAttributes[]? GetLayoutAttributesForElements(CGRect rect) => [];
    public virtual CGSize CollectionViewContentSize => CGSize.Empty;
    public virtual bool ShouldInvalidateLayout(CGRect newBounds) => false;
    /// <summary>
    /// Here invalidating reloads the collection view's data, which only prepares the layout again.
    /// AppKit only marks the layout as needing a new pass and does not reload data.
    /// </summary>
    public void InvalidateLayout() => CollectionView?.ReloadData();
}

public class NSCollectionView : NSView
{
    readonly Dictionary<string, Type> registered = [];
    readonly NSMutableIndexSet selection = new();
    NSObject[] content = [];
    NSCollectionViewItem?[] items = [];
    NSCollectionViewLayout? layout;

    public NSCollectionView() { }
    public NSCollectionView(CGRect frameRect) : base(frameRect) { }
    public NSCollectionView(NSCoder coder) : base(coder) { }
    protected NSCollectionView(NSObjectFlag t) : base(t) { }
    protected internal NSCollectionView(NativeHandle handle) : base(handle) { }

    public INSCollectionViewDelegate? Delegate { get; set; }
    public NSObject? WeakDelegate { get => Delegate as NSObject; set => Delegate = value as INSCollectionViewDelegate; }
    public NSCollectionViewItem? ItemPrototype { get; set; }
    public bool Selectable { get; set; } = true;
    public bool AllowsMultipleSelection { get; set; }
    public bool AllowsEmptySelection { get; set; } = true;
    public NSColor[] BackgroundColors { get; set; } = [];

    public NSCollectionViewLayout? CollectionViewLayout
    {
        get => layout;
        set
        {
            if (layout is not null) layout.CollectionView = null;
            layout = value;
            if (value is not null) value.CollectionView = this;
            ReloadData();
        }
    }

    /// <summary>The content objects; a new content makes new items.</summary>
    public NSObject[] Content
    {
        get => (NSObject[])content.Clone();
        set
        {
            content = value ?? [];
            foreach (var item in items) item?.View.RemoveFromSuperview();
            items = new NSCollectionViewItem?[content.Length];
            selection.Remove(NSIndexSet.FromArray(selection.Where(i => i >= (nuint)content.Length).ToArray()));
            ReloadData();
        }
    }

    /// <summary>The "content" binding.</summary>
    [Export("content")]
    NSObject? ContentBinding
    {
        get => NSArray.FromNSObjects(content);
        set => Content = value switch { NSArray a => a.ToArray(), null => [], _ => [value] };
    }

    [Export("selectionIndexes")]
    public NSIndexSet SelectionIndexes
    {
        get => new(selection);
        set
        {
            WillChangeValue("selectionIndexes");
            selection.Clear();
            if (value is not null)
                selection.Add(NSIndexSet.FromArray(value.Where(i => i < (nuint)content.Length).ToArray()));
            for (var i = 0; i < items.Length; i++)
                if (items[i] is { } item && item.Selected != selection.Contains((nuint)i))
                    item.Selected = !item.Selected;
            DidChangeValue("selectionIndexes");
        }
    }

    public void DeselectAll(NSObject? sender) => Select(new NSIndexSet());
    public void SelectAll(NSObject? sender) => Select(NSIndexSet.FromNSRange(new NSRange(0, content.Length)));

    /// <summary>A selection the user makes: it goes to the "selectionIndexes" binding too.</summary>
    internal void Select(NSIndexSet indexes)
    {
        SelectionIndexes = indexes;
        Binding.PushBack(this, "selectionIndexes", SelectionIndexes);
    }

    /// <summary>
    /// This is fixed at one section, whatever the content. AppKit asks its data source for the
    /// count when it has one.
    /// </summary>
    public nint NumberOfSections => 1;
    public nint GetNumberOfItems(nint section) => section == 0 ? content.Length : 0;

    public void RegisterClassForItem(Type itemClass, string identifier) => registered[identifier] = itemClass;

    /// <summary>The item of a content object, made on first use from the item prototype's class (or the one
    /// class registered for items) with the object as its RepresentedObject.</summary>
    public NSCollectionViewItem? GetItem(nint index)
    {
        if (index < 0 || index >= content.Length) return null;
        if (items[index] is { } made) return made;
        var type = ItemPrototype?.GetType() ?? (registered.Count == 1 ? registered.Values.First() : null);
        if (type is null) return null;
        var item = (NSCollectionViewItem)NibLoader.Instantiate(type);
        item.CollectionView = this;
        AddSubview(item.View);
        item.RepresentedObject = content[index];
        if (selection.Contains((nuint)index)) item.Selected = true;
        items[index] = item;
        return item;
    }

    public NSCollectionViewItem? GetItem(NSIndexPath indexPath) => indexPath.Section == 0 ? GetItem(indexPath.Item) : null;

    /// <summary>
    /// Here an identifier with nothing registered falls back to the prototype's class or the plain
    /// item class, where AppKit throws. A new item is always made here, where AppKit may reuse one.
    /// </summary>
    public NSCollectionViewItem MakeItem(string identifier, NSIndexPath indexPath)
    {
        var item = (NSCollectionViewItem)NibLoader.Instantiate(registered.TryGetValue(identifier, out var t) ? t : ItemPrototype?.GetType() ?? typeof(NSCollectionViewItem));
        item.CollectionView = this;
        return item;
    }

    /// <summary>The frame of an item as the layout lays it out.</summary>
    public CGRect GetFrameForItem(nint index) =>
        layout?.GetLayoutAttributesForItem(NSIndexPath.FromItemSection(index, 0))?.Frame ?? CGRect.Empty;

    /// <summary>
    /// This only prepares the layout again; no items are made or dropped. AppKit reloads its items
    /// from its content or data source.
    /// </summary>
    public void ReloadData() => layout?.PrepareLayout();
}
