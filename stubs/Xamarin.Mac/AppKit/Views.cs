// Stand-in for Xamarin.Mac's AppKit responders, views and controls: a view tree with frames and bounds,
// control values and target/action, kept in memory; nothing is drawn.
using System.Runtime.InteropServices;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public class NSResponder : NSObject
{
    public NSResponder() { }
    public NSResponder(NSCoder coder) : this() { }
    protected NSResponder(NSObjectFlag t) : base(t) { }
    protected internal NSResponder(NativeHandle handle) : base(handle) { }

    public virtual NSResponder? NextResponder { get; set; }
    /// <summary>The context menu.</summary>
    public virtual NSMenu? Menu { get; set; }
    /// <summary>
    /// Every responder accepts first responder here, while AppKit's NSResponder declines by
    /// default.
    /// </summary>
    public virtual bool AcceptsFirstResponder() => true;
    public virtual bool BecomeFirstResponder() => true;
    public virtual bool ResignFirstResponder() => true;
    // As NSResponder's, a mouse down goes on to the next responder
    public virtual void MouseDown(NSEvent theEvent) => NextResponder?.MouseDown(theEvent);
    /// <summary>
    /// MouseUp and the other event methods below do nothing here, while AppKit's NSResponder passes
    /// them to the next responder, as MouseDown does.
    /// </summary>
    public virtual void MouseUp(NSEvent theEvent) { }
    public virtual void MouseDragged(NSEvent theEvent) { }
    public virtual void MouseMoved(NSEvent theEvent) { }
    public virtual void RightMouseDown(NSEvent theEvent) { }
    public virtual void RightMouseUp(NSEvent theEvent) { }
    public virtual void KeyDown(NSEvent theEvent) { }
    public virtual void KeyUp(NSEvent theEvent) { }
    public virtual void ScrollWheel(NSEvent theEvent) { }
    public virtual void CursorUpdate(NSEvent theEvent) { }
    public virtual bool PerformKeyEquivalent(NSEvent theEvent) => false;
    public virtual void InvalidateRestorableState() { }
}

[Flags]
public enum NSViewResizingMask : ulong { NotSizable = 0, MinXMargin = 1, WidthSizable = 2, MaxXMargin = 4, MinYMargin = 8, HeightSizable = 16, MaxYMargin = 32 }

[Flags]
public enum NSDragOperation : ulong { None = 0, Copy = 1, Link = 2, Generic = 4, Private = 8, Move = 16, Delete = 32, All = ulong.MaxValue }

public interface INSDraggingInfo : INativeObject
{
    NSPasteboard DraggingPasteboard { get; }
}

public class NSView : NSResponder
{
    public static readonly NSString FrameChangedNotification = new("NSViewFrameDidChangeNotification");
    public static readonly NSString BoundsChangedNotification = new("NSViewBoundsDidChangeNotification");

    readonly List<NSView> subviews = [];
    CGRect frame;
    CGRect? bounds;
    CALayer? layer;
    bool wantsLayer;
    NSWindow? window;
    string[] draggedTypes = [];

    public NSView() { }
    public NSView(CGRect frameRect) => frame = frameRect;
    public NSView(NSCoder coder) { }
    protected NSView(NSObjectFlag t) : base(t) { }
    protected internal NSView(NativeHandle handle) : base(handle) { }

    public virtual CGRect Frame
    {
        get => frame;
        set
        {
            var old = frame;
            frame = value;
            if (old.Size != value.Size) ResizeSubviewsWithOldSize(old.Size);
            if (PostsFrameChangedNotifications && old != value)
                NSNotificationCenter.DefaultCenter.PostNotificationName((string)FrameChangedNotification!, this);
        }
    }

    /// <summary>
    /// Bounds keep only their origin here: the getter always gives the frame's size, so a size set
    /// here is dropped, while AppKit lets bounds be scaled apart from the frame.
    /// </summary>
    public virtual CGRect Bounds
    {
        get => bounds is { } b ? new CGRect(b.Location, frame.Size) : new CGRect(CGPoint.Empty, frame.Size);
        set
        {
            bounds = value;
            if (PostsBoundsChangedNotifications)
                NSNotificationCenter.DefaultCenter.PostNotificationName((string)BoundsChangedNotification!, this);
        }
    }

    public void SetFrameSize(CGSize newSize) => Frame = new CGRect(frame.Location, newSize);
    public void SetFrameOrigin(CGPoint newOrigin) => Frame = new CGRect(newOrigin, frame.Size);
    public void SetBoundsOrigin(CGPoint newOrigin) => Bounds = new CGRect(newOrigin, frame.Size);
    public virtual CGSize FittingSize => frame.Size;
    public virtual CGSize IntrinsicContentSize => frame.Size;
    public CGRect VisibleRect() => Bounds;

