// Stand-in for the Objective-C runtime's key-value coding, observing, bindings and message dispatch,
// done by reflection over the [Export]/[Action] attributes that Xamarin.Mac classes carry.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using CoreGraphics;
using ObjCRuntime;

namespace Foundation;

[Flags]
public enum NSKeyValueObservingOptions : ulong { New = 1, Old = 2, OldNew = 3, Initial = 4, Prior = 8 }

public enum NSKeyValueChange : ulong { Setting = 1, Insertion = 2, Removal = 3, Replacement = 4 }

public class NSObservedChange
{
    public NSObservedChange(NSObject? oldValue, NSObject? newValue, bool isPrior = false)
    {
        OldValue = oldValue;
        NewValue = newValue;
        IsPrior = isPrior;
    }

    /// <summary>
    /// Change is fixed at Setting and Indexes at null in this stub. Xamarin.Mac's NSObservedChange
    /// reads both from the change dictionary, so there insertions, removals and replacements on
    /// to-many keys report their own kind and indexes.
    /// </summary>
    public NSKeyValueChange Change => NSKeyValueChange.Setting;
    public NSObject? NewValue { get; }
    public NSObject? OldValue { get; }
    public NSIndexSet? Indexes => null;
    public bool IsPrior { get; }
}

/// <summary>Finding members by selector or key.</summary>
internal static class Members
{
    const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly ConcurrentDictionary<(Type, string), PropertyInfo?> properties = new();
    static readonly ConcurrentDictionary<(Type, string, bool), MethodInfo?> methods = new();

    internal static IEnumerable<Type> Hierarchy(Type? t)
    {
        for (; t is not null && t != typeof(object); t = t.BaseType)
            yield return t;
    }

    static string Capitalize(string key) => key.Length == 0 ? key : char.ToUpperInvariant(key[0]) + key[1..];

    static string? Selector(MemberInfo m) => m.GetCustomAttributes<ExportAttribute>(false).FirstOrDefault()?.Selector;

    /// <summary>The property a key names: by its [Export] name (or the "is" form of a boolean), else by name.</summary>
    internal static PropertyInfo? Property(Type type, string key) => properties.GetOrAdd((type, key), k =>
    {
        var (t, name) = k;
        var all = Hierarchy(t).SelectMany(h => h.GetProperties(Instance)).Where(p => p.GetIndexParameters().Length == 0).ToArray();
        // This stub still finds a property that has no [Export] by its .NET name. In Xamarin.Mac
        // such a property is not registered with the Objective-C runtime, so key-value coding
        // there treats its key as undefined.
        return all.FirstOrDefault(p => Selector(p) == name)
            ?? all.FirstOrDefault(p => Selector(p) == "is" + Capitalize(name))
            ?? all.FirstOrDefault(p => p.Name == name)
            ?? all.FirstOrDefault(p => p.Name == Capitalize(name));
    });

    /// <summary>The method a selector names, by [Export]/[Action]; the number of arguments is the number of colons.</summary>
    internal static MethodInfo? Method(Type type, string selector, bool isStatic = false) => methods.GetOrAdd((type, selector, isStatic), k =>
    {
        var (t, sel, st) = k;
        var args = sel.Count(c => c == ':');
        foreach (var h in Hierarchy(t))
            foreach (var m in h.GetMethods(st ? Static : Instance))
                if (!m.IsAbstract && m.GetCustomAttributes<ExportAttribute>(false).Any(e => e.Selector == sel) && m.GetParameters().Length == args)
                    return m;
        // An override without its own [Export] answers the selector its base method exported.
        if (!st)
            foreach (var h in Hierarchy(t))
                foreach (var m in h.GetMethods(Instance))
                    if (!m.IsAbstract && m.GetBaseDefinition() is var b && b != m && b.GetCustomAttributes<ExportAttribute>(false).Any(e => e.Selector == sel))
                        return m;
        return null;
    });

