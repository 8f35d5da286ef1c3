// Stand-in for Xamarin.Mac's AppKit.NSApplication: the application object, its delegate, the main-thread
// run loop with nested modal sessions, and the window server, which is standard input and output here:
// each input line is an event (a selector sent as a menu item sends it, or `set <key path> <value>`),
// and windows, alerts and panels print themselves when they appear.
using System.Collections.Concurrent;
using System.Reflection;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public enum NSApplicationTerminateReply : ulong { Cancel, Now, Later }

/// <summary>Answers of modal sessions.</summary>
public static class NSModalResponse
{
    public const nint OK = 1;
    public const nint Cancel = 0;
    public const nint Stop = -1000;
    public const nint Abort = -1001;
    public const nint Continue = -1002;
}

public interface INSApplicationDelegate : INativeObject, IDisposable
{
}

public class NSApplicationDelegate : NSObject, INSApplicationDelegate
{
    public NSApplicationDelegate() { }
    protected NSApplicationDelegate(NSObjectFlag t) : base(t) { }
    protected internal NSApplicationDelegate(NativeHandle handle) : base(handle) { }

    [Export("applicationWillFinishLaunching:")]
    public virtual void WillFinishLaunching(NSNotification notification) { }
    [Export("applicationDidFinishLaunching:")]
    public virtual void DidFinishLaunching(NSNotification notification) { }
    [Export("applicationShouldTerminate:")]
    public virtual NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender) => NSApplicationTerminateReply.Now;
    [Export("applicationWillTerminate:")]
    public virtual void WillTerminate(NSNotification notification) { }
    [Export("applicationShouldTerminateAfterLastWindowClosed:")]
    public virtual bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender) => false;
    [Export("application:openFile:")]
    public virtual bool OpenFile(NSApplication sender, string filename) => false;
    [Export("applicationDockMenu:")]
    public virtual NSMenu? ApplicationDockMenu(NSApplication sender) => null;
}

public class NSException : NSObject
{
    public NSException(string name, string reason, NSDictionary? userInfo)
    {
        Name = name;
        Reason = reason;
        UserInfo = userInfo;
    }

    public string Name { get; }
    public string Reason { get; }
    public NSDictionary? UserInfo { get; }
    public string[] CallStackSymbols { get; init; } = [];
}

public class NSApplication : NSResponder
{
    static NSApplication? shared;
    static string[] launchFiles = [];
    /// <summary>The pop-up button whose menu a mouse down opened, until an item is chosen.</summary>
    internal NSPopUpButton? OpenPopUp { get; set; }
    readonly List<NSWindow> windows = [];
    readonly Stack<ModalSession> modalSessions = new();
    bool running;

    public NSApplication() { }
    public NSApplication(NSCoder coder) : base(coder) { }
    protected NSApplication(NSObjectFlag t) : base(t) { }
    protected internal NSApplication(NativeHandle handle) : base(handle) { }

    public static NSApplication SharedApplication
    {
        get => shared ??= new NSApplication();
        private set => shared = value;
    }

    public static bool CheckForIllegalCrossThreadCalls { get; set; }
    public static bool CheckForEventAndDelegateMismatches { get; set; }

    public INSApplicationDelegate? Delegate { get; set; }
    public NSObject? WeakDelegate { get => Delegate as NSObject; set => Delegate = value as INSApplicationDelegate; }
    public NSMenu? MainMenu { get; set; }
    public NSMenu? WindowsMenu { get; set; }
    public NSEvent? CurrentEvent { get; internal set; }
    public bool Active => running;
    public bool Running => running;
    public NSWindow[] Windows { get { lock (windows) return windows.ToArray(); } }
    public NSWindow? KeyWindow { get { lock (windows) return windows.LastOrDefault(w => w.IsVisible); } }
    public NSWindow? MainWindow => KeyWindow is { } k && k.WindowController is not null ? k : Windows.LastOrDefault(w => w.IsVisible && w is not NSPanel) ?? KeyWindow;
    public NSWindow? ModalWindow => modalSessions.Count > 0 ? modalSessions.Peek().Window : null;