    public virtual bool Hidden { get; set; }
    public bool IsHiddenOrHasHiddenAncestor => Hidden || (Superview?.IsHiddenOrHasHiddenAncestor ?? false);
    public virtual bool IsFlipped => false;
    public virtual bool NeedsDisplay { get; set; }
    public bool NeedsLayout { get; set; }
    public bool PostsFrameChangedNotifications { get; set; }
    public bool PostsBoundsChangedNotifications { get; set; }
    public bool TranslatesAutoresizingMaskIntoConstraints { get; set; } = true;
    public NSViewResizingMask AutoresizingMask { get; set; }
    public bool AutoresizesSubviews { get; set; } = true;
    public string? ToolTip { get; set; }
    public string? Identifier { get; set; }
    public NFloat AlphaValue { get; set; } = 1;
    public nint Tag { get; set; }

    public virtual bool WantsLayer
    {
        get => wantsLayer;
        set
        {
            wantsLayer = value;
            if (value) layer ??= new CALayer();
        }
    }

    public virtual CALayer? Layer { get => layer; set => layer = value; }

    public NSView? Superview { get; private set; }
    public NSView[] Subviews => subviews.ToArray();
    public NSWindow? Window => window ?? Superview?.Window;
    internal void SetWindow(NSWindow? w) => window = w;

    public override NSResponder? NextResponder { get => base.NextResponder ?? Superview; set => base.NextResponder = value; }

    public virtual void AddSubview(NSView aView)
    {
        aView.RemoveFromSuperview();
        subviews.Add(aView);
        aView.Superview = this;
        // AddSubview does not call ViewDidMoveToWindow here, while AppKit calls it when the view's
        // window changes.
        aView.ViewDidMoveToSuperview();
    }

    public void AddSubview(NSView aView, NSWindowOrderingMode place, NSView? otherView)
    {
        AddSubview(aView);
        subviews.Remove(aView);
        // a nil otherView, or one that is not a subview, places it relative to all its siblings
        var other = otherView is null ? -1 : subviews.IndexOf(otherView);
        var at = other < 0 ? (place == NSWindowOrderingMode.Below ? 0 : subviews.Count)
            : other + (place == NSWindowOrderingMode.Above ? 1 : 0);
        subviews.Insert(at, aView);
    }

    public virtual void RemoveFromSuperview()
    {
        Superview?.subviews.Remove(this);
        Superview = null;
    }

    public virtual void ViewDidMoveToSuperview() { }
    public virtual void ViewDidMoveToWindow() { }
    /// <summary>Subviews follow the change of size by their autoresizing masks: a sizable width or height grows
    /// by it, else a flexible left or bottom margin.</summary>
    public virtual void ResizeSubviewsWithOldSize(CGSize oldSize)
    {
        if (!AutoresizesSubviews) return;
        // AppKit shares a change of size among all flexible parts of a subview. Here it all goes
        // to a sizable width or height, or else to a flexible left or bottom margin, and a
        // flexible right or top margin alone leaves the frame as it is. For example, when the
        // superview grows 40 wide, a subview with WidthSizable and MinXMargin grows 40 wide and
        // stays in place.
        var (width, height) = (frame.Width - oldSize.Width, frame.Height - oldSize.Height);
        foreach (var view in subviews.Where(v => v.AutoresizingMask != NSViewResizingMask.NotSizable))
        {
            var mask = view.AutoresizingMask;
            var f = view.frame;
            view.Frame = new CGRect(
                f.X + (!mask.HasFlag(NSViewResizingMask.WidthSizable) && mask.HasFlag(NSViewResizingMask.MinXMargin) ? width : 0),
                f.Y + (!mask.HasFlag(NSViewResizingMask.HeightSizable) && mask.HasFlag(NSViewResizingMask.MinYMargin) ? height : 0),
                f.Width + (mask.HasFlag(NSViewResizingMask.WidthSizable) ? width : 0),
                f.Height + (mask.HasFlag(NSViewResizingMask.HeightSizable) ? height : 0));
        }
    }
    public virtual void DrawRect(CGRect dirtyRect) { }
    public virtual void Layout() { }
    /// <summary>
    /// Display only clears NeedsDisplay and never calls DrawRect, while AppKit draws at once.
    /// </summary>
    public void Display() => NeedsDisplay = false;
    public void SetNeedsDisplayInRect(CGRect invalidRect) => NeedsDisplay = true;
    public virtual bool NeedsToDraw(CGRect rect) => !Hidden;
    /// <summary>
    /// Nothing scrolls here and the result is always true, while AppKit scrolls the enclosing clip
    /// views and returns whether any scrolled.
    /// </summary>
    public virtual bool ScrollRectToVisible(CGRect aRect) => true;
    public virtual CGRect FocusRingMaskBounds => Bounds;
    public virtual bool CanBecomeKeyView => !Hidden;
    public virtual void UpdateTrackingAreas() { }
    /// <summary>
    /// Tracking areas are not kept here, so no mouse-entered, moved or cursor events follow from
    /// them, as they would in AppKit.
    /// </summary>
    public void AddTrackingArea(NSTrackingArea trackingArea) { }
    public void RemoveTrackingArea(NSTrackingArea trackingArea) { }

