// Stand-in for Xamarin.Mac's Foundation.NSObject: the root class. It carries what the Objective-C runtime
// gives every object, done here by reflection within the process: key-value coding by [Export] name or
// property name, key-value observing driven by WillChangeValue/DidChangeValue (with the dependent keys of
// keyPathsForValuesAffecting…), bindings made in code, selector dispatch, and the main-thread queue.
using System.Collections.Concurrent;
using ObjCRuntime;

namespace Foundation;

public class NSObjectFlag
{
    public static readonly NSObjectFlag Empty = new();
}

public class NSObject : INativeObject, IDisposable, IEquatable<NSObject>
{
    static long lastHandle;
    readonly NativeHandle handle;
    internal Kvo.Registry? kvo;

    public NSObject() => handle = NewHandle();
    protected NSObject(NSObjectFlag x) : this() { }
    protected internal NSObject(NativeHandle handle) => this.handle = handle == NativeHandle.Zero ? NewHandle() : handle;
    protected NSObject(NativeHandle handle, bool alloced) : this(handle) { }

    internal static NativeHandle NewHandle() => new((IntPtr)Interlocked.Increment(ref lastHandle));

    public NativeHandle Handle => handle;
    public NativeHandle SuperHandle => handle;
    public bool IsDirectBinding => GetType().Namespace is "Foundation" or "AppKit";

    public virtual string Description => $"<{GetType().Name}: {handle}>";
    public override string ToString() => Description;

    public virtual bool IsEqual(NSObject? anObject) => ReferenceEquals(this, anObject);

    // Equality asks isEqual:, as collections do; an isEqual: override that asks its base's Equals gets
    // NSObject's own answer (the same object), as Xamarin.Mac gives for a managed subclass
    [ThreadStatic] static NSObject? asking;
    public bool Equals(NSObject? obj)
    {
        if (ReferenceEquals(asking, this)) return ReferenceEquals(this, obj);
        var outer = asking;
        asking = this;
        try { return IsEqual(obj); }
        finally { asking = outer; }
    }
    public override bool Equals(object? obj) => obj is NSObject o && Equals(o);
    public override int GetHashCode() => base.GetHashCode();

    public virtual void AwakeFromNib() { }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) { }

    public virtual bool RespondsToSelector(Selector? sel) => sel is not null && Dispatch.Responds(this, sel.Name);

    public static NSObject? FromObject(object? obj) => Kvc.ToNSObject(obj);

    // Key-value coding

    public virtual NSObject? ValueForKey(NSString key) => Kvc.GetValue(this, (string)key);
    public virtual void SetValueForKey(NSObject? value, NSString key) => Kvc.SetValue(this, value, (string)key);
    public virtual NSObject? ValueForKeyPath(NSString keyPath) => Kvc.GetValueForPath(this, (string)keyPath);
    public virtual void SetValueForKeyPath(NSObject? value, NSString keyPath) => Kvc.SetValueForPath(this, value, (string)keyPath);
    public virtual NSObject? ValueForUndefinedKey(NSString key) =>
        throw new ObjCException("NSUnknownKeyException", $"[<{GetType().Name}> valueForUndefinedKey:]: this class is not key value coding-compliant for the key {key}.");
    public virtual void SetValueForUndefinedKey(NSObject? value, NSString undefinedKey) =>
        throw new ObjCException("NSUnknownKeyException", $"[<{GetType().Name}> setValue:forUndefinedKey:]: this class is not key value coding-compliant for the key {undefinedKey}.");
    public virtual void SetNilValueForKey(NSString key) =>
        throw new ObjCException("NSInvalidArgumentException", $"[<{GetType().Name}> setNilValueForKey]: could not set nil as the value for the key {key}.");

    // Key-value observing

    public virtual void WillChangeValue(string forKey) => Kvo.WillChange(this, forKey);
    public virtual void DidChangeValue(string forKey) => Kvo.DidChange(this, forKey);

    public IDisposable AddObserver(string key, NSKeyValueObservingOptions options, Action<NSObservedChange> observer) =>
        new Kvo.PathObserver(this, key, options, observer);
    public IDisposable AddObserver(NSString key, NSKeyValueObservingOptions options, Action<NSObservedChange> observer) =>
        AddObserver((string)key, options, observer);

    public void AddObserver(NSObject observer, NSString keyPath, NSKeyValueObservingOptions options, IntPtr context) =>
        Kvo.AddClassicObserver(this, observer, (string)keyPath, options, context);
    public void AddObserver(NSObject observer, string keyPath, NSKeyValueObservingOptions options, IntPtr context) =>
        AddObserver(observer, (NSString)keyPath, options, context);
    public void RemoveObserver(NSObject observer, NSString keyPath) => Kvo.RemoveClassicObserver(this, observer, (string)keyPath);
    public void RemoveObserver(NSObject observer, string keyPath) => RemoveObserver(observer, (NSString)keyPath);
    public virtual void ObserveValue(NSString keyPath, NSObject ofObject, NSDictionary change, IntPtr context) { }

    /// <summary>The keys whose changes also change the given key: from the class's exported
    /// keyPathsForValuesAffectingValueForKey: or keyPathsForValuesAffecting&lt;Key&gt; methods.</summary>
    public static NSSet GetKeyPathsForValuesAffecting(NSString key) => new();

    // Bindings

    public virtual void Bind(NSString binding, NSObject observable, string keyPath, NSDictionary? options) =>
        Binding.Create(this, (string)binding, observable, keyPath, options);
    public virtual void Unbind(NSString binding) => Binding.Remove(this, (string)binding);
    public virtual NSDictionary? GetBindingInfo(NSString binding) => Binding.Info(this, (string)binding);

    // The main thread

    public void InvokeOnMainThread(Action action) => MainQueue.Invoke(action);
    public void BeginInvokeOnMainThread(Action action) => MainQueue.BeginInvoke(action);
    public void InvokeOnMainThread(Selector sel, NSObject? obj) => MainQueue.Invoke(() => Dispatch.Send(this, sel.Name, obj));
    public void BeginInvokeOnMainThread(Selector sel, NSObject? obj) => MainQueue.BeginInvoke(() => Dispatch.Send(this, sel.Name, obj));
}

