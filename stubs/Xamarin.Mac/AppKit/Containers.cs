// Stand-in for Xamarin.Mac's AppKit container views and controls that the Mac UI's nibs hold: boxes, stack
// and grid views, tab views, segmented controls, steppers, progress indicators and popovers. They keep their
// state; a popover that is shown prints itself on standard output as windows do, and so does a shown window's
// tab view the tab it changes to; nothing is drawn.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public enum NSBoxType : ulong { Primary = 0, Secondary = 1, Separator = 2, OldStyle = 3, Custom = 4, NSBoxPrimary = Primary, NSBoxSeparator = Separator, NSBoxCustom = Custom }

public enum NSTitlePosition : ulong { NoTitle, AboveTop, AtTop, BelowTop, AboveBottom, AtBottom, BelowBottom }

public enum NSBorderType : ulong { NoBorder, LineBorder, BezelBorder, GrooveBorder }

public class NSBox : NSView
{
    public NSBox() { }
    public NSBox(CGRect frameRect) : base(frameRect) { }
    public NSBox(NSCoder coder) : base(coder) { }
    protected NSBox(NSObjectFlag t) : base(t) { }
    protected internal NSBox(NativeHandle handle) : base(handle) { }

    public string Title { get; set; } = string.Empty;
    public NSTitlePosition TitlePosition { get; set; } = NSTitlePosition.AtTop;
    public NSBoxType BoxType { get; set; }
    public NSBorderType BorderType { get; set; } = NSBorderType.BezelBorder;
    public NSColor? BorderColor { get; set; }
    public NSColor? FillColor { get; set; }
    public NFloat CornerRadius { get; set; }
    public NFloat BorderWidth { get; set; } = 1;
    public bool Transparent { get; set; }
    public NSView? ContentView { get; set; }
}

public enum NSUserInterfaceLayoutOrientation : long { Horizontal = 0, Vertical = 1 }

public enum NSStackViewGravity : long { Top = 1, Leading = 1, Center = 2, Bottom = 3, Trailing = 3 }

/// <summary>A stack view: its arranged views, in order, among its subviews.</summary>
public class NSStackView : NSView
{
    readonly List<NSView> arranged = [];

    public NSStackView() { }
    public NSStackView(CGRect frameRect) : base(frameRect) { }
    public NSStackView(NSCoder coder) : base(coder) { }
    protected NSStackView(NSObjectFlag t) : base(t) { }
    protected internal NSStackView(NativeHandle handle) : base(handle) { }

    public NSUserInterfaceLayoutOrientation Orientation { get; set; }
    public NFloat Spacing { get; set; } = 8;
    public NSView[] ArrangedSubviews => arranged.ToArray();
    public NSView[] Views => arranged.ToArray();

    public void AddArrangedSubview(NSView view)
    {
        arranged.Remove(view);
        arranged.Add(view);
        AddSubview(view);
    }

    public void InsertArrangedSubview(NSView view, nint index)
    {
        arranged.Remove(view);
        arranged.Insert((int)index, view);
        AddSubview(view);
    }

    public void RemoveArrangedSubview(NSView view) => arranged.Remove(view);
    /// <summary>
    /// The gravity is ignored and the view joins the end of the arranged subviews, while AppKit
    /// places it in that gravity's area of the stack.
    /// </summary>
    public void AddView(NSView view, NSStackViewGravity gravity) => AddArrangedSubview(view);
    public void RemoveView(NSView view)
    {
        arranged.Remove(view);
        view.RemoveFromSuperview();
    }
}

public enum NSTabViewType : ulong
{
    TopTabsBezelBorder = 0, LeftTabsBezelBorder = 1, BottomTabsBezelBorder = 2, RightTabsBezelBorder = 3,
    NoTabsBezelBorder = 4, NoTabsLineBorder = 5, NoTabsNoBorder = 6,
}

public class NSTabViewItem : NSObject
{
    public NSTabViewItem() { }
    public NSTabViewItem(NSObject identifier) => Identifier = identifier;
    public NSTabViewItem(NSCoder coder) { }
    protected internal NSTabViewItem(NativeHandle handle) : base(handle) { }

    public NSObject? Identifier { get; set; }
    public string Label { get; set; } = string.Empty;
    public string? ToolTip { get; set; }
    public NSView? View { get; set; }
    public NSViewController? ViewController { get; set; }
    public NSTabView? TabView { get; internal set; }
}