    /// <summary>The deepest visible view under a point given in the superview's coordinates.</summary>
    public virtual NSView? HitTest(CGPoint aPoint) => Hidden || !frame.Contains(aPoint) ? null
        : HitTestInside(new CGPoint(aPoint.X - frame.X + Bounds.X, aPoint.Y - frame.Y + Bounds.Y));

    /// <summary>The deepest visible view under a point given in this view's own coordinates; this view when no
    /// subview is there.</summary>
    internal virtual NSView HitTestInside(CGPoint aPoint)
    {
        for (var i = subviews.Count - 1; i >= 0; i--)
            if (subviews[i].HitTest(aPoint) is { } hit)
                return hit;
        return this;
    }

    CGPoint ToWindow(CGPoint p)
    {
        // IsFlipped is not taken into account here, so a flipped view converts as an unflipped
        // one, unlike in AppKit.
        for (var v = this; v is not null; v = v.Superview)
            p = new CGPoint(p.X - v.Bounds.X + v.frame.X, p.Y - v.Bounds.Y + v.frame.Y);
        return p;
    }

    CGPoint FromWindow(CGPoint p)
    {
        var chain = new List<NSView>();
        for (var v = this; v is not null; v = v.Superview) chain.Add(v);
        for (var i = chain.Count - 1; i >= 0; i--)
            p = new CGPoint(p.X - chain[i].frame.X + chain[i].Bounds.X, p.Y - chain[i].frame.Y + chain[i].Bounds.Y);
        return p;
    }

    public CGPoint ConvertPointFromView(CGPoint aPoint, NSView? aView) => FromWindow(aView is null ? aPoint : aView.ToWindow(aPoint));
    public CGPoint ConvertPointToView(CGPoint aPoint, NSView? aView) => aView is null ? ToWindow(aPoint) : aView.FromWindow(ToWindow(aPoint));
    public CGRect ConvertRectFromView(CGRect aRect, NSView? aView) => new(ConvertPointFromView(aRect.Location, aView), aRect.Size);
    public CGRect ConvertRectToView(CGRect aRect, NSView? aView) => new(ConvertPointToView(aRect.Location, aView), aRect.Size);

    public void RegisterForDraggedTypes(string[] newTypes) => draggedTypes = newTypes;
    public void UnregisterDraggedTypes() => draggedTypes = [];
    public string[] RegisteredDraggedTypes => draggedTypes;
    public virtual NSDragOperation DraggingEntered(INSDraggingInfo sender) => NSDragOperation.None;
    public virtual bool PrepareForDragOperation(INSDraggingInfo sender) => true;
    public virtual bool PerformDragOperation(INSDraggingInfo sender) => false;

    /// <summary>
    /// Constraints is always empty here, and the AddConstraint methods only set Active, while
    /// AppKit keeps the constraints a view holds.
    /// </summary>
    public NSLayoutConstraint[] Constraints => [];
    public NSLayoutXAxisAnchor LeadingAnchor => new(this, "leading");
    public NSLayoutXAxisAnchor TrailingAnchor => new(this, "trailing");
    public NSLayoutXAxisAnchor LeftAnchor => new(this, "left");
    public NSLayoutXAxisAnchor RightAnchor => new(this, "right");
    public NSLayoutXAxisAnchor CenterXAnchor => new(this, "centerX");
    public NSLayoutYAxisAnchor TopAnchor => new(this, "top");
    public NSLayoutYAxisAnchor BottomAnchor => new(this, "bottom");
    public NSLayoutYAxisAnchor CenterYAnchor => new(this, "centerY");
    public NSLayoutDimension WidthAnchor => new(this, "width");
    public NSLayoutDimension HeightAnchor => new(this, "height");

    /// <summary>Observing a view's notifications (Xamarin's generated helper).</summary>
    public static class Notifications
    {
        public static NSObject ObserveFrameChanged(EventHandler<NSNotificationEventArgs> handler) =>
            Observe(FrameChangedNotification, null, handler);
        public static NSObject ObserveFrameChanged(NSObject objectToObserve, EventHandler<NSNotificationEventArgs> handler) =>
            Observe(FrameChangedNotification, objectToObserve, handler);
        public static NSObject ObserveBoundsChanged(EventHandler<NSNotificationEventArgs> handler) =>
            Observe(BoundsChangedNotification, null, handler);
        public static NSObject ObserveBoundsChanged(NSObject objectToObserve, EventHandler<NSNotificationEventArgs> handler) =>
            Observe(BoundsChangedNotification, objectToObserve, handler);