    /// <summary>Makes the calling thread the main thread; once the application runs, it has one already.</summary>
    public static void Init()
    {
        if (shared?.running == true)
            throw new InvalidOperationException("NSApplication.Init has already been called.");
        MainQueue.MakeCurrentThreadMain();
    }

    public static void EnsureUIThread()
    {
        if (!NSThread.IsMain)
            throw new AppKitThreadAccessException();
    }

    /// <summary>Creates the application (the one NSApplication subclass, or NSApplication) and its delegate
    /// (the class registered as "AppDelegate", or the one NSApplicationDelegate subclass), then runs it.</summary>
    public static void Main(string[] args)
    {
        Init();
        launchFiles = args;
        var types = Registrar.AllTypes().ToArray();
        var appType = types.Where(t => t.IsSubclassOf(typeof(NSApplication)) && !t.IsAbstract).ToArray() is [var single] ? single : typeof(NSApplication);
        SharedApplication = appType == typeof(NSApplication) ? new NSApplication() : (NSApplication)NibLoader.Instantiate(appType);
        var delegateType = Registrar.FindType("AppDelegate") is { } d && typeof(INSApplicationDelegate).IsAssignableFrom(d) ? d
            : types.SingleOrDefault(t => typeof(NSApplicationDelegate).IsAssignableFrom(t) && t != typeof(NSApplicationDelegate) && !t.IsAbstract);
        if (delegateType is not null)
            SharedApplication.Delegate = (INSApplicationDelegate)NibLoader.Instantiate(delegateType);
        NibLoader.LoadMainNib(SharedApplication, SharedApplication.Delegate as NSObject);
        SharedApplication.Run();
    }

    /// <summary>Finishes launching, then serves the main-thread queue and the input events until Terminate.</summary>
    public virtual void Run()
    {
        Headless.StartReader();
        MainQueue.InstallContext();
        running = true;
        var launch = new NSNotification("NSApplicationWillFinishLaunchingNotification", this, null);
        Send("applicationWillFinishLaunching:", launch);
        NSNotificationCenter.DefaultCenter.PostNotification(launch);
        // The files the program was launched with, as macOS hands them to it: between will and did finish launching
        foreach (var file in launchFiles)
            Send("application:openFile:", this, Path.GetFullPath(file));
        var launched = new NSNotification("NSApplicationDidFinishLaunchingNotification", this, null);
        Send("applicationDidFinishLaunching:", launched);
        NSNotificationCenter.DefaultCenter.PostNotification(launched);
        RunLoop(() => !running);
    }

    public void Stop(NSObject? sender) => running = false;

    [Export("terminate:")]
    public void Terminate(NSObject? sender)
    {
        if (Delegate is NSObject d && Dispatch.TrySend(d, "applicationShouldTerminate:", out var reply, this)
            && reply is NSApplicationTerminateReply.Cancel)
            return;
        var note = new NSNotification("NSApplicationWillTerminateNotification", this, null);
        Send("applicationWillTerminate:", note);
        NSNotificationCenter.DefaultCenter.PostNotification(note);
        running = false;
        Console.Out.Flush();
        Environment.Exit(0);
    }

    public void ActivateIgnoringOtherApps(bool flag) { }

    public virtual void ReportException(NSException exception) =>
        Console.Error.WriteLine($"{exception.Name}: {exception.Reason}");

    void Send(string selector, params object?[] arguments)
    {
        if (Delegate is NSObject d)
            Dispatch.Send(d, selector, arguments);
    }

    // Modal sessions

    sealed class ModalSession(NSWindow window)
    {
        public readonly NSWindow Window = window;
        public nint? Response;
    }

    public nint RunModalForWindow(NSWindow theWindow)
    {
        var session = new ModalSession(theWindow);
        modalSessions.Push(session);
        try
        {
            theWindow.MakeKeyAndOrderFront(this);
            RunLoop(() => session.Response is not null);
            return session.Response!.Value;
        }
        finally
        {
            modalSessions.Pop();
        }
    }

    public void StopModal() => StopModalWithCode(NSModalResponse.Stop);
    public void AbortModal() => StopModalWithCode(NSModalResponse.Abort);