public class NSTabViewItemEventArgs(NSTabViewItem item) : EventArgs
{
    public NSTabViewItem Item { get; } = item;
}

public delegate bool NSTabViewPredicate(NSTabView tabView, NSTabViewItem item);

/// <summary>A tab view: its items and the selected one; selecting tells the delegate and the events, and in a
/// shown window prints the tab's label on standard output.</summary>
public class NSTabView : NSView
{
    readonly List<NSTabViewItem> items = [];
    NSTabViewItem? selected;

    public NSTabView() { }
    public NSTabView(CGRect frameRect) : base(frameRect) { }
    public NSTabView(NSCoder coder) : base(coder) { }
    protected NSTabView(NSObjectFlag t) : base(t) { }
    protected internal NSTabView(NativeHandle handle) : base(handle) { }

    public event EventHandler<NSTabViewItemEventArgs>? WillSelect;
    public event EventHandler<NSTabViewItemEventArgs>? DidSelect;
    public NSTabViewPredicate? ShouldSelectTabViewItem { get; set; }
    /// <summary>
    /// This stub stores the delegate but never asks or tells it anything. Selection here uses only
    /// the predicate and the events, while AppKit sends the delegate its should-select, will-select
    /// and did-select messages.
    /// </summary>
    public NSObject? WeakDelegate { get; set; }

    public NSTabViewType TabViewType { get; set; }
    public NSTabViewItem[] Items => items.ToArray();
    public nint Count => items.Count;
    public NSTabViewItem? Selected => selected;

    public void Add(NSTabViewItem tabViewItem) => Insert(tabViewItem, items.Count);

    public void Insert(NSTabViewItem tabViewItem, nint index)
    {
        items.Insert((int)index, tabViewItem);
        tabViewItem.TabView = this;
        if (selected is null) Select(tabViewItem);
    }

    public void Remove(NSTabViewItem tabViewItem)
    {
        var index = items.IndexOf(tabViewItem);
        if (index < 0) return;
        items.RemoveAt(index);
        tabViewItem.TabView = null;
        if (selected == tabViewItem)
        {
            selected = null;
            if (items.Count > 0) Select(items[Math.Min(index, items.Count - 1)]);
        }
    }

    public nint IndexOf(NSTabViewItem? tabViewItem) => tabViewItem is null ? -1 : items.IndexOf(tabViewItem);
    public nint IndexOf(NSObject identifier) => items.FindIndex(i => Equals(i.Identifier, identifier));
    public NSTabViewItem Item(nint index) => items[(int)index];

    public void SelectAt(nint index) => Select(items[(int)index]);
    public void Select(NSTabViewItem tabViewItem)
    {
        if (tabViewItem == selected) return;
        if (ShouldSelectTabViewItem is { } should && !should(this, tabViewItem)) return;
        var args = new NSTabViewItemEventArgs(tabViewItem);
        WillSelect?.Invoke(this, args);
        selected = tabViewItem;
        // a tab view of a shown window shows its newly selected tab
        if (Window is { IsVisible: true }) Headless.Print($"[tab] {tabViewItem.Label}");
        DidSelect?.Invoke(this, args);
    }

    public void SelectFirst(NSObject? sender) { if (items.Count > 0) SelectAt(0); }
    public void SelectLast(NSObject? sender) { if (items.Count > 0) SelectAt(items.Count - 1); }
    public void SelectNext(NSObject? sender) { if (IndexOf(selected) + 1 < items.Count) SelectAt(IndexOf(selected) + 1); }
    public void SelectPrevious(NSObject? sender) { if (IndexOf(selected) > 0) SelectAt(IndexOf(selected) - 1); }
}

public enum NSSegmentSwitchTracking : ulong { SelectOne = 0, SelectAny = 1, Momentary = 2, MomentaryAccelerator = 3 }

public enum NSSegmentStyle : long { Automatic = 0, Rounded = 1, TexturedRounded = 2, RoundRect = 3, TexturedSquare = 4, Capsule = 5, SmallSquare = 6, Separated = 8 }

/// <summary>A segmented control: its segments (label, image, tag, enabled, selected); clicking a segment
/// selects it as the tracking mode says and sends the action.</summary>
public class NSSegmentedControl : NSControl
{
    sealed class Segment
    {
        public string Label = string.Empty;
        public NSImage? Image;
        public bool Enabled = true;
        public bool Selected;
        public nint Tag;
        public string? ToolTip;
        public NFloat Width;
    }

