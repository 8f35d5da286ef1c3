// Stand-in for Xamarin.Mac's Foundation collections: NSArray, NSMutableArray (and their generic forms),
// NSSet, NSDictionary, NSMutableDictionary, NSIndexSet, NSMutableIndexSet, NSSortDescriptor.
using System.Collections;
using ObjCRuntime;

namespace Foundation;

/// <summary>
/// Each collection wraps a .NET list, hash set, dictionary or sorted set, which its typed and
/// mutable subclasses reach through the internal Items or Indexes field. Enumeration walks a copy
/// taken when it starts, so a loop sees the contents as they were when it began. Sorting goes
/// through NSSortDescriptor.Compare and key-value coding on the elements.
/// </summary>
public class NSArray : NSObject, IEnumerable<NSObject>
{
    internal readonly List<NSObject> Items;

    public NSArray() => Items = [];
    internal NSArray(IEnumerable<NSObject?> items) => Items = items.Select(i => i ?? NSNull.Null).ToList<NSObject>();

    public static NSArray FromNSObjects(params NSObject?[] items) => new(items);
    public static NSArray FromObjects(params object?[] items) => new(items.Select(NSObject.FromObject));
    public static NSArray FromStrings(params string[] items) => new(items.Select(s => new NSString(s)));
    public static NSArray FromNSObjects<T>(params T[] items) where T : class, INativeObject => new(items.Cast<NSObject>());
    /// <summary>
    /// This always gives an empty array and reads nothing at the handle, whereas Xamarin.Mac reads
    /// the elements of the native array there.
    /// </summary>
    public static T[] ArrayFromHandle<T>(NativeHandle handle) => [];

    public nuint Count => (nuint)Items.Count;
    public T GetItem<T>(nuint index) where T : class, INativeObject => (T)(object)Items[checked((int)index)];
    public bool Contains(NSObject anObject) => Items.Contains(anObject);
    public nuint IndexOf(NSObject obj) => Items.IndexOf(obj) is var i and >= 0 ? (nuint)i : (nuint)nint.MaxValue;
    public T[] ToArray<T>() where T : class, INativeObject => Items.Cast<T>().ToArray();
    public NSObject[] ToArray() => Items.ToArray();

    /// <summary>Key-value coding on an array answers the key of each element.</summary>
    public override NSObject? ValueForKey(NSString key) =>
        (string)key! == "@count" ? new NSNumber(Items.Count) : new NSArray(Items.Select(i => i.ValueForKey(key)));

    public override bool IsEqual(NSObject? anObject) => anObject is NSArray a && a.Items.SequenceEqual(Items);
    public override int GetHashCode() => Items.Count;

    public IEnumerator<NSObject> GetEnumerator() => Items.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class NSArray<TKey> : NSArray, IEnumerable<TKey> where TKey : class, INativeObject
{
    public NSArray() { }
    internal NSArray(IEnumerable<TKey> items) : base(items.Cast<NSObject>()) { }
    public static NSArray<TKey> FromNSObjects(params TKey[] items) => new(items);
    public TKey this[nuint index] => (TKey)(object)Items[checked((int)index)];
    public new IEnumerator<TKey> GetEnumerator() => Items.Cast<TKey>().ToList().GetEnumerator();
    IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator() => GetEnumerator();
}

public class NSMutableArray : NSArray
{
    public NSMutableArray() { }
    public NSMutableArray(nuint capacity) { }
    internal NSMutableArray(IEnumerable<NSObject?> items) : base(items) { }

    public void Add(NSObject obj) => Items.Add(obj ?? NSNull.Null);
    public void AddObjects(params NSObject[] objects) => Items.AddRange(objects.Select(o => o ?? NSNull.Null));
    public void AddObjects(NSArray array) => Items.AddRange(array.Items);
    public void Insert(NSObject obj, nint atIndex) => Items.Insert((int)atIndex, obj);
    public void InsertObjects(NSObject[] objects, NSIndexSet atIndexes)
    {
        var i = 0;
        foreach (var index in atIndexes)
            Items.Insert((int)index, objects[i++]);
    }
    public void ReplaceObject(nint index, NSObject withObject) => Items[(int)index] = withObject;
    public void RemoveObject(nint index) => Items.RemoveAt((int)index);
    public void Remove(NSObject obj) => Items.RemoveAll(i => i.Equals(obj));
    public void RemoveLastObject() => Items.RemoveAt(Items.Count - 1);
    public void RemoveAllObjects() => Items.Clear();
    public void RemoveObjectsAtIndexes(NSIndexSet indexSet)
    {
        foreach (var index in indexSet.Reverse())
            Items.RemoveAt((int)index);
    }
    public void ExchangeObject(nint atIndex, nint withObjectAtIndex) =>
        (Items[(int)atIndex], Items[(int)withObjectAtIndex]) = (Items[(int)withObjectAtIndex], Items[(int)atIndex]);
    public void SortUsingDescriptors(NSSortDescriptor[] sortDescriptors) => Items.Sort((a, b) => NSSortDescriptor.Compare(sortDescriptors, a, b));
}

public class NSMutableArray<TValue> : NSMutableArray, IEnumerable<TValue> where TValue : class, INativeObject
{
    public NSMutableArray() { }
    public NSMutableArray(nuint capacity) { }
    public NSMutableArray(params TValue[] values) : base(values.Cast<NSObject>()) { }

