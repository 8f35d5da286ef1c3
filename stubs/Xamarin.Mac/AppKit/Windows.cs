// Stand-in for Xamarin.Mac's AppKit windows and their controllers, and the nib loader that takes the
// missing nibs' place: a nib's registered window or view class is made, null [Outlet]s get new instances
// of their declared types, then AwakeFromNib, WindowDidLoad and ViewDidLoad run as AppKit runs them.
// A window that appears prints its title on standard output, and the text its text views hold.
using System.Reflection;
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

[Flags]
public enum NSWindowCollectionBehavior : ulong { Default = 0, CanJoinAllSpaces = 1, MoveToActiveSpace = 2, Managed = 4, Transient = 8, Stationary = 16, FullScreenPrimary = 128, FullScreenAuxiliary = 256 }

public enum NSWindowLevel : long { Normal = 0, Floating = 3, Submenu = 3, TornOffMenu = 3, ModalPanel = 8, MainMenu = 24, Status = 25, PopUpMenu = 101, ScreenSaver = 1000 }

public interface INSWindowDelegate : INativeObject, IDisposable
{
}

public class NSWindowDelegate : NSObject, INSWindowDelegate
{
    public NSWindowDelegate() { }
    protected NSWindowDelegate(NSObjectFlag t) : base(t) { }
    protected internal NSWindowDelegate(NativeHandle handle) : base(handle) { }

    [Export("windowShouldClose:")]
    public virtual bool WindowShouldClose(NSObject sender) => true;
    [Export("windowWillClose:")]
    public virtual void WillClose(NSNotification notification) { }
    [Export("windowDidBecomeKey:")]
    public virtual void DidBecomeKey(NSNotification notification) { }
    [Export("windowDidResignKey:")]
    public virtual void DidResignKey(NSNotification notification) { }
    [Export("windowDidResize:")]
    public virtual void DidResize(NSNotification notification) { }
    [Export("windowDidMove:")]
    public virtual void DidMove(NSNotification notification) { }
}

public enum NSWindowDepth : long { TwentyfourBitRgb = 0x208, SixtyfourBitRgb = 0x210, OneHundredTwentyEightBitRgb = 0x220 }

public class NSScreen : NSObject
{
    NSScreen() { }
    public static NSScreen MainScreen { get; } = new();
    public static NSScreen[] Screens => [MainScreen];
    public CGRect Frame => new(0, 0, 1920, 1080);
    public CGRect VisibleFrame => new(0, 0, 1920, 1055);
    public NFloat BackingScaleFactor => 1;
    public NSWindowDepth Depth => NSWindowDepth.TwentyfourBitRgb;
    public NSDictionary DeviceDescription => new(
        (NSString)"NSScreenNumber", new NSNumber(1),
        (NSString)"NSDeviceSize", NSValue.FromCGSize(Frame.Size),
        (NSString)"NSDeviceResolution", NSValue.FromCGSize(new CGSize(72, 72)));
}

public class NSWindow : NSResponder
{
    public static readonly NSString WillCloseNotification = new("NSWindowWillCloseNotification");
    public static readonly NSString DidBecomeKeyNotification = new("NSWindowDidBecomeKeyNotification");

    NSView? contentView;
    string title = string.Empty;

    public NSWindow() { }
    public NSWindow(NSCoder coder) : base(coder) { }
    protected NSWindow(NSObjectFlag t) : base(t) { }
    protected internal NSWindow(NativeHandle handle) : base(handle) { }