    /// <summary>A member exported under a selector of an interface the type implements (a protocol method).</summary>
    internal static MethodInfo? ProtocolMethod(Type type, string selector)
    {
        foreach (var i in type.GetInterfaces())
            foreach (var m in i.GetMethods())
                if (m.GetCustomAttributes<ExportAttribute>(false).Any(e => e.Selector == selector))
                {
                    var map = type.GetInterfaceMap(i);
                    var index = Array.IndexOf(map.InterfaceMethods, m);
                    if (index >= 0 && map.TargetMethods[index] is { IsAbstract: false } target)
                        return target;
                }
        return null;
    }
}

/// <summary>Sending a message: calling the method exported under a selector.</summary>
internal static class Dispatch
{
    internal static MethodInfo? Find(object target, string selector) =>
        Members.Method(target.GetType(), selector) ?? Members.ProtocolMethod(target.GetType(), selector);

    internal static bool Responds(NSObject target, string selector) =>
        Find(target, selector) is not null ||
        (!selector.Contains(':') && Members.Property(target.GetType(), selector) is not null);

    /// <summary>Calls the selector's method on the target with the given arguments; false when it has none.</summary>
    internal static bool TrySend(object target, string selector, out object? result, params object?[] args)
    {
        result = null;
        var m = Find(target, selector);
        if (m is null) return false;
        var ps = m.GetParameters();
        var call = new object?[ps.Length];
        for (var i = 0; i < ps.Length; i++)
            call[i] = i < args.Length ? Sender(args[i], ps[i].ParameterType) : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
        try { result = m.Invoke(target, call); }
        catch (TargetInvocationException e) when (e.InnerException is not null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }

    internal static bool Send(object target, string selector, params object?[] args) => TrySend(target, selector, out _, args);

    /// <summary>An event from standard input comes as a menu item; an action that takes another kind of
    /// sender (a button) gets a new one of that kind, as a click on it would send.</summary>
    static object? Sender(object? arg, Type type) =>
        arg is AppKit.NSMenuItem && !type.IsInstanceOfType(arg) && typeof(NSObject).IsAssignableFrom(type) && !type.IsAbstract
            ? AppKit.NibLoader.Instantiate(type) : arg;
}

/// <summary>Key-value coding.</summary>
internal static class Kvc
{
    internal static NSObject? GetValue(NSObject obj, string key)
    {
        var p = Members.Property(obj.GetType(), key);
        if (p?.GetMethod is not null)
            return ToNSObject(Invoke(() => p.GetValue(obj)));
        // After an exported property, only a method named exactly by the key is tried. Cocoa's
        // valueForKey: also tries get<Key> and _<key> accessor methods and, by default, the
        // instance variables _<key>, _is<Key>, <key> and is<Key> before it calls
        // valueForUndefinedKey:.
        var m = Members.Method(obj.GetType(), key);
        if (m is not null && m.ReturnType != typeof(void))
            return ToNSObject(Invoke(() => m.Invoke(obj, null)));
        // NSObject's -self: "selection.self" is the selected object
        if (key == "self") return obj;
        return obj.ValueForUndefinedKey((NSString)key);
    }

    internal static void SetValue(NSObject obj, NSObject? value, string key)
    {
        var p = Members.Property(obj.GetType(), key);
        var setter = p?.SetMethod;
        Type? type = p?.PropertyType;
        if (setter is null)
        {
            // After the property, only set<Key>: is looked for. Cocoa's setValue:forKey: also
            // tries _set<Key>: and, by default, the instance variables _<key>, _is<Key>, <key> and
            // is<Key> before it calls setValue:forUndefinedKey:.
            var m = Members.Method(obj.GetType(), "set" + char.ToUpperInvariant(key[0]) + key[1..] + ":");
            if (m is null)
            {
                obj.SetValueForUndefinedKey(value, (NSString)key);
                return;
            }
            setter = m;
            type = m.GetParameters()[0].ParameterType;
        }
        if (value is null or NSNull && type!.IsValueType && Nullable.GetUnderlyingType(type) is null)
        {
            obj.SetNilValueForKey((NSString)key);
            return;
        }
        var converted = FromNSObject(value is NSNull ? null : value, type!);
        Invoke(() => setter.Invoke(obj, [converted]));
    }