    readonly List<Segment> segments = [];

    public NSSegmentedControl() { }
    public NSSegmentedControl(CGRect frameRect) : base(frameRect) { }
    public NSSegmentedControl(NSCoder coder) : base(coder) { }
    protected NSSegmentedControl(NSObjectFlag t) : base(t) { }
    protected internal NSSegmentedControl(NativeHandle handle) : base(handle) { }

    public static NSSegmentedControl FromLabels(string[] labels, NSSegmentSwitchTracking trackingMode, Action action)
    {
        var control = new NSSegmentedControl { TrackingMode = trackingMode, SegmentCount = labels.Length };
        for (var i = 0; i < labels.Length; i++) control.SetLabel(labels[i], i);
        control.Activated += (_, _) => action();
        return control;
    }

    public NSSegmentSwitchTracking TrackingMode { get; set; }
    public NSSegmentStyle SegmentStyle { get; set; }

    public nint SegmentCount
    {
        get => segments.Count;
        set
        {
            while (segments.Count < value) segments.Add(new Segment());
            if (segments.Count > value) segments.RemoveRange((int)value, segments.Count - (int)value);
        }
    }

    Segment At(nint segment) => segment >= 0 && segment < segments.Count ? segments[(int)segment]
        : throw new ObjCException("NSRangeException", $"segment {segment} beyond bounds [0 .. {segments.Count - 1}]");

    [Export("selectedSegment")]
    public nint SelectedSegment
    {
        get => segments.FindIndex(s => s.Selected);
        set
        {
            if (TrackingMode != NSSegmentSwitchTracking.SelectAny)
                foreach (var s in segments) s.Selected = false;
            if (value >= 0 && value < segments.Count) segments[(int)value].Selected = true;
        }
    }

    public nint IndexOfSelectedItem => SelectedSegment;

    public void SetLabel(string label, nint forSegment) => At(forSegment).Label = label ?? string.Empty;
    public string GetLabel(nint forSegment) => At(forSegment).Label;
    public void SetImage(NSImage? image, nint forSegment) => At(forSegment).Image = image;
    public NSImage? GetImage(nint forSegment) => At(forSegment).Image;
    public void SetEnabled(bool enabled, nint segment) => At(segment).Enabled = enabled;
    public bool IsEnabled(nint forSegment) => At(forSegment).Enabled;
    public void SetSelected(bool selected, nint forSegment)
    {
        if (selected) SelectedSegment = forSegment;
        else At(forSegment).Selected = false;
    }
    public bool IsSelectedForSegment(nint forSegment) => At(forSegment).Selected;
    public void SetTag(nint tag, nint forSegment) => At(forSegment).Tag = tag;
    public nint GetTag(nint forSegment) => At(forSegment).Tag;
    public void SetToolTip(string? toolTip, nint forSegment) => At(forSegment).ToolTip = toolTip;
    public string? GetToolTip(nint forSegment) => At(forSegment).ToolTip;
    public void SetWidth(NFloat width, nint forSegment) => At(forSegment).Width = width;
    public NFloat GetWidth(nint forSegment) => At(forSegment).Width;
    public bool SelectSegment(nint tag)
    {
        var index = segments.FindIndex(s => s.Tag == tag);
        if (index < 0) return false;
        SelectedSegment = index;
        return true;
    }

    public override NSObject? ObjectValue { get => new NSNumber(SelectedSegment); set => SelectedSegment = value is NSNumber n ? n.NIntValue : -1; }

    /// <summary>A click on the segment under the mouse (segments of no width of their own share the rest).</summary>
    public override void MouseDown(NSEvent theEvent)
    {
        var x = ConvertPointFromView(theEvent.LocationInWindow, null).X;
        var free = segments.Count(s => s.Width <= 0);
        var share = free == 0 ? 0 : (Frame.Width - segments.Sum(s => s.Width > 0 ? (double)s.Width : 0)) / free;
        for (var i = 0; i < segments.Count; i++)
            if ((x -= segments[i].Width > 0 ? segments[i].Width : (NFloat)share) < 0 || i == segments.Count - 1)
            {
                PerformClick(i);
                return;
            }
    }