    public void StopModalWithCode(nint returnCode)
    {
        if (modalSessions.Count > 0)
            modalSessions.Peek().Response ??= returnCode;
    }

    // Windows

    internal void WindowOrderedIn(NSWindow window)
    {
        lock (windows)
        {
            windows.Remove(window);
            windows.Add(window);
        }
    }

    internal void WindowOrderedOut(NSWindow window)
    {
        lock (windows) windows.Remove(window);
        if (Delegate is NSObject d && running && KeyWindow is null
            && Dispatch.TrySend(d, "applicationShouldTerminateAfterLastWindowClosed:", out var quit, this) && quit is true)
            MainQueue.BeginInvoke(() => Terminate(this));
    }

    // Target/action

    /// <summary>Sends an action: to the target, or along the responder chain (the key window's controller,
    /// the key window, its delegate, the application, the application's delegate). A menu item the
    /// receiver's ValidateMenuItem refuses is not sent.</summary>
    public bool SendAction(Selector theAction, NSObject? theTarget, NSObject? sender)
    {
        foreach (var receiver in theTarget is not null ? [theTarget] : ResponderChain())
        {
            if (Dispatch.Find(receiver, theAction.Name) is null) continue;
            var validation = sender is NSMenuItem && Dispatch.Find(receiver, "validateMenuItem:") is not null ? "validateMenuItem:"
                : sender is INSValidatedUserInterfaceItem && Dispatch.Find(receiver, "validateUserInterfaceItem:") is not null ? "validateUserInterfaceItem:" : null;
            if (validation is not null && Dispatch.TrySend(receiver, validation, out var valid, sender) && valid is false)
            {
                Headless.Print($"[disabled] {theAction.Name}");
                return false;
            }
            Dispatch.Send(receiver, theAction.Name, sender);
            return true;
        }
        return false;
    }

    public NSObject? TargetForAction(Selector theAction) => ResponderChain().FirstOrDefault(r => Dispatch.Find(r, theAction.Name) is not null);

    IEnumerable<NSObject> ResponderChain()
    {
        var key = KeyWindow;
        var chain = new List<NSObject?>();
        for (NSResponder? r = key?.FirstResponder; r is not null && r != key; r = r.NextResponder)
            chain.Add(r);
        chain.AddRange([key?.WindowController, key, key?.Delegate as NSObject, this, Delegate as NSObject]);
        return chain.Where(o => o is not null).Distinct().Cast<NSObject>();
    }

    // The run loop

    internal static void RunLoop(Func<bool> done)
    {
        Interlocked.Increment(ref MainQueue.LoopDepth);
        try
        {
            while (!done())
                Handle(MainQueue.Next());
        }
        finally
        {
            Interlocked.Decrement(ref MainQueue.LoopDepth);
        }
    }

    static void Handle(object item)
    {
        switch (item)
        {
            case Action action:
                action();
                break;
            case string line:
                SharedApplication.DispatchLine(line);
                break;
            case Headless.EndOfInput:
                // the alerts that quitting asks get no more answers
                Headless.InputEnded = true;
                SharedApplication.Terminate(SharedApplication);
                break;
        }
    }