    public TValue this[nuint index]
    {
        get => (TValue)(object)Items[checked((int)index)];
        set => Items[checked((int)index)] = (NSObject)(object)value;
    }

    public void Add(TValue obj) => base.Add((NSObject)(object)obj);
    public void AddObjects(params TValue[] objects) => base.AddObjects(objects.Cast<NSObject>().ToArray());
    public void Insert(TValue obj, nint atIndex) => base.Insert((NSObject)(object)obj, atIndex);
    public void InsertObjects(TValue[] objects, NSIndexSet atIndexes) => base.InsertObjects(objects.Cast<NSObject>().ToArray(), atIndexes);
    public void ReplaceObject(nint index, TValue withObject) => base.ReplaceObject(index, (NSObject)(object)withObject);
    public bool Contains(TValue obj) => Items.Contains((NSObject)(object)obj);
    public nuint IndexOf(TValue obj) => base.IndexOf((NSObject)(object)obj);
    public void Remove(TValue obj) => base.Remove((NSObject)(object)obj);

    public new IEnumerator<TValue> GetEnumerator() => Items.Cast<TValue>().ToList().GetEnumerator();
    IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => GetEnumerator();
}

public class NSSet : NSObject, IEnumerable<NSObject>
{
    internal readonly HashSet<NSObject> Items;

    public NSSet() => Items = [];
    public NSSet(params NSObject[] objs) => Items = [.. objs];
    public NSSet(params string[] strs) => Items = [.. strs.Select(s => (NSObject)new NSString(s))];
    public NSSet(NSArray array) => Items = [.. array.Items];

    public static NSSet MakeNSObjectSet<T>(T[] values) where T : class, INativeObject => new(values.Cast<NSObject>().ToArray());

    public nuint Count => (nuint)Items.Count;
    public NSObject? AnyObject => Items.FirstOrDefault();
    public bool Contains(NSObject obj) => Items.Contains(obj);
    public bool Contains(object obj) => FromObject(obj) is { } o && Items.Contains(o);
    public T[] ToArray<T>() where T : class, INativeObject => Items.Cast<T>().ToArray();