    /// <summary>Clicks a segment: an enabled one is selected (momentary tracking selects it only while the
    /// action is sent), then the action goes to the target.</summary>
    public void PerformClick(nint segment)
    {
        if (!Enabled || !At(segment).Enabled) return;
        if (TrackingMode == NSSegmentSwitchTracking.SelectAny) At(segment).Selected = !At(segment).Selected;
        else SelectedSegment = segment;
        SendAction(Action, Target);
        if (TrackingMode is NSSegmentSwitchTracking.Momentary or NSSegmentSwitchTracking.MomentaryAccelerator)
            At(segment).Selected = false;
    }
}

public class NSActionCell : NSCell
{
    public NSActionCell() { }
    public NSObject? Target { get; set; }
    public Selector? Action { get; set; }
}

public class NSSegmentedCell : NSActionCell
{
    public NSSegmentedCell() { }
    public NSSegmentedCell(NSCoder coder) { }
    protected internal NSSegmentedCell(NativeHandle handle) { }

    public nint SegmentCount { get; set; }
    public nint SelectedSegment { get; set; } = -1;
    public NSSegmentSwitchTracking TrackingMode { get; set; }
}

public class NSStepper : NSControl
{
    public NSStepper() { }
    public NSStepper(CGRect frameRect) : base(frameRect) { }
    public NSStepper(NSCoder coder) : base(coder) { }
    protected NSStepper(NSObjectFlag t) : base(t) { }
    protected internal NSStepper(NativeHandle handle) : base(handle) { }

    public double MinValue { get; set; }
    public double MaxValue { get; set; } = 59;
    public double Increment { get; set; } = 1;
    public bool ValueWraps { get; set; }
    public bool Autorepeat { get; set; } = true;

    public override double DoubleValue
    {
        get => base.DoubleValue;
        set => base.DoubleValue = Math.Clamp(value, MinValue, MaxValue);
    }
}

public enum NSProgressIndicatorStyle : ulong { Bar = 0, Spinning = 1 }

public class NSProgressIndicator : NSView
{
    public NSProgressIndicator() { }
    public NSProgressIndicator(CGRect frameRect) : base(frameRect) { }
    public NSProgressIndicator(NSCoder coder) : base(coder) { }
    protected NSProgressIndicator(NSObjectFlag t) : base(t) { }
    protected internal NSProgressIndicator(NativeHandle handle) : base(handle) { }

    public double DoubleValue { get; set; }
    public double MinValue { get; set; }
    public double MaxValue { get; set; } = 100;
    public bool Indeterminate { get; set; } = true;
    public NSProgressIndicatorStyle Style { get; set; }
    public bool UsesThreadedAnimation { get; set; }
    public bool IsDisplayedWhenStopped { get; set; } = true;
    public bool Animating { get; private set; }

    public void StartAnimation(NSObject? sender) => Animating = true;
    public void StopAnimation(NSObject? sender) => Animating = false;
    public void IncrementBy(double delta) => DoubleValue += delta;
}

public enum NSRectEdge : ulong { MinXEdge = 0, MinYEdge = 1, MaxXEdge = 2, MaxYEdge = 3 }

public enum NSPopoverBehavior : long { ApplicationDefined = 0, Transient = 1, Semitransient = 2 }

public interface INSPopoverDelegate : INativeObject, IDisposable
{
}

public class NSPopoverDelegate : NSObject, INSPopoverDelegate
{
    public NSPopoverDelegate() { }
    protected NSPopoverDelegate(NSObjectFlag t) : base(t) { }
    protected internal NSPopoverDelegate(NativeHandle handle) : base(handle) { }

    [Export("popoverWillShow:")]
    public virtual void WillShow(NSNotification notification) { }
    [Export("popoverDidShow:")]
    public virtual void DidShow(NSNotification notification) { }
    [Export("popoverWillClose:")]
    public virtual void WillClose(NSNotification notification) { }
    [Export("popoverDidClose:")]
    public virtual void DidClose(NSNotification notification) { }
    [Export("popoverShouldClose:")]
    public virtual bool ShouldClose(NSPopover popover) => true;
}

/// <summary>A popover: showing it loads its content view controller's view into a window of its own, which
/// becomes key (a click outside or the window's close closes the popover); closing tells the delegate.</summary>
public class NSPopover : NSResponder
{
    public NSPopover() { }
    public NSPopover(NSCoder coder) : base(coder) { }
    protected NSPopover(NSObjectFlag t) : base(t) { }
    protected internal NSPopover(NativeHandle handle) : base(handle) { }