    internal static NSObject? GetValueForPath(NSObject obj, string path)
    {
        NSObject? current = obj;
        // Each dotted part is taken as a plain key here, so a collection operator such as @count
        // or @sum reaches ValueForKey as an ordinary key. Cocoa's valueForKeyPath: evaluates those
        // operators itself.
        foreach (var key in path.Split('.'))
        {
            if (current is null) return null;
            current = current.ValueForKey((NSString)key);
        }
        return current;
    }

    internal static void SetValueForPath(NSObject obj, NSObject? value, string path)
    {
        var dot = path.LastIndexOf('.');
        var owner = dot < 0 ? obj : GetValueForPath(obj, path[..dot]);
        owner?.SetValueForKey(value, (NSString)path[(dot + 1)..]);
    }

    static object? Invoke(Func<object?> call)
    {
        try { return call(); }
        catch (TargetInvocationException e) when (e.InnerException is not null)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    /// <summary>A .NET value as the Objective-C side sees it (boxing values in NSNumber, NSString, NSValue).</summary>
    internal static NSObject? ToNSObject(object? value) => value switch
    {
        null => null,
        NSObject o => o,
        string s => new NSString(s),
        bool or byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal or nint or nuint or NFloat => new NSNumber(value),
        Enum e => new NSNumber(Convert.ToInt64(e, CultureInfo.InvariantCulture)),
        CGRect or CGPoint or CGSize => new NSValue(value),
        _ => throw new ArgumentException($"{value.GetType()} has no Objective-C counterpart."),
    };

    /// <summary>An Objective-C value converted to the .NET type a property or parameter declares.</summary>
    internal static object? FromNSObject(NSObject? value, Type type)
    {
        if (value is null) return null;
        if (type.IsInstanceOfType(value)) return value;
        var target = Nullable.GetUnderlyingType(type) ?? type;
        object? raw = value switch
        {
            NSNumber n => n.Value,
            NSString s => s.ToString(),
            NSValue v => v.Value,
            _ => null,
        };
        if (raw is null) throw new InvalidCastException($"{value.GetType().Name} cannot be converted to {type}.");
        if (target.IsInstanceOfType(raw)) return raw;
        if (target == typeof(string)) return Convert.ToString(raw, CultureInfo.InvariantCulture);
        if (target == typeof(NSString)) return new NSString(Convert.ToString(raw, CultureInfo.InvariantCulture)!);
        if (target == typeof(NSNumber) || target == typeof(NSObject)) return new NSNumber(raw is string rs ? double.Parse(rs, CultureInfo.InvariantCulture) : raw);
        if (raw is string text)
        {
            if (target.IsEnum) return Enum.Parse(target, text, true);
            if (target == typeof(ObjCRuntime.Selector)) return new ObjCRuntime.Selector(text);
            // a rectangle as NSStringFromRect writes it: {{x, y}, {width, height}}
            if (target == typeof(CGRect) && text.Split(['{', '}', ','], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                    .Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray() is [var x, var y, var width, var height])
                return new CGRect(x, y, width, height);
            if (target == typeof(bool)) return text is "1" or "YES" or "yes" || text is not ("0" or "NO" or "no") && bool.Parse(text);
            raw = double.Parse(text, CultureInfo.InvariantCulture);
        }
        if (target.IsEnum) return Enum.ToObject(target, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
        if (target == typeof(NFloat)) return new NFloat(Convert.ToDouble(raw, CultureInfo.InvariantCulture));
        if (KvcIntegers.Convert(raw, target) is { } bits) return bits;
        if (target == typeof(nint)) return (nint)Convert.ToInt64(raw, CultureInfo.InvariantCulture);
        if (target == typeof(nuint)) return (nuint)Convert.ToUInt64(raw, CultureInfo.InvariantCulture);
        return Convert.ChangeType(raw is NFloat f ? f.Value : raw is nint i ? (long)i : raw is nuint u ? (ulong)u : raw, target, CultureInfo.InvariantCulture);
    }
}

/// <summary>An integer number read as another integer type keeps its bits, as NSNumber's integerValue, intValue
/// and unsignedIntegerValue give them (-1 as an NSUInteger index is out of range; NSNotFound as an int is -1).</summary>
file static class KvcIntegers
{
    internal static object? Convert(object raw, Type target)
    {
        long? bits = raw switch
        {
            sbyte or byte or short or ushort or int or uint or long => System.Convert.ToInt64(raw, CultureInfo.InvariantCulture),
            ulong u => unchecked((long)u),
            nint i => i,
            nuint u => unchecked((long)(ulong)u),
            _ => null,
        };
        if (bits is not { } b) return null;
        return unchecked(Type.GetTypeCode(target) switch
        {
            TypeCode.SByte => (object)(sbyte)b,
            TypeCode.Byte => (byte)b,
            TypeCode.Int16 => (short)b,
            TypeCode.UInt16 => (ushort)b,
            TypeCode.Int32 => (int)b,
            TypeCode.UInt32 => (uint)b,
            TypeCode.Int64 => b,
            TypeCode.UInt64 => (ulong)b,
            _ => target == typeof(nint) ? (nint)b : target == typeof(nuint) ? (nuint)(ulong)b : null,
        });
    }
}

/// <summary>Key-value observing: the observers of each object's keys, notified around a change.</summary>
internal static class Kvo
{
    internal sealed class Listener(Action will, Action did)
    {
        public readonly Action Will = will;
        public readonly Action Did = did;
    }