        static NSObject Observe(NSString name, NSObject? from, EventHandler<NSNotificationEventArgs> handler) =>
            NSNotificationCenter.DefaultCenter.AddObserver(name, n => handler(n.Object, new NSNotificationEventArgs(n)), from);
    }
    public void AddConstraint(NSLayoutConstraint constraint) => constraint.Active = true;
    public void AddConstraints(NSLayoutConstraint[] constraints) { foreach (var c in constraints) c.Active = true; }
    public void RemoveConstraint(NSLayoutConstraint constraint) => constraint.Active = false;
}

public enum NSWindowOrderingMode : long { Below = -1, Out = 0, Above = 1 }

public class NSTrackingArea : NSObject
{
    public NSTrackingArea(CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary? userInfo)
    {
        Rect = rect;
        Options = options;
        Owner = owner;
    }

    public CGRect Rect { get; }
    public NSTrackingAreaOptions Options { get; }
    public NSObject Owner { get; }
}

[Flags]
public enum NSTrackingAreaOptions : ulong
{
    MouseEnteredAndExited = 1, MouseMoved = 2, CursorUpdate = 4, ActiveWhenFirstResponder = 16, ActiveInKeyWindow = 32,
    ActiveInActiveApp = 64, ActiveAlways = 128, AssumeInside = 256, InVisibleRect = 512, EnabledDuringMouseDrag = 1024,
}

public class NSLayoutConstraint : NSObject
{
    public NSLayoutConstraint() { }
    public NSLayoutConstraint(NSCoder coder) { }
    protected internal NSLayoutConstraint(NativeHandle handle) : base(handle) { }

    public bool Active { get; set; }
    public NFloat Constant { get; set; }
    public float Priority { get; set; } = (float)NSLayoutPriority.Required;
    public NFloat Multiplier { get; set; } = 1;
    public string? Identifier { get; set; }
    public NSLayoutAnchor? FirstAnchor { get; init; }
    public NSLayoutAnchor? SecondAnchor { get; init; }
    public NSObject? FirstItem => FirstAnchor?.Item;
    public NSObject? SecondItem => SecondAnchor?.Item;
    public static void ActivateConstraints(NSLayoutConstraint[] constraints) { foreach (var c in constraints) c.Active = true; }
    public static void DeactivateConstraints(NSLayoutConstraint[] constraints) { foreach (var c in constraints) c.Active = false; }
}

/// <summary>An anchor of a view's layout: constraints made between anchors keep their items; auto layout
/// is not solved (nothing is laid out on a screen).</summary>
public class NSLayoutAnchor : NSObject
{
    internal NSLayoutAnchor(NSView item, string attribute)
    {
        Item = item;
        Attribute = attribute;
    }

    public NSView Item { get; }
    public string Attribute { get; }

    public NSLayoutConstraint ConstraintEqualTo(NSLayoutAnchor anchor) => ConstraintEqualTo(anchor, 0);
    public NSLayoutConstraint ConstraintEqualTo(NSLayoutAnchor anchor, NFloat constant) =>
        new() { FirstAnchor = this, SecondAnchor = anchor, Constant = constant };
    /// <summary>
    /// The relation is not kept here: a greater-or-equal or less-or-equal constraint is made as an
    /// equal one with constant 0.
    /// </summary>
    public NSLayoutConstraint ConstraintGreaterThanOrEqualTo(NSLayoutAnchor anchor) => ConstraintEqualTo(anchor);
    public NSLayoutConstraint ConstraintLessThanOrEqualTo(NSLayoutAnchor anchor) => ConstraintEqualTo(anchor);
}

public class NSLayoutXAxisAnchor : NSLayoutAnchor
{
    internal NSLayoutXAxisAnchor(NSView item, string attribute) : base(item, attribute) { }
}

public class NSLayoutYAxisAnchor : NSLayoutAnchor
{
    internal NSLayoutYAxisAnchor(NSView item, string attribute) : base(item, attribute) { }
}

public class NSLayoutDimension : NSLayoutAnchor
{
    internal NSLayoutDimension(NSView item, string attribute) : base(item, attribute) { }
    public NSLayoutConstraint ConstraintEqualTo(NFloat constant) => new() { FirstAnchor = this, Constant = constant };
}

public enum NSLayoutPriority { Required = 1000, DefaultHigh = 750, DragThatCanResizeWindow = 510, WindowSizeStayPut = 500, DragThatCannotResizeWindow = 490, DefaultLow = 250, FittingSizeCompression = 50 }