    public virtual string Title { get => title; set => title = value ?? string.Empty; }
    public INSWindowDelegate? Delegate { get; set; }
    public NSObject? WeakDelegate { get => Delegate as NSObject; set => Delegate = value as INSWindowDelegate; }
    public NSWindowController? WindowController { get; set; }
    public CGRect Frame { get; private set; }
    /// <summary>The screen the window is on: the one screen, unless the window's frame lies off it.</summary>
    public NSScreen? Screen => Frame.IsEmpty || Frame.IntersectsWith(NSScreen.MainScreen.Frame) ? NSScreen.MainScreen : null;
    public NSWindowLevel Level { get; set; }
    public NSWindowCollectionBehavior CollectionBehavior { get; set; }
    public bool ReleasedWhenClosed { get; set; } = true;
    public void ReleaseWhenClosed(bool flag) => ReleasedWhenClosed = flag;
    public NSWindow? ParentWindow { get; set; }
    public bool IsVisible { get; private set; }
    public bool IsKeyWindow => NSApplication.SharedApplication.KeyWindow == this;
    public bool IsMainWindow => NSApplication.SharedApplication.MainWindow == this;
    public bool IsSheet { get; internal set; }
    public NSResponder? FirstResponder { get; private set; }
    public NSColor? BackgroundColor { get; set; }
    public CGSize MinSize { get; set; }
    public CGSize MaxSize { get; set; }
    public bool HasShadow { get; set; } = true;
    public bool IsOpaque { get; set; } = true;
    public NSWindow[] ChildWindows => [];

    public NSView? ContentView
    {
        get
        {
            if (contentView is null)
            {
                contentView = new NSView(new CGRect(CGPoint.Empty, Frame.Size));
                contentView.SetWindow(this);
            }
            return contentView;
        }
        set
        {
            contentView?.SetWindow(null);
            contentView = value;
            contentView?.SetWindow(this);
        }
    }

    public void SetFrame(CGRect frameRect, bool display) => Frame = frameRect;
    public void SetFrame(CGRect frameRect, bool display, bool animate) => Frame = frameRect;
    public void SetContentSize(CGSize size) => Frame = new CGRect(Frame.Location, size);
    public void Center() => Frame = new CGRect((NSScreen.MainScreen.Frame.Width - Frame.Width) / 2, (NSScreen.MainScreen.Frame.Height - Frame.Height) / 2, Frame.Width, Frame.Height);
    public void RecalculateKeyViewLoop() { }
    public NSText? FieldEditor(bool createFlag, NSObject? forObject) => createFlag ? new NSTextView() : null;
    public void AddChildWindow(NSWindow childWin, NSWindowOrderingMode place) => childWin.ParentWindow = this;

    /// <summary>The first responder already is it, or the old one resigns; the new one is the first responder
    /// while it is asked to become it (none is, if it refuses).</summary>
    public bool MakeFirstResponder(NSResponder? aResponder)
    {
        if (FirstResponder == aResponder) return true;
        if (FirstResponder is { } old && !old.ResignFirstResponder()) return false;
        FirstResponder = aResponder;
        if (aResponder is null || aResponder.BecomeFirstResponder()) return true;
        FirstResponder = null;
        return false;
    }

    /// <summary>Shows the window (printing its title when it appears) and makes it key.</summary>
    public virtual void MakeKeyAndOrderFront(NSObject? sender)
    {
        OrderFront(sender);
        Headless.SendDelegate(this, "windowDidBecomeKey:", new NSNotification((string)DidBecomeKeyNotification!, this, null));
    }

    public virtual void OrderFront(NSObject? sender)
    {
        if (!IsVisible)
        {
            Headless.Print($"[window] {(Title.Length > 0 ? Title : GetType().Name)}");
            foreach (var text in NSApplication.Views(ContentView).OfType<NSTextView>().Where(t => t.Value.Length > 0))
                Headless.Print($"[text] {text.Value}");
        }
        IsVisible = true;
        NSApplication.SharedApplication.WindowOrderedIn(this);
    }

    public void OrderFrontRegardless() => OrderFront(null);
    public void MakeKeyWindow() => OrderFront(null);
    public void MakeMainWindow() => OrderFront(null);

    public virtual void OrderOut(NSObject? sender)
    {
        IsVisible = false;
        NSApplication.SharedApplication.WindowOrderedOut(this);
    }

