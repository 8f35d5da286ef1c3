// Stand-in for Xamarin.Mac's AppKit menus: menus and items kept in memory; an item that is chosen sends
// its action as AppKit does (see NSApplication.SendAction).
using Foundation;
using ObjCRuntime;

namespace AppKit;

public interface INSMenuValidation : INativeObject, IDisposable
{
    [Export("validateMenuItem:")]
    bool ValidateMenuItem(NSMenuItem item);
}

public interface INSMenuDelegate : INativeObject, IDisposable
{
}

public class NSMenuDelegate : NSObject, INSMenuDelegate
{
    public NSMenuDelegate() { }
    protected NSMenuDelegate(NSObjectFlag t) : base(t) { }
    protected internal NSMenuDelegate(NativeHandle handle) : base(handle) { }

    [Export("menu:willHighlightItem:")]
    public virtual void MenuWillHighlightItem(NSMenu menu, NSMenuItem item) { }
    [Export("menuWillOpen:")]
    public virtual void MenuWillOpen(NSMenu menu) { }
    [Export("menuDidClose:")]
    public virtual void MenuDidClose(NSMenu menu) { }
    [Export("menuNeedsUpdate:")]
    public virtual void NeedsUpdate(NSMenu menu) { }
    [Export("numberOfItemsInMenu:")]
    public virtual nint MenuItemCount(NSMenu menu) => menu.Count;
    [Export("menu:updateItem:atIndex:shouldCancel:")]
    public virtual bool UpdateItem(NSMenu menu, NSMenuItem item, nint atIndex, bool shouldCancel) => true;
}

public class NSMenu : NSObject
{
    readonly List<NSMenuItem> items = [];

    public NSMenu() { }
    public NSMenu(string aTitle) => Title = aTitle;
    /// <summary>
    /// The coder is ignored in this stub, so the menu starts empty with an empty title, whereas
    /// AppKit decodes the archived menu from it.
    /// </summary>
    public NSMenu(NSCoder coder) { }
    protected internal NSMenu(NativeHandle handle) : base(handle) { }

    public string Title { get; set; } = string.Empty;
    public INSMenuDelegate? Delegate { get => WeakDelegate as INSMenuDelegate; set => WeakDelegate = value as NSObject; }
    public NSObject? WeakDelegate { get; set; }
    public NSMenu? Supermenu { get; internal set; }
    public bool AutoEnablesItems { get; set; } = true;
    public NSMenuItem[] Items
    {
        get => items.ToArray();
        set
        {
            RemoveAllItems();
            foreach (var i in value) AddItem(i);
        }
    }
    public nint Count => items.Count;

    public void AddItem(NSMenuItem newItem) => InsertItem(newItem, items.Count);
    public NSMenuItem AddItem(string title, Selector? action, string charCode)
    {
        var item = new NSMenuItem(title, action, charCode);
        AddItem(item);
        return item;
    }

    /// <summary>
    /// Unlike AppKit, which raises an exception when the item already belongs to another menu, this
    /// stub inserts it anyway and only repoints its Menu to this menu.
    /// </summary>
    public void InsertItem(NSMenuItem newItem, nint index)
    {
        items.Insert((int)index, newItem);
        newItem.Menu = this;
        if (newItem.Submenu is { } sub) sub.Supermenu = this;
    }

    public void RemoveItem(NSMenuItem item)
    {
        items.Remove(item);
        item.Menu = null;
    }

    public void RemoveItemAt(nint index) => RemoveItem(items[(int)index]);
    public void RemoveAllItems()
    {
        foreach (var i in items) i.Menu = null;
        items.Clear();
    }

    public NSMenuItem? ItemAt(nint index) => index >= 0 && index < items.Count ? items[(int)index] : null;
    public NSMenuItem? ItemWithTitle(string title) => items.FirstOrDefault(i => i.Title == title);
    public NSMenuItem? ItemWithTag(nint tag) => items.FirstOrDefault(i => i.Tag == tag);
    public nint IndexOf(NSMenuItem item) => items.IndexOf(item);

    /// <summary>Brings the menu up to date as before it is shown: its delegate may give the number of items
    /// and update each; then items are enabled by asking their targets' validateMenuItem:.</summary>
    public void Update()
    {
        if (WeakDelegate is { } d)
        {
            Dispatch.Send(d, "menuNeedsUpdate:", this);
            if (Dispatch.TrySend(d, "numberOfItemsInMenu:", out var count, this) && count is nint n && n >= 0)
            {
                while (items.Count < n) AddItem(new NSMenuItem());
                while (items.Count > n) RemoveItemAt(items.Count - 1);
                for (var i = 0; i < items.Count; i++)
                    if (Dispatch.TrySend(d, "menu:updateItem:atIndex:shouldCancel:", out var goOn, this, items[i], (nint)i, false) && goOn is false)
                        break;
            }
        }
        if (!AutoEnablesItems) return;
        foreach (var item in items.Where(i => i.Action is not null))
        {
            var target = item.Target ?? NSApplication.SharedApplication.TargetForAction(item.Action!);
            // Only validateMenuItem: is asked in this stub; AppKit falls back to
            // validateUserInterfaceItem: when the target lacks validateMenuItem:, but here such a
            // target leaves the item enabled.
            item.Enabled = target is not null && (!Dispatch.TrySend(target, "validateMenuItem:", out var valid, item) || valid is true);
        }
    }
}

public class NSMenuItem : NSObject, INSValidatedUserInterfaceItem
{
    NSMenu? submenu;

    public NSMenuItem() { }
    public NSMenuItem(string title) => Title = title;
    public NSMenuItem(string title, Selector? selectorAction, string charCode)
    {
        Title = title;
        Action = selectorAction;
        KeyEquivalent = charCode;
    }
    public NSMenuItem(string title, EventHandler handler) : this(title) => Activated += handler;
    public NSMenuItem(NSCoder coder) { }
    protected internal NSMenuItem(NativeHandle handle) : base(handle) { }

    public static NSMenuItem SeparatorItem => new() { IsSeparatorItem = true };

    public event EventHandler? Activated;

    public string Title { get; set; } = string.Empty;
    public NSAttributedString? AttributedTitle { get; set; }
    public string? Identifier { get; set; }
    public string KeyEquivalent { get; set; } = string.Empty;
    public NSEventModifierMask KeyEquivalentModifierMask { get; set; }
    public NSCellStateValue State { get; set; }
    public NSObject? RepresentedObject { get; set; }
    public Selector? Action { get; set; }
    public NSObject? Target { get; set; }
    public NSImage? Image { get; set; }
    public bool Hidden { get; set; }
    public bool Enabled { get; set; } = true;
    public nint Tag { get; set; }
    public string? ToolTip { get; set; }
    public bool IsSeparatorItem { get; private set; }
    public NSMenu? Menu { get; internal set; }
    public bool HasSubmenu => submenu is not null;

    public NSMenu? Submenu
    {
        get => submenu;
        set
        {
            submenu = value;
            if (value is not null) value.Supermenu = Menu;
        }
    }

    /// <summary>Chooses the item: its Activated handlers run, or its action goes to its target (or along the
    /// responder chain).</summary>
    public void PerformClick()
    {
        if (!Enabled) return;
        if (Activated is { } handler) handler(this, EventArgs.Empty);
        else if (Action is not null) NSApplication.SharedApplication.SendAction(Action, Target, this);
    }
}