public class NSFont : NSObject
{
    NSFont(string name, NFloat size) { FontName = name; PointSize = size; }
    public string FontName { get; }
    public NFloat PointSize { get; }
    public static NSFont SystemFontOfSize(NFloat fontSize) => new(".AppleSystemUIFont", fontSize);
    public static NSFont BoldSystemFontOfSize(NFloat fontSize) => new(".AppleSystemUIFontBold", fontSize);
    /// <summary>
    /// Any name gives a font here, while AppKit gives null for a font it does not find.
    /// </summary>
    public static NSFont? FromFontName(string fontName, NFloat fontSize) => new(fontName, fontSize);
    public static NFloat SystemFontSize => 13;
}

public class NSCell : NSObject
{
    public NSCell() { }
    public virtual NSObject? ObjectValue { get; set; }
    public NSObject? RepresentedObject { get; set; }
    public virtual string StringValue { get => ObjectValue?.ToString() ?? string.Empty; set => ObjectValue = new NSString(value); }
    public bool Enabled { get; set; } = true;
    public NSFont? Font { get; set; } = NSFont.SystemFontOfSize(NSFont.SystemFontSize);
    public nint Tag { get; set; }
}

/// <summary>A control: a view with a value, enabled state, and a target/action sent when it is used.</summary>
public class NSControl : NSView
{
    NSObject? objectValue;

    public NSControl() { }
    public NSControl(CGRect frameRect) : base(frameRect) { }
    public NSControl(NSCoder coder) : base(coder) { }
    protected NSControl(NSObjectFlag t) : base(t) { }
    protected internal NSControl(NativeHandle handle) : base(handle) { }

    public event EventHandler? Activated;

    public virtual bool Enabled { get; set; } = true;
    public virtual NSObject? ObjectValue
    {
        get => objectValue;
        set => objectValue = value;
    }

    /// <summary>The "value" binding.</summary>
    [Export("value")]
    NSObject? Value { get => ObjectValue; set => ObjectValue = value; }

    public virtual string StringValue
    {
        get => Formatter is { } f ? f.StringFor(ObjectValue) ?? string.Empty : ObjectValue?.ToString() ?? string.Empty;
        set => ObjectValue = new NSString(value ?? string.Empty);
    }

    /// <summary>
    /// int.TryParse takes the whole string, so "12 px" gives 0 here, while AppKit reads the leading
    /// number.
    /// </summary>
    public virtual int IntValue { get => int.TryParse(StringValue, out var v) ? v : 0; set => ObjectValue = new NSNumber(value); }
    public virtual nint IntegerValue { get => IntValue; set => ObjectValue = new NSNumber(value); }
    public virtual double DoubleValue { get => double.TryParse(StringValue, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : 0; set => ObjectValue = new NSNumber(value); }
    public virtual float FloatValue { get => (float)DoubleValue; set => ObjectValue = new NSNumber(value); }
    public virtual NSAttributedString AttributedStringValue { get => new(StringValue); set => StringValue = value.Value; }
    // A control of a nib has the system font unless it names another
    public virtual NSFont? Font { get; set; } = NSFont.SystemFontOfSize(NSFont.SystemFontSize);
    public virtual NSFormatter? Formatter { get; set; }
    public virtual NSCell? Cell { get; set; } = new NSCell();
    public virtual NSObject? Target { get; set; }
    public virtual Selector? Action { get; set; }

    public bool SendAction(Selector? theAction, NSObject? theTarget)
    {
        var sent = theAction is not null && NSApplication.SharedApplication.SendAction(theAction, theTarget, this);
        Activated?.Invoke(this, EventArgs.Empty);
        return sent;
    }

    /// <summary>Clicks the control: its action goes to its target (or along the responder chain).</summary>
    public virtual void PerformClick(NSObject? sender)
    {
        if (!Enabled) return;
        SendAction(Action, Target);
    }
}

public enum NSCellStateValue : long { Mixed = -1, Off = 0, On = 1 }

public enum NSButtonType : ulong { MomentaryLightButton, PushOnPushOff, Toggle, Switch, Radio, MomentaryChange, OnOff, MomentaryPushIn, Accelerator, MultiLevelAccelerator }

public class NSButton : NSControl
{
    NSButtonType buttonType = NSButtonType.MomentaryPushIn;

    public NSButton() { }
    public NSButton(CGRect frameRect) : base(frameRect) { }
    public NSButton(NSCoder coder) : base(coder) { }
    protected NSButton(NSObjectFlag t) : base(t) { }
    protected internal NSButton(NativeHandle handle) : base(handle) { }

    public virtual string Title { get; set; } = string.Empty;
    public string AlternateTitle { get; set; } = string.Empty;
    public NSAttributedString? AttributedTitle { get; set; }
    public virtual NSCellStateValue State { get; set; }
    public string KeyEquivalent { get; set; } = string.Empty;
    public bool Bordered { get; set; } = true;
    public NSImage? Image { get; set; }
    public bool AllowsMixedState { get; set; }
    public void SetButtonType(NSButtonType aType) => buttonType = aType;