    internal sealed class Registry
    {
        public readonly Dictionary<string, List<Listener>> ByKey = [];
        public readonly List<Binding> Bindings = [];
        public readonly List<(NSObject Observer, string Path, IDisposable Observation)> Classic = [];
    }

    static Registry Of(NSObject o) => o.kvo ??= new Registry();

    internal static IDisposable Listen(NSObject obj, string key, Listener listener)
    {
        var reg = Of(obj);
        lock (reg)
        {
            if (!reg.ByKey.TryGetValue(key, out var list))
                reg.ByKey[key] = list = [];
            list.Add(listener);
        }
        return new Unsubscriber(() =>
        {
            lock (reg)
                if (reg.ByKey.TryGetValue(key, out var list))
                    list.Remove(listener);
        });
    }

    sealed class Unsubscriber(Action action) : IDisposable
    {
        Action? action = action;
        public void Dispose() => Interlocked.Exchange(ref action, null)?.Invoke();
    }

    /// <summary>The listeners of the key, and of the observed keys that depend on it.</summary>
    static Listener[] Affected(NSObject obj, string key)
    {
        var reg = obj.kvo;
        if (reg is null) return [];
        lock (reg)
        {
            var result = new List<Listener>();
            foreach (var (observed, list) in reg.ByKey)
                if (observed == key || DependsOn(obj.GetType(), observed, key))
                    result.AddRange(list);
            return result.ToArray();
        }
    }

    static readonly ConcurrentDictionary<(Type, string), string[]> affecting = new();

    /// <summary>
    /// Only the first key of a dependent path is matched against a change on the same object. Cocoa
    /// also observes the rest of such a path, so there a change to b on the object at a notifies
    /// observers of a key that depends on a.b; here it does not.
    /// </summary>
    static bool DependsOn(Type type, string observed, string changed) =>
        affecting.GetOrAdd((type, observed), k => AffectingKeys(k.Item1, k.Item2))
            .Any(p => p == changed || p.Split('.')[0] == changed);

    static string[] AffectingKeys(Type type, string key)
    {
        var args = new object[] { new NSString(key) };
        var result = new List<string>();
        var general = Members.Method(type, "keyPathsForValuesAffectingValueForKey:", isStatic: true);
        if (general?.Invoke(null, args) is NSSet set)
            result.AddRange(set.Select(o => o.ToString()));
        var specific = Members.Method(type, "keyPathsForValuesAffecting" + char.ToUpperInvariant(key[0]) + key[1..], isStatic: true);
        if (specific?.Invoke(null, null) is NSSet set2)
            result.AddRange(set2.Select(o => o.ToString()));
        return result.Distinct().ToArray();
    }

    internal static void WillChange(NSObject obj, string key)
    {
        foreach (var l in Affected(obj, key)) l.Will();
    }

    internal static void DidChange(NSObject obj, string key)
    {
        foreach (var l in Affected(obj, key)) l.Did();
    }