/// <summary>The main thread's queue: InvokeOnMainThread and BeginInvokeOnMainThread post here; the
/// application's run loop (NSApplication.Run, modal sessions) takes from it.</summary>
internal static class MainQueue
{
    static int mainThreadId = -1;
    internal static readonly BlockingCollection<object> Actions = new();
    /// <summary>Input events (standard input's lines), served after the queued calls.</summary>
    internal static readonly BlockingCollection<object> Input = new();

    /// <summary>The next queued call, else the next input event (waiting for either).</summary>
    internal static object Next()
    {
        if (Actions.TryTake(out var item)) return item;
        BlockingCollection<object>.TakeFromAny([Actions, Input], out item);
        return item;
    }
    internal static int LoopDepth;

    internal static int MainThreadId
    {
        get
        {
            if (mainThreadId < 0)
                Interlocked.CompareExchange(ref mainThreadId, Environment.CurrentManagedThreadId, -1);
            return mainThreadId;
        }
    }

    internal static bool IsMain => Environment.CurrentManagedThreadId == MainThreadId;
    internal static void MakeCurrentThreadMain() => mainThreadId = Environment.CurrentManagedThreadId;

    /// <summary>Gives the main thread, which runs the application, a synchronization context that posts to
    /// the main thread's queue (as AppKit's does).</summary>
    internal static void InstallContext() => SynchronizationContext.SetSynchronizationContext(new MainThreadContext());

    sealed class MainThreadContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object? state) => BeginInvoke(() => d(state));
        public override void Send(SendOrPostCallback d, object? state) => Invoke(() => d(state));
        public override SynchronizationContext CreateCopy() => this;
    }

    internal static void Invoke(Action action)
    {
        // On the main thread, or with no run loop to serve the queue, the call runs at once.
        if (IsMain || Volatile.Read(ref LoopDepth) == 0)
        {
            action();
            return;
        }
        Exception? error = null;
        using var done = new ManualResetEventSlim();
        Actions.Add(() =>
        {
            try { action(); }
            catch (Exception e) { error = e; }
            finally { done.Set(); }
        });
        done.Wait();
        if (error is not null)
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
    }

    internal static void BeginInvoke(Action action) => Actions.Add(action);

}