    public override NSObject? ObjectValue { get => new NSNumber((long)State); set => State = value is NSNumber n ? (NSCellStateValue)n.Int64Value : NSCellStateValue.Off; }

    /// <summary>A click on the button: the mouse tracked until it goes up inside, then the button is clicked.</summary>
    public override void MouseDown(NSEvent theEvent) => PerformClick(this);

    /// <summary>
    /// MouseDown above calls this at once, so a click needs no mouse-up here, unlike AppKit's
    /// tracking. A radio button is turned on without turning off the other radio buttons with its
    /// action in the same superview, as AppKit does. AllowsMixedState is not used, so no click
    /// steps into the mixed state.
    /// </summary>
    public override void PerformClick(NSObject? sender)
    {
        if (!Enabled) return;
        if (buttonType is NSButtonType.Switch or NSButtonType.PushOnPushOff or NSButtonType.Toggle or NSButtonType.OnOff)
            State = State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
        else if (buttonType == NSButtonType.Radio)
            State = NSCellStateValue.On;
        base.PerformClick(sender);
    }
}

public class NSTextField : NSControl
{
    public NSTextField() { }
    public NSTextField(CGRect frameRect) : base(frameRect) { }
    public NSTextField(NSCoder coder) : base(coder) { }
    protected NSTextField(NSObjectFlag t) : base(t) { }
    protected internal NSTextField(NativeHandle handle) : base(handle) { }

    /// <summary>
    /// Selectable stays true here, while AppKit's labelWithString makes a label that is not
    /// selectable.
    /// </summary>
    public static NSTextField CreateLabel(string stringValue) => new() { StringValue = stringValue, Editable = false, Bezeled = false, DrawsBackground = false };

    public event EventHandler? Changed;
    public event EventHandler? EditingEnded;
    public event EventHandler? EditingBegan;

    public virtual bool Editable { get; set; } = true;
    public virtual bool Selectable { get; set; } = true;
    public virtual bool Bezeled { get; set; } = true;
    public virtual bool Bordered { get; set; }
    public virtual bool DrawsBackground { get; set; }
    public virtual string? PlaceholderString { get; set; }
    public virtual NSColor? TextColor { get; set; }
    public virtual NSColor? BackgroundColor { get; set; }
    public nint MaximumNumberOfLines { get; set; }
    public NSObject? WeakDelegate { get; set; }

    public void SelectText(NSObject? sender) { }