    /// <summary>An input line as an event: `set &lt;key path&gt; &lt;value&gt;` sets a value on the key window's
    /// controller as typing into a bound field does; `click …` is a click in the key window (see Click); any
    /// other line is a selector (with an optional argument, the sending menu item's title) sent along the
    /// responder chain.</summary>
    void DispatchLine(string line)
    {
        line = line.Trim();
        if (line.Length == 0) return;
        var space = line.IndexOf(' ');
        var word = space < 0 ? line : line[..space];
        var rest = space < 0 ? null : line[(space + 1)..].Trim();
        try
        {
            switch (word)
            {
                case "set" when rest is not null:
                    var target = KeyController();
                    var sp = rest.IndexOf(' ');
                    var path = sp < 0 ? rest : rest[..sp];
                    var value = sp < 0 ? null : new NSString(rest[(sp + 1)..]);
                    if (target is null) Headless.Print("[no window]");
                    else target.SetValueForKeyPath(value, (NSString)path);
                    return;
                case "click" when rest is not null:
                    Click(rest);
                    return;
                case "mouse" when rest is not null:
                    Mouse(rest);
                    return;
                case "type" when rest is not null:
                    Type(rest);
                    return;
                case "select" when rest is not null:
                    Select(rest);
                    return;
                case "drop" when rest is not null:
                    Drop(rest);
                    return;
            }
            if (rest is not null)
            {
                // The item the program put in its menus with that action and title, chosen
                if (!ChooseMenuItem(word, rest))
                    Headless.Print($"[no menu item] {line}");
                return;
            }
            var sender = new NSMenuItem(word) { Action = new Selector(word) };
            // A main-menu item with a target sends its action there, as choosing it does; others go along the responder chain
            if (!SendAction(sender.Action, MenuTarget(MainMenu, sender.Action), sender))
                Headless.Print($"[no responder] {word}");
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            ReportException(new NSException(e.GetType().Name, e.Message, null));
        }
    }

    /// <summary>`click &lt;selector&gt; [&lt;row&gt;]`: a click on the key window's control that sends the selector (in
    /// that row of one of its tables), else on a button that sends it along the responder chain. Unlike a
    /// menu item, a button is not validated. `click &lt;index&gt;`: a click on that item of the key window's
    /// collection view.</summary>
    void Click(string args)
    {
        var parts = args.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var action = parts[0];
        var views = Views(KeyWindow?.ContentView);
        if (nint.TryParse(action, out var index))
        {
            // An item of a collection view: the click makes the collection view first responder and selects
            // the item, whose view gets the mouse down
            if (views.OfType<NSCollectionView>().Select(c => c.GetItem(index)).FirstOrDefault(i => i is not null) is not { } item)
            {
                Headless.Print($"[no item] {index}");
                return;
            }
            KeyWindow?.MakeFirstResponder(item.CollectionView);
            item.CollectionView?.Select(new NSIndexSet(index));
            item.View.MouseDown(new NSEvent(NSEventType.LeftMouseDown));
            return;
        }
        NSControl? control;
        if (parts.Length > 1)
        {
            var row = nint.Parse(parts[1]);
            control = views.OfType<NSTableView>().Where(t => row < t.RowCount)
                .SelectMany(t => Enumerable.Range(0, t.TableColumns().Length).SelectMany(c => Views(t.GetView(c, row, true))))
                .OfType<NSControl>().FirstOrDefault(c => c.Action?.Name == action);
            if (control is null)
            {
                Headless.Print($"[no control] {args}");
                return;
            }
        }
        else
            control = views.OfType<NSControl>().FirstOrDefault(c => c.Action?.Name == action) ?? new NSButton { Action = new Selector(action) };
        if (!control.Enabled) Headless.Print($"[disabled] {action}");
        else if (!control.SendAction(control.Action, control.Target)) Headless.Print($"[no responder] {action}");
    }

    /// <summary>What a key path of an input line starts from: the key window's controller (a popover's, its content
    /// view's controller), else the key window, else the application's delegate.</summary>
    NSObject? KeyController() => (NSObject?)KeyWindow?.WindowController ?? KeyWindow?.ContentView?.NextResponder as NSViewController
        ?? (NSObject?)KeyWindow ?? Delegate as NSObject;

    NSView? ViewAt(string keyPath)
    {
        if (KeyController()?.ValueForKeyPath((NSString)keyPath) is NSView view) return view;
        Headless.Print($"[no view] {keyPath}");
        return null;
    }

