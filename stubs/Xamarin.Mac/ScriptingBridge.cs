// Stand-in for Xamarin.Mac's ScriptingBridge (SBApplication, SBObject), with the part of Launch Services
// and of the Apple Event Manager it rests on. An application is found by its bundle identifier among the
// assemblies of the program's folder: the one whose assembly metadata carries CFBundleIdentifier, as an
// application's Info.plist does, and NSPrincipalClass, the class that answers its scripting commands.
// Launching it makes that class on a thread of its own, the application's main thread. A message sent to
// an SBApplication becomes an event queued to that thread and answered by the method the class exports
// under the selector; the sender waits for the reply up to its Timeout.
using System.Collections.Concurrent;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;

namespace ScriptingBridge;

public class SBObject : NSObject
{
    public SBObject() { }
    protected SBObject(NativeHandle handle) : base(handle) { }

    internal virtual object? Forward(string selector, object?[] args) =>
        throw new ObjCException("NSInvalidArgumentException", $"-[{GetType().Name} {selector}]: unrecognized selector sent to instance");
}

public class SBApplication : SBObject
{
    const int errAETimeout = -1712;
    const int errAEEventFailed = -10000;
    const int ticksPerSecond = 60;
    const int kAEDefaultTimeoutTicks = 60 * ticksPerSecond;

    InstalledApplication? application;

    protected SBApplication(NativeHandle handle) : base(handle) { }

    /// <summary>The application with that bundle identifier, or null when none is installed.</summary>
    public static SBApplication? GetApplication(string ident) => GetApplication<SBApplication>(ident);

    public static T? GetApplication<T>(string ident) where T : SBApplication
    {
        var installed = InstalledApplication.Find(ident);
        if (installed is null)
            return null;
        var app = (T)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, [NewHandle()], null)!;
        app.application = installed;
        return app;
    }

    public bool IsRunning => application!.IsRunning;

    /// <summary>Brings the application to the front, launching it first when it is not running.</summary>
    public void Activate() => application!.Launch();

    /// <summary>How long an event waits for its reply, in ticks (1/60 s): -1 the default (about a minute), -2 for ever.</summary>
    public nint Timeout { get; set; } = -1;

    /// <summary>The error of the last event sent, null when it succeeded.</summary>
    public NSError? LastError { get; private set; }

    internal override object? Forward(string selector, object?[] args)
    {
        var e = application!.Post(selector, args);
        var wait = Timeout == -2 ? System.Threading.Timeout.InfiniteTimeSpan
            : TimeSpan.FromSeconds((double)(Timeout < 0 ? kAEDefaultTimeoutTicks : Timeout) / ticksPerSecond);
        if (!e.Done.Wait(wait))
        {
            e.Abandon();
            LastError = Error(errAETimeout, "AppleEvent timed out.");
            return null;
        }
        LastError = e.Error is null ? null
            : Error(e.Error is ExternalException x ? x.ErrorCode : errAEEventFailed, e.Error.Message);
        return e.Result;
    }

    static NSError Error(int code, string description) =>
        new(NSError.OsStatusErrorDomain, code, new NSDictionary(NSError.LocalizedDescriptionKey, description));
}

/// <summary>An application as Launch Services knows it, and, once launched, its main thread serving events.</summary>
internal sealed class InstalledApplication
{
    static Dictionary<string, InstalledApplication>? installed;
    static readonly object gate = new();

    readonly string assemblyPath;
    readonly string principalClass;
    readonly BlockingCollection<AppleEvent> events = new();
    Thread? mainThread;
    volatile bool running;

    InstalledApplication(string assemblyPath, string principalClass)
    {
        this.assemblyPath = assemblyPath;
        this.principalClass = principalClass;
    }

    public bool IsRunning => running;

    public static InstalledApplication? Find(string bundleId)
    {
        lock (gate)
            return (installed ??= Scan()).GetValueOrDefault(bundleId);
    }

    /// <summary>Reads the assemblies of the program's folder for their CFBundleIdentifier and NSPrincipalClass.</summary>
    static Dictionary<string, InstalledApplication> Scan()
    {
        var found = new Dictionary<string, InstalledApplication>();
        foreach (var path in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.dll"))
        {
            try
            {
                using var pe = new PEReader(File.OpenRead(path));
                if (!pe.HasMetadata) continue;
                var md = pe.GetMetadataReader();
                if (!md.IsAssembly) continue;
                var info = new Dictionary<string, string?>();
                foreach (var handle in md.GetAssemblyDefinition().GetCustomAttributes())
                {
                    var attribute = md.GetCustomAttribute(handle);
                    if (attribute.Constructor.Kind != HandleKind.MemberReference) continue;
                    var parent = md.GetMemberReference((MemberReferenceHandle)attribute.Constructor).Parent;
                    if (parent.Kind != HandleKind.TypeReference || md.GetString(md.GetTypeReference((TypeReferenceHandle)parent).Name) != nameof(AssemblyMetadataAttribute)) continue;
                    var value = md.GetBlobReader(attribute.Value);
                    if (value.ReadUInt16() != 1) continue;
                    if (value.ReadSerializedString() is { } key)
                        info[key] = value.ReadSerializedString();
                }
                if (info.GetValueOrDefault("CFBundleIdentifier") is { } id && info.GetValueOrDefault("NSPrincipalClass") is { } principal)
                    found[id] = new InstalledApplication(path, principal);
            }
            catch (BadImageFormatException) { }
            catch (IOException) { }
        }
        return found;
    }

    /// <summary>Starts the application: its principal class made on its own main thread, which then serves the events.</summary>
    public void Launch()
    {
        lock (this)
        {
            if (mainThread is not null) return;
            using var launched = new ManualResetEventSlim();
            Exception? error = null;
            mainThread = new Thread(() =>
            {
                object principal;
                try
                {
                    var type = Assembly.Load(AssemblyName.GetAssemblyName(assemblyPath)).GetType(principalClass, true)!;
                    principal = Activator.CreateInstance(type)!;
                    running = true;
                }
                catch (Exception e)
                {
                    error = e;
                    return;
                }
                finally { launched.Set(); }
                foreach (var e in events.GetConsumingEnumerable())
                    e.Run(principal);
            }) { Name = Path.GetFileNameWithoutExtension(assemblyPath) + " main", IsBackground = true };
            mainThread.Start();
            launched.Wait();
            if (error is not null)
            {
                mainThread = null;
                throw new InvalidOperationException("The application could not be launched: " + error.Message, error);
            }
        }
    }

    /// <summary>Queues an event for the application's main thread, launching it when it is not running.</summary>
    public AppleEvent Post(string selector, object?[] args)
    {
        Launch();
        var e = new AppleEvent(selector, args);
        events.Add(e);
        return e;
    }
}

internal sealed class AppleEvent(string selector, object?[] args)
{
    int state; // 0 queued, 1 taken, 2 abandoned
    public readonly ManualResetEventSlim Done = new();
    public object? Result;
    public Exception? Error;

    /// <summary>The sender stopped waiting: an event not yet taken is dropped.</summary>
    public void Abandon() => Interlocked.CompareExchange(ref state, 2, 0);

    public void Run(object target)
    {
        if (Interlocked.CompareExchange(ref state, 1, 0) != 0) return;
        try
        {
            if (!Dispatch.TrySend(target, selector, out Result, args))
                Error = new ExternalException($"The application does not understand {selector}", -1708); // errAEEventNotHandled
        }
        catch (Exception e) { Error = e; }
        finally { Done.Set(); }
    }
}