    /// <summary>Text typed and committed: the value changes, then the change and end-of-editing events fire.</summary>
    public override string StringValue
    {
        get => base.StringValue;
        set
        {
            // Any set, also one from code, raises Changed here, and EditingEnded only comes from
            // EndEditing. In AppKit, setting the value from code posts no text-change
            // notification.
            base.StringValue = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    internal void EndEditing() => EditingEnded?.Invoke(this, EventArgs.Empty);
}

public class NSSearchField : NSTextField
{
    public NSSearchField() { }
    public NSSearchField(NSCoder coder) : base(coder) { }
    protected internal NSSearchField(NativeHandle handle) : base(handle) { }
}

public class NSComboBox : NSTextField
{
    readonly List<NSObject> items = [];

    public NSComboBox() { }
    public NSComboBox(NSCoder coder) : base(coder) { }
    protected internal NSComboBox(NativeHandle handle) : base(handle) { }

    public nint Count => items.Count;
    public void Add(NSObject anObject) => items.Add(anObject);
    public void RemoveAll() => items.Clear();
    public NSObject GetItemObject(nint index) => items[(int)index];
    public nint SelectedIndex => items.FindIndex(i => i.ToString() == StringValue);
    public void SelectItem(nint index) => StringValue = items[(int)index].ToString();
}

public class NSText : NSView
{
    public NSText() { }
    public NSText(NSCoder coder) : base(coder) { }
    protected internal NSText(NativeHandle handle) : base(handle) { }

    public virtual string Value { get; set; } = string.Empty;
    public virtual NSRange SelectedRange { get; set; }
    public virtual bool Editable { get; set; } = true;
    public virtual bool Selectable { get; set; } = true;
    public NSFont? Font { get; set; } = NSFont.SystemFontOfSize(NSFont.SystemFontSize);
    public NSColor? TextColor { get; set; }
    public virtual NSObject? WeakDelegate { get; set; }
    public void ScrollRangeToVisible(NSRange range) { }
    public void SelectAll(NSObject? sender) => SelectedRange = new NSRange(0, Value.Length);
}

public class NSTextView : NSText
{
    public NSTextView() { }
    public NSTextView(CGRect frameRect) { Frame = frameRect; }
    public NSTextView(NSCoder coder) : base(coder) { }
    protected internal NSTextView(NativeHandle handle) : base(handle) { }

    /// <summary>The text, as the text storage holds it.</summary>
    public NSTextStorage TextStorage { get; } = new();
    public override string Value { get => TextStorage.Value; set => TextStorage.SetString(new NSAttributedString(value ?? string.Empty)); }
}

public class NSImageView : NSControl
{
    public NSImageView() { }
    public NSImageView(CGRect frameRect) : base(frameRect) { }
    public NSImageView(NSCoder coder) : base(coder) { }
    protected NSImageView(NSObjectFlag t) : base(t) { }
    protected internal NSImageView(NativeHandle handle) : base(handle) { }

    public virtual NSImage? Image { get; set; }
    public bool Editable { get; set; }
    public override NSObject? ObjectValue { get => Image; set => Image = value as NSImage; }
}

public class NSClipView : NSView
{
    public NSClipView() { }
    public NSClipView(NSCoder coder) : base(coder) { }
    protected internal NSClipView(NativeHandle handle) : base(handle) { }

    public NSView? DocumentView { get; set; }
    public void ScrollToPoint(CGPoint newOrigin) => SetBoundsOrigin(newOrigin);
    public virtual CGRect ConstrainBoundsRect(CGRect proposedBounds) => proposedBounds;
}

/// <summary>A scroll view: its clip view's bounds are its frame scaled by the magnification and moved by scrolling.</summary>
public class NSScrollView : NSView
{
    NSClipView? contentView;
    NFloat magnification = 1;

    public NSScrollView() { }
    public NSScrollView(CGRect frameRect) : base(frameRect) { }
    public NSScrollView(NSCoder coder) : base(coder) { }
    protected NSScrollView(NSObjectFlag t) : base(t) { }
    protected internal NSScrollView(NativeHandle handle) : base(handle) { }

    public NSClipView ContentView
    {
        get
        {
            if (contentView is null)
            {
                contentView = new NSClipView { Frame = new CGRect(CGPoint.Empty, Frame.Size) };
                AddSubview(contentView);
            }
            return contentView;
        }
        set => contentView = value;
    }

    public NSView? DocumentView { get => ContentView.DocumentView; set => ContentView.DocumentView = value; }
    public bool HasVerticalScroller { get; set; }
    public bool HasHorizontalScroller { get; set; }
    public NSScroller? HorizontalScroller { get; set; } = new();
    public NSScroller? VerticalScroller { get; set; } = new();
    public bool AllowsMagnification { get; set; }
    public NFloat MinMagnification { get; set; } = 0.25f;
    public NFloat MaxMagnification { get; set; } = 4;

    public override CGRect Frame
    {
        get => base.Frame;
        set
        {
            base.Frame = value;
            ApplyMagnification();
        }
    }

    public virtual NFloat Magnification
    {
        get => magnification;
        set
        {
            magnification = NFloat.Clamp(value, MinMagnification, MaxMagnification);
            ApplyMagnification();
        }
    }

    void ApplyMagnification()
    {
        var clip = ContentView;
        var origin = clip.Bounds.Location;
        clip.Frame = new CGRect(CGPoint.Empty, Frame.Size);
        clip.Bounds = new CGRect(origin, new CGSize(Frame.Width / magnification, Frame.Height / magnification));
    }

    public void MagnifyToFitRect(CGRect rect)
    {
        if (rect.Width > 0 && rect.Height > 0 && Frame.Width > 0 && Frame.Height > 0)
            Magnification = NFloat.Min(Frame.Width / rect.Width, Frame.Height / rect.Height);
        ContentView.ScrollToPoint(new CGPoint(rect.MidX - ContentView.Bounds.Width / 2, rect.MidY - ContentView.Bounds.Height / 2));
    }

    /// <summary>
    /// The point is ignored here, while AppKit magnifies about that point.
    /// </summary>
    public void SetMagnification(NFloat magnification, CGPoint centeredAtPoint) => Magnification = magnification;
    /// <summary>
    /// Does nothing here, while AppKit updates the scrollers from the clip view.
    /// </summary>
    public virtual void ReflectScrolledClipView(NSClipView cView) { }
}

public class NSScroller : NSControl
{
    public NSScroller() { }
    public NSScroller(CGRect frameRect) : base(frameRect) { }
    public NSScroller(NSCoder coder) : base(coder) { }
    protected internal NSScroller(NativeHandle handle) : base(handle) { }

    public NFloat KnobProportion { get; set; }
}

public class NSColorWell : NSControl
{
    NSColor color = NSColor.White;

    public NSColorWell() { }
    public NSColorWell(NSCoder coder) : base(coder) { }
    protected internal NSColorWell(NativeHandle handle) : base(handle) { }

    public virtual NSColor Color { get => color; set => color = value; }
    public bool IsActive { get; private set; }
    public bool Bordered { get; set; } = true;

    public void Activate(bool exclusive)
    {
        IsActive = true;
        NSColorPanel.SharedColorPanel.Color = Color;
    }

    public void Deactivate() => IsActive = false;
    public override NSObject? ObjectValue { get => Color; set => Color = value as NSColor ?? NSColor.White; }
}

public interface INSSplitViewDelegate : INativeObject, IDisposable
{
}

public class NSSplitView : NSView
{
    public NSSplitView() { }
    public NSSplitView(NSCoder coder) : base(coder) { }
    protected internal NSSplitView(NativeHandle handle) : base(handle) { }

    public INSSplitViewDelegate? Delegate { get; set; }
    public bool IsVertical { get; set; }
    /// <summary>
    /// AdjustSubviews and SetPositionOfDivider do nothing here, while AppKit lays out the panes and
    /// moves the divider.
    /// </summary>
    public void AdjustSubviews() { }
    public void SetPositionOfDivider(NFloat position, nint dividerIndex) { }
}

public class NSPopUpButton : NSButton
{
    readonly NSMenu menu = new();
    nint selected = -1;

    public NSPopUpButton() { }
    public NSPopUpButton(CGRect buttonFrame, bool pullsDown) : base(buttonFrame) => PullsDown = pullsDown;
    public NSPopUpButton(NSCoder coder) : base(coder) { }
    protected internal NSPopUpButton(NativeHandle handle) : base(handle) { }

    /// <summary>
    /// PullsDown is only stored here, so the menu acts the same either way, while AppKit uses it.
    /// </summary>
    public bool PullsDown { get; set; }
    public new NSMenu Menu => menu;
    public NSMenuItem[] Items() => menu.Items;
    public nint ItemCount => menu.Count;
    public string[] ItemTitles => menu.Items.Select(i => i.Title).ToArray();
    public nint IndexOfSelectedItem => selected;
    public NSMenuItem? SelectedItem => menu.ItemAt(selected);
    public string? TitleOfSelectedItem => SelectedItem?.Title;
    public void AddItem(string title) => menu.AddItem(new NSMenuItem(title));
    public void AddItems(string[] itemTitles) { foreach (var t in itemTitles) AddItem(t); }
    public void RemoveAllItems() { menu.RemoveAllItems(); selected = -1; }
    public void SelectItem(nint index) => selected = index;
    public void SelectItem(string title) => selected = menu.Items.ToList().FindIndex(i => i.Title == title);
    public void SelectItemWithTitle(string title) => SelectItem(title);
    public NSMenuItem? ItemAtIndex(nint index) => menu.ItemAt(index);
    public override NSObject? ObjectValue { get => new NSNumber(selected); set => selected = value is NSNumber n ? n.NIntValue : -1; }

    /// <summary>The "content" binding: an item for each object, titled by it.</summary>
    [Export("content")]
    NSObject? Content
    {
        get => NSArray.FromObjects(menu.Items.Select(i => i.RepresentedObject).ToArray());
        set
        {
            var title = TitleOfSelectedItem;
            menu.RemoveAllItems();
            if (value is NSArray objects)
                for (nuint i = 0; i < objects.Count; i++)
                    menu.AddItem(new NSMenuItem(objects.GetItem<NSObject>(i)?.ToString() ?? string.Empty) { RepresentedObject = objects.GetItem<NSObject>(i) });
            SelectItem(title ?? string.Empty);
        }
    }

    /// <summary>The "selectedValue" binding: the title of the selected item.</summary>
    [Export("selectedValue")]
    NSObject? SelectedValue { get => TitleOfSelectedItem is { } title ? new NSString(title) : null; set => SelectItem(value?.ToString() ?? string.Empty); }

    /// <summary>The "selectedObject" binding: the object of the selected item.</summary>
    [Export("selectedObject")]
    NSObject? SelectedObject { get => SelectedItem?.RepresentedObject; set => selected = menu.Items.ToList().FindIndex(i => Equals(i.RepresentedObject, value)); }

    /// <summary>A mouse down opens the menu, in which an item is then chosen (see NSApplication's `type`).</summary>
    public override void MouseDown(NSEvent theEvent) => NSApplication.SharedApplication.OpenPopUp = this;

    /// <summary>An item chosen in the open menu: it is selected, the bindings are told and the action is sent.</summary>
    internal void Choose(nint index)
    {
        SelectItem(index);
        Binding.PushBack(this, "selectedValue", SelectedValue);
        Binding.PushBack(this, "selectedObject", SelectedObject);
        Binding.PushBack(this, "selectedIndex", new NSNumber(index));
        SendAction(Action, Target);
    }
}