    public NSViewController? ContentViewController { get; set; }
    public INSPopoverDelegate? Delegate { get; set; }
    public NSObject? WeakDelegate { get => Delegate as NSObject; set => Delegate = value as INSPopoverDelegate; }
    /// <summary>
    /// The behavior is only kept and nothing here reads it. In AppKit a transient popover closes
    /// when the user acts outside it.
    /// </summary>
    public NSPopoverBehavior Behavior { get; set; }
    public bool Animates { get; set; } = true;
    public CGSize ContentSize { get; set; }
    public bool Shown { get; private set; }
    public CGRect PositioningRect { get; set; }

    /// <summary>
    /// Here the positioning view and preferred edge are not used, and the content opens in a panel
    /// of its own that becomes key. AppKit anchors the popover to that rect of the view, on that
    /// edge.
    /// </summary>
    public void Show(CGRect relativeToRect, NSView positioningView, NSRectEdge preferredEdge)
    {
        PositioningRect = relativeToRect;
        if (Shown) return;
        // the content's view loads first: the popover takes its size from it
        var content = ContentViewController?.View;
        Send("popoverWillShow:", new NSNotification("NSPopoverWillShowNotification", this, null));
        window = new PopoverWindow(this)
        {
            ContentView = content,
            Title = ContentViewController?.Title ?? ContentViewController?.GetType().Name ?? nameof(NSPopover),
        };
        Shown = true;
        window.MakeKeyAndOrderFront(this);
        Send("popoverDidShow:", new NSNotification("NSPopoverDidShowNotification", this, null));
    }

    PopoverWindow? window;

    sealed class PopoverWindow(NSPopover popover) : NSPanel
    {
        public override void PerformClose(NSObject? sender) => popover.PerformClose(sender);
    }

    [Export("performClose:")]
    public void PerformClose(NSObject? sender)
    {
        if (Delegate is NSObject d && Dispatch.TrySend(d, "popoverShouldClose:", out var should, this) && should is false) return;
        Close();
    }

    public void Close()
    {
        if (!Shown) return;
        Send("popoverWillClose:", new NSNotification("NSPopoverWillCloseNotification", this, null));
        Shown = false;
        window?.Close();
        window = null;
        Send("popoverDidClose:", new NSNotification("NSPopoverDidCloseNotification", this, null));
    }

    void Send(string selector, NSNotification note)
    {
        if (Delegate is NSObject d) Dispatch.Send(d, selector, note);
        NSNotificationCenter.DefaultCenter.PostNotification(note);
    }
}

public class NSGridCell : NSObject
{
    public NSView? ContentView { get; set; }
}

/// <summary>A grid view: rows of cells, each holding a view.</summary>
public class NSGridView : NSView
{
    readonly List<NSGridCell[]> rows = [];

    public NSGridView() { }
    public NSGridView(CGRect frameRect) : base(frameRect) { }
    public NSGridView(NSCoder coder) : base(coder) { }
    protected NSGridView(NSObjectFlag t) : base(t) { }
    protected internal NSGridView(NativeHandle handle) : base(handle) { }

    public static NSGridView Create(NSView[][] rows)
    {
        var grid = new NSGridView();
        foreach (var r in rows) grid.AddRow(r);
        return grid;
    }

    public nint RowCount => rows.Count;
    public nint ColumnCount => rows.Count == 0 ? 0 : rows.Max(r => r.Length);
    public NFloat RowSpacing { get; set; }
    public NFloat ColumnSpacing { get; set; }

    public void AddRow(NSView[] views)
    {
        rows.Add(views.Select(v => new NSGridCell { ContentView = v }).ToArray());
        foreach (var v in views) AddSubview(v);
    }

    public NSGridCell GetCell(nint columnIndex, nint rowIndex) =>
        rowIndex >= 0 && rowIndex < rows.Count && columnIndex >= 0 && columnIndex < rows[(int)rowIndex].Length
            ? rows[(int)rowIndex][columnIndex]
            : throw new ObjCException("NSRangeException", $"cell ({columnIndex}, {rowIndex}) beyond the grid's {ColumnCount} columns and {RowCount} rows");
}