    /// <summary>An observation of a key path: it listens to each object along the path and moves its
    /// listeners when an object on the path is replaced.</summary>
    internal sealed class PathObserver : IDisposable
    {
        readonly NSObject root;
        readonly string[] keys;
        readonly string path;
        readonly NSKeyValueObservingOptions options;
        readonly Action<NSObservedChange> callback;
        readonly IDisposable?[] links;
        NSObject? oldValue;
        int pending;
        bool disposed;

        public PathObserver(NSObject root, string path, NSKeyValueObservingOptions options, Action<NSObservedChange> callback)
        {
            this.root = root;
            this.path = path;
            keys = path.Split('.');
            this.options = options;
            this.callback = callback;
            links = new IDisposable?[keys.Length];
            Link(0, root);
            if (options.HasFlag(NSKeyValueObservingOptions.Initial))
                callback(new NSObservedChange(null, Current()));
        }

        NSObject? Current()
        {
            try { return root.ValueForKeyPath((NSString)path); }
            catch (ObjCException) { return null; }
        }

        void Link(int from, NSObject? obj)
        {
            for (var i = from; i < keys.Length; i++)
            {
                links[i]?.Dispose();
                links[i] = null;
            }
            for (var i = from; i < keys.Length && obj is not null; i++)
            {
                var index = i;
                links[i] = Listen(obj, keys[i], new Listener(() => Will(), () => Did(index)));
                if (i + 1 < keys.Length)
                {
                    try { obj = obj.ValueForKey((NSString)keys[i]); }
                    catch (ObjCException) { obj = null; }
                }
            }
        }

        void Will()
        {
            if (disposed) return;
            if (pending++ == 0) oldValue = Current();
            if (options.HasFlag(NSKeyValueObservingOptions.Prior))
                callback(new NSObservedChange(oldValue, null, isPrior: true));
        }

        void Did(int index)
        {
            if (disposed) return;
            if (index + 1 < keys.Length)
            {
                NSObject? obj;
                try { obj = root.ValueForKeyPath((NSString)string.Join('.', keys[..(index + 1)])); }
                catch (ObjCException) { obj = null; }
                Link(index + 1, obj);
            }
            var old = oldValue;
            if (pending > 0 && --pending > 0) return;
            callback(new NSObservedChange(old, Current()));
        }

        public void Dispose()
        {
            disposed = true;
            for (var i = 0; i < links.Length; i++)
                links[i]?.Dispose();
        }
    }

    internal static void AddClassicObserver(NSObject target, NSObject observer, string path, NSKeyValueObservingOptions options, IntPtr context)
    {
        var observation = new PathObserver(target, path, options, change =>
        {
            var dict = new NSMutableDictionary();
            dict[(NSString)"kind"] = new NSNumber((long)NSKeyValueChange.Setting);
            // The change dictionary gets new and old whenever they are non-null, whatever the
            // options ask. It leaves out a nil value instead of storing NSNull and never carries
            // notificationIsPrior. Cocoa adds new and old only for the New and Old options, stores
            // nil as NSNull and marks prior notifications with notificationIsPrior.
            if (change.NewValue is not null) dict[(NSString)"new"] = change.NewValue;
            if (change.OldValue is not null) dict[(NSString)"old"] = change.OldValue;
            observer.ObserveValue((NSString)path, target, dict, context);
        });
        var reg = Of(target);
        lock (reg) reg.Classic.Add((observer, path, observation));
    }

    internal static void RemoveClassicObserver(NSObject target, NSObject observer, string path)
    {
        var reg = Of(target);
        lock (reg)
        {
            var i = reg.Classic.FindIndex(c => c.Observer == observer && c.Path == path);
            // Removing an observer that is not registered for the path does nothing here. Cocoa's
            // removeObserver:forKeyPath: raises an exception in that case.
            if (i < 0) return;
            reg.Classic[i].Observation.Dispose();
            reg.Classic.RemoveAt(i);
        }
    }
}

/// <summary>A binding made in code: the bound object's key follows the observed object's key path,
/// through the value transformer the options name.</summary>
internal sealed class Binding
{
    [ThreadStatic] static HashSet<(NSObject, string)>? updating;

    readonly NSObject target;
    readonly string name;
    readonly NSObject observable;
    readonly string keyPath;
    readonly NSDictionary? options;
    readonly NSValueTransformer? transformer;
    readonly IDisposable observation;