    /// <summary>Closes the window: its delegate gets windowWillClose:, and it leaves the screen.</summary>
    [Export("close")]
    public virtual void Close()
    {
        if (closing) return;
        closing = true;
        try
        {
            var note = new NSNotification((string)WillCloseNotification!, this, null);
            Headless.SendDelegate(this, "windowWillClose:", note);
            NSNotificationCenter.DefaultCenter.PostNotification(note);
            if (IsVisible) Headless.Print($"[closed] {(Title.Length > 0 ? Title : GetType().Name)}");
            OrderOut(this);
        }
        finally
        {
            closing = false;
        }
    }

    bool closing;

    /// <summary>The close button: the delegate's windowShouldClose: may refuse, else the window closes.</summary>
    [Export("performClose:")]
    public virtual void PerformClose(NSObject? sender)
    {
        if (Delegate is NSObject d && Dispatch.TrySend(d, "windowShouldClose:", out var should, this) && should is false)
            return;
        Close();
    }

    public override NSResponder? NextResponder { get => base.NextResponder ?? WindowController; set => base.NextResponder = value; }

}

public class NSPanel : NSWindow
{
    public NSPanel() { }
    public NSPanel(NSCoder coder) : base(coder) { }
    protected NSPanel(NSObjectFlag t) : base(t) { }
    protected internal NSPanel(NativeHandle handle) : base(handle) { }

    public bool FloatingPanel { get; set; }
    public bool BecomesKeyOnlyIfNeeded { get; set; }
    public bool WorksWhenModal { get; set; }
}

public class NSWindowController : NSResponder
{
    NSWindow? window;
    bool loading;

    public NSWindowController() { }
    public NSWindowController(string windowNibName) => WindowNibName = windowNibName;
    public NSWindowController(string windowNibName, NSObject owner) : this(windowNibName) => Owner = owner;
    public NSWindowController(NSWindow? window) => Window = window;
    public NSWindowController(NSCoder coder) : base(coder) { }
    protected NSWindowController(NSObjectFlag t) : base(t) { }
    protected internal NSWindowController(NativeHandle handle) : base(handle) { }

    public string? WindowNibName { get; }
    public NSObject? Owner { get; }
    public bool IsWindowLoaded => window is not null;
    public bool ShouldCascadeWindows { get; set; }

    /// <summary>The window, loaded from the nib on first use.</summary>
    public virtual NSWindow? Window
    {
        get
        {
            if (window is null && !loading && WindowNibName is not null)
                LoadTheWindow();
            return window;
        }
        set
        {
            window = value;
            if (value is not null) value.WindowController = this;
        }
    }

    void LoadTheWindow()
    {
        loading = true;
        try
        {
            WindowWillLoad();
            LoadWindow();
        }
        finally
        {
            loading = false;
        }
        if (window is not null)
            WindowDidLoad();
    }

    public virtual void LoadWindow() => NibLoader.LoadWindow(WindowNibName!, Owner ?? this, this);
    public virtual void WindowWillLoad() { }
    public virtual void WindowDidLoad() { }

    [Export("showWindow:")]
    public virtual void ShowWindow(NSObject? sender) => Window?.MakeKeyAndOrderFront(sender);

    public virtual void Close() => window?.Close();
}

public class NSViewController : NSResponder
{
    NSView? view;
    bool loading;

    public NSViewController() { }
    public NSViewController(string? nibNameOrNull, NSBundle? nibBundleOrNull)
    {
        NibName = nibNameOrNull;
        NibBundle = nibBundleOrNull;
    }
    public NSViewController(NSCoder coder) : base(coder) { }
    protected NSViewController(NSObjectFlag t) : base(t) { }
    protected internal NSViewController(NativeHandle handle) : base(handle) { }

    public string? NibName { get; }
    public NSBundle? NibBundle { get; }
    public virtual string? Title { get; set; }
    public virtual NSObject? RepresentedObject { get; set; }
    public bool IsViewLoaded => view is not null;

    /// <summary>The view, loaded from the nib on first use; ViewDidLoad follows.</summary>
    public virtual NSView View
    {
        get
        {
            if (view is null && !loading)
            {
                loading = true;
                try { LoadView(); }
                finally { loading = false; }
                ViewDidLoad();
            }
            return view!;
        }
        // The controller follows its view in the responder chain, before the view's superview
        set { view = value; if (value is not null) value.NextResponder = this; }
    }