    /// <summary>Chooses a menu item with the action and title: in the main menu, each menu opened (its delegate told)
    /// before its items are looked at; else in the context menu of a view of the key window, opened on its
    /// table's selected row. The item is chosen as a click chooses it.</summary>
    bool ChooseMenuItem(string action, string title)
    {
        var item = Find(MainMenu);
        foreach (var view in item is null ? Views(KeyWindow?.ContentView).Where(v => v.Menu is not null) : [])
        {
            if (view is NSTableView table) table.ClickedRow = table.SelectedRow;
            if ((item = Find(view.Menu)) is not null) break;
        }
        if (item is null) return false;
        CurrentEvent = new NSEvent(NSEventType.LeftMouseUp);
        if (!item.Enabled) Headless.Print($"[disabled] {action} {title}");
        else item.PerformClick();
        return true;

        NSMenuItem? Find(NSMenu? menu)
        {
            if (menu is null) return null;
            if (menu.WeakDelegate is { } d) Dispatch.Send(d, "menuWillOpen:", menu);
            menu.Update();
            foreach (var i in menu.Items)
            {
                if (i.Action?.Name == action && i.Title == title) return i;
                if (i.Submenu is not null && Find(i.Submenu) is { } found) return found;
            }
            return null;
        }
    }

    /// <summary>`mouse &lt;key path of a view&gt; &lt;x&gt; &lt;y&gt; [cmd] [shift] [alt] [ctrl]`: a click at a point of the view (its
    /// own coordinates) with those keys held. The deepest view there (a table's cell: rows are their heights apart
    /// from the top, columns their widths) gets the mouse down, and the mouse up unless it is a control, which
    /// tracks the click itself; an editable text field clicked becomes first responder.</summary>
    void Mouse(string args)
    {
        var parts = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 3 || ViewAt(parts[0]) is not { } view) return;
        var point = new CoreGraphics.CGPoint(double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture),
            double.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
        var keys = parts.Skip(3).Aggregate((NSEventModifierMask)0, (mask, key) => mask | key switch
        {
            "cmd" => NSEventModifierMask.CommandKeyMask,
            "shift" => NSEventModifierMask.ShiftKeyMask,
            "alt" => NSEventModifierMask.AlternateKeyMask,
            "ctrl" => NSEventModifierMask.ControlKeyMask,
            _ => throw new FormatException($"unknown key {key}"),
        });
        var hit = view.HitTestInside(point);
        var location = view.ConvertPointToView(point, null);
        var down = NSEvent.MouseEvent(NSEventType.LeftMouseDown, location, keys, 0, 0, null, 0, 1, 1);
        CurrentEvent = down;
        if (hit is NSTextField { Editable: true }) KeyWindow?.MakeFirstResponder(hit);
        hit.MouseDown(down);
        if (hit is NSControl) return;
        CurrentEvent = NSEvent.MouseEvent(NSEventType.LeftMouseUp, location, keys, 0, 0, null, 0, 1, 0);
        hit.MouseUp(CurrentEvent);
    }

    /// <summary>`type &lt;text&gt;`: in a pop-up button's open menu, the item of that title chosen; else the text typed
    /// into the key window's first responder, a text field, and Return pressed: its value (and what its value binding holds) becomes the text, its delegate is told editing ended
    /// and its action is sent.</summary>
    void Type(string text)
    {
        // A pop-up button's open menu: typing an item's title selects it, Return chooses it
        if (OpenPopUp is { } popUp)
        {
            OpenPopUp = null;
            var index = popUp.ItemTitles.ToList().IndexOf(text);
            if (index < 0) Headless.Print($"[no item] {text}");
            else popUp.Choose(index);
            return;
        }
        if (KeyWindow?.FirstResponder is not NSTextField field)
        {
            Headless.Print("[no text field]");
            return;
        }
        field.StringValue = text;
        Binding.PushBack(field, "value", field.ObjectValue);
        if (field.WeakDelegate is NSObject d)
            Dispatch.Send(d, "controlTextDidEndEditing:", new NSNotification("NSControlTextDidEndEditingNotification", field, null));
        field.EndEditing();
        CurrentEvent = NSEvent.KeyEvent(NSEventType.KeyDown, default, 0, 0, 0, null, "\r", "\r", false, 36);
        if (field.Action is not null) field.SendAction(field.Action, field.Target);
    }

    /// <summary>`select &lt;key path of a table&gt; &lt;row&gt;`: a click on the table's row: the row is the clicked one, is
    /// selected unless the delegate refuses it (the delegate told the selection changed), and the table's action
    /// is sent.</summary>
    void Select(string args)
    {
        var parts = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2 || ViewAt(parts[0]) is not { } view) return;
        if (view is not NSTableView table)
        {
            Headless.Print($"[no table] {parts[0]}");
            return;
        }
        var row = nint.Parse(parts[1]);
        CurrentEvent = new NSEvent(NSEventType.LeftMouseDown);
        KeyWindow?.MakeFirstResponder(table);
        table.ClickedRow = row;
        if (table.Delegate is not NSObject d || !Dispatch.TrySend(d, "tableView:shouldSelectRow:", out var may, table, row) || may is not false)
            table.SelectRow(row, false);
        CurrentEvent = new NSEvent(NSEventType.LeftMouseUp);
        if (table.Action is not null) table.SendAction(table.Action, table.Target);
    }

    sealed class DraggingInfo(NSPasteboard pasteboard) : NSObject, INSDraggingInfo
    {
        public NSPasteboard DraggingPasteboard => pasteboard;
    }

    /// <summary>`drop &lt;key path of a view&gt; &lt;path&gt;`: the file dragged onto the view and dropped, the dragging pasteboard
    /// holding its URL: a view registered for file URLs is asked with draggingEntered:, and when it accepts the drop
    /// (an operation other than None) with prepareForDragOperation: and performDragOperation:; else it is refused.</summary>
    void Drop(string args)
    {
        var parts = args.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (parts.Length < 2 || ViewAt(parts[0]) is not { } view) return;
        var pasteboard = new NSPasteboard();
        pasteboard.WriteObjects([NSUrl.FromFilename(parts[1])]);
        var info = new DraggingInfo(pasteboard);
        if (!view.RegisteredDraggedTypes.Contains((string?)NSPasteboardType.FileUrl.GetConstant()) || view.DraggingEntered(info) == NSDragOperation.None)
            Headless.Print($"[refused] {parts[1]}");
        else if (view.PrepareForDragOperation(info))
            view.PerformDragOperation(info);
    }

    internal static IEnumerable<NSView> Views(NSView? view) => view is null ? [] : view.Subviews.SelectMany(Views).Prepend(view);

    static NSObject? MenuTarget(NSMenu? menu, Selector action) =>
        menu?.Items.Select(i => i.Action?.Name == action.Name && i.Target is not null ? i.Target : MenuTarget(i.Submenu, action)).FirstOrDefault(t => t is not null);
}