    public IEnumerator<NSObject> GetEnumerator() => Items.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class NSDictionary : NSObject, IEnumerable<KeyValuePair<NSObject, NSObject>>
{
    internal readonly Dictionary<NSObject, NSObject> Items = [];

    public NSDictionary() { }

    /// <summary>Keys and values in turn: key, value, key, value…</summary>
    public NSDictionary(object first, object second, params object[] args)
    {
        var all = new[] { first, second }.Concat(args).ToArray();
        for (var i = 0; i + 1 < all.Length; i += 2)
            Items[FromObject(all[i])!] = FromObject(all[i + 1]) ?? NSNull.Null;
    }

    public NSDictionary(NSObject first, NSObject second, params NSObject[] args) : this((object)first, second, args.Cast<object>().ToArray()) { }

    /// <summary>
    /// Lengths are not checked here: extra objects are dropped, and too few objects raise an
    /// IndexOutOfRangeException, whereas Xamarin.Mac throws an ArgumentException when the lengths
    /// differ.
    /// </summary>
    public static NSDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
    {
        var d = new NSDictionary();
        for (var i = 0; i < keys.Length; i++)
            d.Items[keys[i]] = objects[i];
        return d;
    }

    public static NSDictionary FromObjectAndKey(NSObject obj, NSObject key) => FromObjectsAndKeys([obj], [key]);

    public nuint Count => (nuint)Items.Count;
    public NSObject[] Keys => Items.Keys.ToArray();
    public NSObject[] Values => Items.Values.ToArray();
    public bool ContainsKey(NSObject key) => Items.ContainsKey(key);
    public NSObject? ObjectForKey(NSObject key) => Items.TryGetValue(key, out var v) ? v : null;

    public virtual NSObject? this[NSObject key]
    {
        get => ObjectForKey(key);
        set => throw new NotSupportedException("An NSDictionary is immutable.");
    }

    public virtual NSObject? this[NSString key]
    {
        get => ObjectForKey(key);
        set => this[(NSObject)key] = value;
    }

    public virtual NSObject? this[string key]
    {
        get => ObjectForKey(new NSString(key));
        set => this[(NSObject)new NSString(key)] = value;
    }

    /// <summary>Key-value coding on a dictionary answers the object under the key.</summary>
    public override NSObject? ValueForKey(NSString key) => ObjectForKey(key);

    public IEnumerator<KeyValuePair<NSObject, NSObject>> GetEnumerator() => Items.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class NSDictionary<TKey, TValue> : NSDictionary where TKey : class, INativeObject where TValue : class, INativeObject
{
    public NSDictionary() { }
    public NSDictionary(TKey key, TValue value) => Items[(NSObject)(object)key] = (NSObject)(object)value;
    public NSDictionary(TKey[] keys, TValue[] values)
    {
        for (var i = 0; i < keys.Length; i++)
            Items[(NSObject)(object)keys[i]] = (NSObject)(object)values[i];
    }
    public TValue? this[TKey key] => ObjectForKey((NSObject)(object)key) as TValue;
}

public class NSMutableDictionary : NSDictionary
{
    public NSMutableDictionary() { }

    public override NSObject? this[NSObject key]
    {
        get => ObjectForKey(key);
        set
        {
            if (value is null) Items.Remove(key);
            else Items[key] = value;
        }
    }

    public void Add(NSObject key, NSObject value) => this[key] = value;
    public void Remove(NSObject key) => Items.Remove(key);
    public void Clear() => Items.Clear();
    public override void SetValueForKey(NSObject? value, NSString key) => this[key] = value;
}

public class NSIndexSet : NSObject, IEnumerable<nuint>
{
    public static readonly nuint NotFound = (nuint)nint.MaxValue;
    internal readonly SortedSet<nuint> Indexes = [];

    public NSIndexSet() { }
    public NSIndexSet(nuint value) => Indexes.Add(value);
    public NSIndexSet(nint value) => Indexes.Add((nuint)value);
    public NSIndexSet(int value) => Indexes.Add((nuint)value);
    public NSIndexSet(NSIndexSet other) => Indexes.UnionWith(other.Indexes);

    public static NSIndexSet FromIndex(nint value) => new(value);
    public static NSIndexSet FromNSRange(NSRange indexRange)
    {
        var set = new NSIndexSet();
        for (nint i = 0; i < indexRange.Length; i++)
            set.Indexes.Add((nuint)(indexRange.Location + i));
        return set;
    }
    public static NSIndexSet FromArray(nuint[] items)
    {
        var set = new NSIndexSet();
        set.Indexes.UnionWith(items);
        return set;
    }
    public static NSIndexSet FromArray(int[] items) => FromArray(items.Select(i => (nuint)i).ToArray());

    public nuint Count => (nuint)Indexes.Count;
    public nuint FirstIndex => Indexes.Count == 0 ? NotFound : Indexes.Min;
    public nuint LastIndex => Indexes.Count == 0 ? NotFound : Indexes.Max;
    public bool Contains(nuint index) => Indexes.Contains(index);
    public bool Contains(NSIndexSet indexes) => indexes.Indexes.IsSubsetOf(Indexes);
    public nuint[] ToArray() => Indexes.ToArray();
    public void EnumerateIndexes(EnumerateIndexSetCallback enumerator) => EnumerateIndexes(0, enumerator);

    public void EnumerateIndexes(NSEnumerationOptions opts, EnumerateIndexSetCallback enumerator)
    {
        var stop = false;
        foreach (var i in opts.HasFlag(NSEnumerationOptions.Reverse) ? Indexes.Reverse().ToArray() : Indexes.ToArray())
        {
            enumerator(i, ref stop);
            if (stop) break;
        }
    }

    public override bool IsEqual(NSObject? anObject) => anObject is NSIndexSet s && s.Indexes.SetEquals(Indexes);
    public override int GetHashCode() => Indexes.Count;
    /// <summary>
    /// Gives the indexes in the form "[1,3]", not Foundation's description with the set's address,
    /// its count and its ranges.
    /// </summary>
    public override string Description => "[" + string.Join(",", Indexes) + "]";

    public IEnumerator<nuint> GetEnumerator() => Indexes.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public delegate void EnumerateIndexSetCallback(nuint idx, ref bool stop);

public class NSMutableIndexSet : NSIndexSet
{
    public NSMutableIndexSet() { }
    public NSMutableIndexSet(nuint index) : base(index) { }
    public NSMutableIndexSet(NSIndexSet other) : base(other) { }

    public void Add(nuint index) => Indexes.Add(index);
    public void Add(NSIndexSet other) => Indexes.UnionWith(other.Indexes);
    public void Remove(nuint index) => Indexes.Remove(index);
    public void Remove(NSIndexSet other) => Indexes.ExceptWith(other.Indexes);
    public void Clear() => Indexes.Clear();
}

public class NSSortDescriptor : NSObject
{
    public NSSortDescriptor(string key, bool ascending)
    {
        Key = key;
        Ascending = ascending;
    }

    public string Key { get; }
    public bool Ascending { get; }

    internal static int Compare(NSSortDescriptor[] descriptors, NSObject a, NSObject b)
    {
        foreach (var d in descriptors)
        {
            var va = a.ValueForKeyPath((NSString)d.Key);
            var vb = b.ValueForKeyPath((NSString)d.Key);
            // A nil value sorts first. Any pair other than two numbers is compared by the ordinal
            // order of its ToString text, rather than by sending compare: to the first value as
            // Foundation does.
            var c = (va, vb) switch
            {
                (null, null) => 0,
                (null, _) => -1,
                (_, null) => 1,
                (NSNumber x, NSNumber y) => x.CompareTo(y),
                _ => string.CompareOrdinal(va.ToString(), vb.ToString()),
            };
            if (c != 0) return d.Ascending ? c : -c;
        }
        return 0;
    }
}