    public override NSResponder? NextResponder { get => base.NextResponder ?? view?.Superview; set => base.NextResponder = value; }

    public virtual void LoadView() => NibLoader.LoadView(NibName ?? GetType().Name.Replace("Controller", ""), this, DefaultViewType);

    /// <summary>The view class of a missing nib that names none: a plain view.</summary>
    private protected virtual Type DefaultViewType => typeof(NSView);
    public virtual void ViewDidLoad() { }
    public virtual void ViewWillAppear() { }
    public virtual void ViewDidAppear() { }
    public virtual void ViewWillDisappear() { }
    public virtual void ViewDidDisappear() { }
}

public class NSNib : NSObject
{
    public NSNib(string nibName, NSBundle? bundle) => Name = nibName;
    public string Name { get; }

    public bool InstantiateNibWithOwner(NSObject? owner, out NSArray topLevelObjects)
    {
        topLevelObjects = NibLoader.Load(Name, owner);
        return true;
    }
}

/// <summary>What a nib would give: made from the registered classes and the [Outlet]s of the owner.</summary>
public static class NibLoader
{
    [ThreadStatic] static int depth;
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Loads a view nib (or any nib whose File's Owner is given): its main object is the class
    /// registered under the nib's name, unless that is the owner's own class, else a plain view.</summary>
    internal static NSArray Load(string nibName, NSObject? owner) => Load(nibName, owner, typeof(NSView));

    /// <summary>Loads a window controller's nib: the window is the controller's before the nib's objects
    /// get AwakeFromNib, and File's Owner is the window's delegate when it can be one.</summary>
    internal static NSWindow LoadWindow(string nibName, NSObject owner, NSWindowController controller) =>
        (NSWindow)Load(nibName, owner, PropertyType(controller, "Window", typeof(NSWindow)), main =>
        {
            var window = (NSWindow)main;
            controller.Window = window;
            if (window.Delegate is null && owner is INSWindowDelegate d) window.Delegate = d;
        }).Items[0];

    /// <summary>Loads the application's main nib ("MainMenu"): the delegate's outlets are filled, the nib's
    /// connections applied, then AwakeFromNib runs. The application's main menu is the delegate's mainMenu
    /// outlet, else a new menu.</summary>
    internal static void LoadMainNib(NSApplication app, NSObject? appDelegate)
    {
        depth++;
        try
        {
            var created = new List<NSObject>();
            if (appDelegate is not null) FillOutlets(appDelegate, null, created);
            app.MainMenu ??= appDelegate?.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(p => p.IsDefined(typeof(OutletAttribute)) && p.Name.Equals("mainMenu", StringComparison.OrdinalIgnoreCase))
                ?.GetValue(appDelegate) as NSMenu ?? new NSMenu();
            created.AddRange(NibConnections.Apply("MainMenu", appDelegate, app));
            foreach (var o in created) o.AwakeFromNib();
            appDelegate?.AwakeFromNib();
        }
        finally
        {
            depth--;
        }
    }

    /// <summary>Loads a view controller's nib: the view is the controller's before the nib's objects get
    /// AwakeFromNib.</summary>
    internal static NSView LoadView(string nibName, NSViewController owner, Type defaultType) =>
        (NSView)Load(nibName, owner, PropertyType(owner, "View", defaultType), main => owner.View = (NSView)main).Items[0];

    /// <summary>The class of a nib's main object when no class is registered under the nib's name: the type
    /// the owner's property declares (overridden or hidden with a stronger type), unless the default is a
    /// kind of it.</summary>
    static Type PropertyType(NSObject owner, string name, Type defaultType)
    {
        var declared = owner.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(p => p.Name == name && (typeof(NSWindow).IsAssignableFrom(defaultType) ? typeof(NSWindow) : typeof(NSView)).IsAssignableFrom(p.PropertyType))
            .Select(p => p.PropertyType)
            .OrderByDescending(Depth).FirstOrDefault();
        return declared is null || defaultType.IsSubclassOf(declared) ? defaultType : declared;
    }

    /// <summary>A table cell view made from a nib registered with a table.</summary>
    internal static NSView LoadCell(string nibName, NSObject? owner) => (NSView)Load(nibName, owner, typeof(NSTableCellView)).Items[0];

    static int Depth(Type t)
    {
        var d = 0;
        for (; t.BaseType is not null; t = t.BaseType) d++;
        return d;
    }

    static NSArray Load(string nibName, NSObject? owner, Type fallback, Action<NSObject>? attach = null)
    {
        var type = Registrar.FindType(nibName);
        if (type is null || type.IsAbstract || !fallback.IsAssignableFrom(type) || (owner is not null && type.IsInstanceOfType(owner)))
            type = fallback;
        depth++;
        try
        {
            var created = new List<NSObject>();
            var main = Instantiate(type);
            attach?.Invoke(main);
            var container = main is NSWindow w ? w.ContentView : main as NSView;
            if (owner is not null) FillOutlets(owner, container, created);
            FillOutlets(main, container, created);
            created.AddRange(NibConnections.Apply(nibName, owner, main));
            foreach (var o in created) o.AwakeFromNib();
            main.AwakeFromNib();
            if (owner is not null && owner != main) owner.AwakeFromNib();
            return NSArray.FromNSObjects(main);
        }
        finally
        {
            depth--;
        }
    }

    /// <summary>Makes an object as a nib does: windows through their handle constructor, views and other
    /// objects through initWithCoder:, else the handle, plain or frame constructor.</summary>
    public static NSObject Instantiate(Type type)
    {
        var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        ConstructorInfo? Find(Type arg) => ctors.FirstOrDefault(c => c.GetParameters() is [var p] && p.ParameterType == arg);
        var order = typeof(NSWindow).IsAssignableFrom(type) || typeof(NSApplication).IsAssignableFrom(type)
            ? new[] { typeof(NativeHandle), typeof(NSCoder) } : [typeof(NSCoder), typeof(NativeHandle)];
        foreach (var arg in order)
            if (Find(arg) is { } c)
                return Invoke(c, arg == typeof(NSCoder) ? new NSCoder() : NSObject.NewHandle());
        if (ctors.FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue)) is { } plain)
            return Invoke(plain, plain.GetParameters().Select(p => p.DefaultValue).ToArray());
        if (Find(typeof(CGRect)) is { } framed)
            return Invoke(framed, CGRect.Empty);
        throw new InvalidOperationException($"{type} has no constructor a nib can use.");
    }

    static NSObject Invoke(ConstructorInfo c, params object?[] args)
    {
        try { return (NSObject)c.Invoke(args); }
        catch (TargetInvocationException e) when (e.InnerException is not null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    /// <summary>Gives each null [Outlet] property or field a new instance of its declared type; views go
    /// under the nib's main view.</summary>
    static void FillOutlets(NSObject obj, NSView? container, List<NSObject> created)
    {
        if (depth > 16) return;
        for (var t = obj.GetType(); t is not null && t != typeof(NSObject); t = t.BaseType)
        {
            foreach (var p in t.GetProperties(All))
                if (p.IsDefined(typeof(OutletAttribute), false) && p.GetIndexParameters().Length == 0 && p.CanRead && p.CanWrite && p.GetValue(obj) is null
                    && Make(p.PropertyType, container, created) is { } value)
                    p.SetValue(obj, value);
            foreach (var f in t.GetFields(All))
                if (f.IsDefined(typeof(OutletAttribute), false) && f.GetValue(obj) is null && Make(f.FieldType, container, created) is { } value)
                    f.SetValue(obj, value);
        }
    }

    static NSObject? Make(Type type, NSView? container, List<NSObject> created)
    {
        if (type.IsAbstract || type.IsInterface || !typeof(NSObject).IsAssignableFrom(type)) return null;
        var o = Instantiate(type);
        created.Add(o);
        if (o is NSView v && v.Superview is null && container is not null && v != container)
            container.AddSubview(v);
        return o;
    }
}