    Binding(NSObject target, string name, NSObject observable, string keyPath, NSDictionary? options)
    {
        this.target = target;
        this.name = name;
        this.observable = observable;
        this.keyPath = keyPath;
        this.options = options;
        transformer = options?[NSBindingOptionKeys.ValueTransformer] as NSValueTransformer
            ?? (options?[NSBindingOptionKeys.ValueTransformerName] is NSString tn ? NSValueTransformer.GetValueTransformer((string)tn) : null);
        observation = observable.AddObserver(keyPath, NSKeyValueObservingOptions.New, _ => Push());
    }

    internal static void Create(NSObject target, string name, NSObject observable, string keyPath, NSDictionary? options)
    {
        Remove(target, name);
        var b = new Binding(target, name, observable, keyPath, options);
        var reg = target.kvo ??= new Kvo.Registry();
        lock (reg) reg.Bindings.Add(b);
        b.Push(initial: true);
    }

    internal static void Remove(NSObject target, string name)
    {
        var reg = target.kvo;
        if (reg is null) return;
        lock (reg)
        {
            foreach (var b in reg.Bindings.Where(b => b.name == name).ToArray())
            {
                b.observation.Dispose();
                reg.Bindings.Remove(b);
            }
        }
    }

    internal static NSDictionary? Info(NSObject target, string name)
    {
        var reg = target.kvo;
        Binding? b;
        if (reg is null) return null;
        lock (reg) b = reg.Bindings.FirstOrDefault(x => x.name == name);
        if (b is null) return null;
        var info = new NSMutableDictionary();
        info[NSBindingOptionKeys.ObservedObject] = b.observable;
        info[NSBindingOptionKeys.ObservedKeyPath] = new NSString(b.keyPath);
        info[NSBindingOptionKeys.Options] = b.options ?? new NSDictionary();
        return info;
    }

    /// <summary>A value the user gave the bound object goes back to the observed key path (as a control's
    /// binding does); false when the object has no such binding.</summary>
    internal static bool PushBack(NSObject target, string name, NSObject? value)
    {
        var reg = target.kvo;
        Binding? b;
        if (reg is null) return false;
        lock (reg) b = reg.Bindings.FirstOrDefault(x => x.name == name);
        if (b is null) return false;
        var set = updating ??= [];
        if (!set.Add((target, name))) return true;
        try { b.observable.SetValueForKeyPath(b.transformer is { } t ? t.ReverseTransformedValue(value) : value, (NSString)b.keyPath); }
        finally { set.Remove((target, name)); }
        // The model may keep another value than the one given (a setter that refuses it): the bound object shows the model's
        b.Push();
        return true;
    }

    void Push(bool initial = false)
    {
        // A pair of bindings that follow each other stops where it started.
        var set = updating ??= [];
        if (!set.Add((target, name))) return;
        try
        {
            var value = observable.ValueForKeyPath((NSString)keyPath);
            if (transformer is not null) value = transformer.TransformedValue(value);
            // Binding to a key path with no value (an empty controller's selection) leaves a key that has none
            // alone: its setter first hears of the selection when there is one (the insert orientation dialog
            // binds its selected items so before its lists have content)
            var bound = value is null or NSNull ? Members.Property(target.GetType(), name) : null;
            if (initial && value is null && bound?.GetMethod is { } get && get.Invoke(target, null) is null)
                return;
            // A BOOL binding (enabled, hidden, editable) takes nil as NO, as Cocoa's bindings do with no null placeholder
            if (bound?.PropertyType == typeof(bool))
                value = new NSNumber(false);
            target.SetValueForKey(value, (NSString)name);
        }
        finally
        {
            set.Remove((target, name));
        }
    }
}

internal static class NSBindingOptionKeys
{
    internal static readonly NSString ValueTransformerName = new("NSValueTransformerName");
    internal static readonly NSString ValueTransformer = new("NSValueTransformer");
    internal static readonly NSString ObservedObject = new("NSObservedObject");
    internal static readonly NSString ObservedKeyPath = new("NSObservedKeyPath");
    internal static readonly NSString Options = new("NSOptions");
}