public class AppKitThreadAccessException : Exception
{
    public AppKitThreadAccessException() : base("AppKit Consistency error: you are calling a method that can only be invoked from the UI thread.") { }
}

/// <summary>The window server's place: standard input gives the events and the answers of alerts and panels,
/// one line each; standard output shows what appears.</summary>
internal static class Headless
{
    internal sealed class EndOfInput;
    static bool started;
    internal static bool InputEnded;

    /// <summary>Once the application runs, a reader thread puts each input line on the main thread's input queue.</summary>
    internal static void StartReader()
    {
        if (started) return;
        started = true;
        var input = Console.In;
        new Thread(() =>
        {
            while (input.ReadLine() is { } line)
                MainQueue.Input.Add(line);
            MainQueue.Input.Add(new EndOfInput());
        }) { IsBackground = true, Name = "Standard input" }.Start();
    }

    /// <summary>The next input line for an alert or a panel (null at the end of input); what is queued for
    /// the main thread before it runs meanwhile.</summary>
    internal static string? ReadAnswer()
    {
        if (!started) return Console.In.ReadLine();
        while (!InputEnded)
        {
            switch (MainQueue.Next())
            {
                case string line: return line;
                case Action action: action(); break;
                case EndOfInput eof:
                    MainQueue.Input.Add(eof);
                    return null;
            }
        }
        return null;
    }

    internal static void SendDelegate(NSWindow window, string selector, NSObject argument)
    {
        if (window.Delegate is NSObject d)
            Dispatch.Send(d, selector, argument);
    }

    internal static void Print(string text)
    {
        Console.Out.WriteLine(text);
        Console.Out.Flush();
    }
}
