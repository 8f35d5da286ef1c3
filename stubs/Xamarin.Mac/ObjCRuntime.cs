// Stand-in for Xamarin.Mac's ObjCRuntime namespace: handles, selectors, classes and the exception type.
// There is no Objective-C runtime here: a handle is a unique number given to each NSObject.
using System.Reflection;
using Foundation;

namespace ObjCRuntime;

public readonly struct NativeHandle : IEquatable<NativeHandle>
{
    public static readonly NativeHandle Zero = default;
    readonly IntPtr handle;

    public NativeHandle(IntPtr handle) => this.handle = handle;

    public static implicit operator IntPtr(NativeHandle value) => value.handle;
    public static implicit operator NativeHandle(IntPtr value) => new(value);
    public static bool operator ==(NativeHandle a, NativeHandle b) => a.handle == b.handle;
    public static bool operator !=(NativeHandle a, NativeHandle b) => a.handle != b.handle;
    public bool Equals(NativeHandle other) => handle == other.handle;
    public override bool Equals(object? obj) => obj is NativeHandle h && Equals(h);
    public override int GetHashCode() => handle.GetHashCode();
    public override string ToString() => "0x" + handle.ToString("x");
}

public interface INativeObject
{
    NativeHandle Handle { get; }
}

/// <summary>An Objective-C selector: a message name that is dispatched by the [Export]/[Action] names.</summary>
public class Selector : IEquatable<Selector>
{
    public Selector(string name) => Name = name;
    public string Name { get; }

    public static NativeHandle GetHandle(string name) => new(name.GetHashCode());
    public NativeHandle Handle => GetHandle(Name);

    public bool Equals(Selector? other) => other is not null && other.Name == Name;
    public override bool Equals(object? obj) => obj is Selector s && Equals(s);
    public override int GetHashCode() => Name.GetHashCode();
    public static bool operator ==(Selector? a, Selector? b) => a is null ? b is null : a.Equals(b);
    public static bool operator !=(Selector? a, Selector? b) => !(a == b);
    public override string ToString() => Name;
}

/// <summary>An Objective-C class: here the .NET type and its registered name.</summary>
public class Class
{
    public Class(Type type)
    {
        Type = type;
        Name = type.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? type.Name;
    }

    public Class(string name)
    {
        Name = name;
        Type = Registrar.FindType(name) ?? throw new ArgumentException("No class registered as " + name);
    }

    public string Name { get; }
    public Type Type { get; }
    public static Type? Lookup(Class c) => c.Type;
}

public class ObjCException : Exception
{
    public ObjCException(string name, string reason) : base(name + ": " + reason)
    {
        Name = name;
        Reason = reason;
    }

    public string Name { get; }
    public string Reason { get; }
}

/// <summary>The registered classes: the [Register] names of the loaded assemblies' NSObject types.</summary>
public static class Registrar
{
    static readonly object gate = new();
    static Dictionary<string, Type>? byName;

    public static Type? FindType(string name)
    {
        lock (gate)
        {
            if (byName is null)
            {
                byName = [];
                AppDomain.CurrentDomain.AssemblyLoad += (_, e) => { lock (gate) Add(e.LoadedAssembly); };
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                    Add(a);
            }
            return byName.TryGetValue(name, out var t) ? t : null;
        }
    }

    /// <summary>All loaded NSObject types, for lookups by base type (the application and its delegate).</summary>
    public static IEnumerable<Type> AllTypes()
    {
        FindType(string.Empty);
        lock (gate)
            return byName!.Values.Distinct().ToArray();
    }

    static void Add(Assembly a)
    {
        if (a.IsDynamic) return;
        Type[] types;
        try { types = a.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t is not null).ToArray()!; }
        foreach (var t in types)
        {
            if (!typeof(NSObject).IsAssignableFrom(t)) continue;
            var name = t.GetCustomAttribute<RegisterAttribute>(false)?.Name;
            if (name is not null) byName![name] = t;
            byName!.TryAdd(t.Name, t);
        }
    }
}

/// <summary>Stand-in for objc_msgSend, which generated bindings call: the selector goes to the method the
/// receiver exports under it; a ScriptingBridge object forwards it to its application as an Apple event.</summary>
public static class Messaging
{
    public static object? Send(INativeObject receiver, string selector, params object?[] args)
    {
        if (receiver is ScriptingBridge.SBObject sb)
            return sb.Forward(selector, args);
        if (Dispatch.TrySend(receiver, selector, out var result, args))
            return result;
        throw new ObjCException("NSInvalidArgumentException", $"-[{receiver.GetType().Name} {selector}]: unrecognized selector sent to instance");
    }
}
