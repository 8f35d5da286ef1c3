// Stand-in for Xamarin.Mac's Foundation value classes: NSString, NSNumber, NSValue, NSNull, NSData, NSUrl,
// NSError, NSRange, NSCoder, NSThread, NSBundle, NSNotification(Center), NSValueTransformer.
using System.Globalization;
using System.Runtime.InteropServices;
using CoreGraphics;
using ObjCRuntime;

namespace Foundation;

public class NSString : NSObject, IComparable<NSString>
{
    readonly string value;

    public NSString() : this(string.Empty) { }
    public NSString(string str) => value = str ?? throw new ArgumentNullException(nameof(str));

    public static readonly NSString Empty = new(string.Empty);

    public nint Length => value.Length;

    // Both ways implicit, as the project's calls use them; comparing with a string compares the text.
    public static implicit operator NSString?(string? str) => str is null ? null : new NSString(str);
    public static implicit operator string?(NSString? str) => str?.value;

    public override bool IsEqual(NSObject? anObject) => anObject is NSString s && s.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public override string Description => value;
    public override string ToString() => value;
    public int CompareTo(NSString? other) => string.CompareOrdinal(value, other?.value);
    /// <summary>
    /// Always gives null here, while Xamarin.Mac returns the text of the native string the handle
    /// refers to.
    /// </summary>
    public static string? FromHandle(NativeHandle handle) => null;
}

public class NSNumber : NSObject, IComparable<NSNumber>
{
    internal readonly object Value;

    internal NSNumber(object value) => Value = value is NFloat f ? f.Value : value;
    public NSNumber(bool value) : this((object)value) { }
    public NSNumber(int value) : this((object)value) { }
    public NSNumber(uint value) : this((object)value) { }
    public NSNumber(long value) : this((object)value) { }
    public NSNumber(ulong value) : this((object)value) { }
    public NSNumber(float value) : this((object)value) { }
    public NSNumber(double value) : this((object)value) { }
    public NSNumber(nint value) : this((object)(long)value) { }
    public NSNumber(nuint value) : this((object)(ulong)value) { }
    public NSNumber(NFloat value) : this((object)value.Value) { }

    /// <summary>
    /// Convert.ChangeType rounds to the nearest integer, with ties to even. A stored 2.7 therefore
    /// gives an Int32Value of 3 here, where Foundation truncates it to 2.
    /// </summary>
    T As<T>() => (T)Convert.ChangeType(Value, typeof(T), CultureInfo.InvariantCulture);

    public bool BoolValue => As<bool>();
    public byte ByteValue => As<byte>();
    public short Int16Value => As<short>();
    public int Int32Value => As<int>();
    public uint UInt32Value => As<uint>();
    public long Int64Value => As<long>();
    public ulong UInt64Value => As<ulong>();
    public float FloatValue => As<float>();
    public double DoubleValue => As<double>();
    public nint NIntValue => (nint)As<long>();
    public nuint NUIntValue => (nuint)As<ulong>();
    public NFloat NFloatValue => new(As<double>());
    public string StringValue => Convert.ToString(Value is bool b ? (b ? 1 : 0) : Value, CultureInfo.InvariantCulture)!;

    public static NSNumber FromBoolean(bool value) => new(value);
    public static NSNumber FromInt32(int value) => new(value);
    public static NSNumber FromUInt32(uint value) => new(value);
    public static NSNumber FromInt64(long value) => new(value);
    public static NSNumber FromFloat(float value) => new(value);
    public static NSNumber FromDouble(double value) => new(value);
    public static NSNumber FromNInt(nint value) => new(value);
    public static NSNumber FromNUInt(nuint value) => new(value);
    public static NSNumber FromNFloat(NFloat value) => new(value);

    public static implicit operator NSNumber(bool value) => new(value);
    public static implicit operator NSNumber(int value) => new(value);
    public static implicit operator NSNumber(uint value) => new(value);
    public static implicit operator NSNumber(long value) => new(value);
    public static implicit operator NSNumber(ulong value) => new(value);
    public static implicit operator NSNumber(float value) => new(value);
    public static implicit operator NSNumber(double value) => new(value);
    public static implicit operator NSNumber(nint value) => new(value);
    public static implicit operator NSNumber(nuint value) => new(value);
    public static implicit operator NSNumber(NFloat value) => new(value);
    public static explicit operator bool(NSNumber source) => source.BoolValue;
    public static explicit operator int(NSNumber source) => source.Int32Value;
    public static explicit operator uint(NSNumber source) => source.UInt32Value;
    public static explicit operator long(NSNumber source) => source.Int64Value;
    public static explicit operator ulong(NSNumber source) => source.UInt64Value;
    public static explicit operator float(NSNumber source) => source.FloatValue;
    public static explicit operator double(NSNumber source) => source.DoubleValue;
    public static explicit operator nint(NSNumber source) => source.NIntValue;
    public static explicit operator nuint(NSNumber source) => source.NUIntValue;
    public static explicit operator NFloat(NSNumber source) => source.NFloatValue;

    public int CompareTo(NSNumber? other) => other is null ? 1 : DoubleValue.CompareTo(other.DoubleValue);
    public override bool IsEqual(NSObject? anObject) => anObject is NSNumber n && (Value.Equals(n.Value) || DoubleValue == n.DoubleValue);
    public override int GetHashCode() => DoubleValue.GetHashCode();
    public override string Description => StringValue;
}

public class NSValue : NSObject
{
    internal readonly object Value;
    internal NSValue(object value) => Value = value;

    public static NSValue FromCGRect(CGRect rect) => new(rect);
    public static NSValue FromCGSize(CGSize size) => new(size);
    public static NSValue FromCGPoint(CGPoint point) => new(point);
    public CGRect CGRectValue => (CGRect)Value;
    public CGSize CGSizeValue => (CGSize)Value;
    public CGPoint CGPointValue => (CGPoint)Value;
    public override bool IsEqual(NSObject? anObject) => anObject is NSValue v && Value.Equals(v.Value);
    public override int GetHashCode() => Value.GetHashCode();
    public override string Description => Value.ToString()!;
}

public sealed class NSNull : NSObject
{
    public static readonly NSNull Null = new();
    NSNull() { }
    public override string Description => "<null>";
}

public class NSData : NSObject
{
    readonly byte[] bytes;
    NSData(byte[] bytes) => this.bytes = bytes;

    public static NSData FromArray(byte[] buffer) => new((byte[])buffer.Clone());
    public static NSData? FromFile(string path) => File.Exists(path) ? new NSData(File.ReadAllBytes(path)) : null;
    public static NSData FromString(string s) => new(System.Text.Encoding.UTF8.GetBytes(s));
    public static NSData FromStream(Stream stream)
    {
        using var ms = new MemoryStream();
        stream.CopyTo(ms);
        return new NSData(ms.ToArray());
    }

    public nuint Length => (nuint)bytes.Length;
    public byte[] ToArray() => (byte[])bytes.Clone();
    public Stream AsStream() => new MemoryStream(bytes, writable: false);
    /// <summary>
    /// auxiliaryFile is ignored and the bytes are written straight to the file. A failed write
    /// throws from File.WriteAllBytes instead of giving false as Foundation does.
    /// </summary>
    public bool Save(string file, bool auxiliaryFile)
    {
        File.WriteAllBytes(file, bytes);
        return true;
    }
    public override string ToString() => System.Text.Encoding.UTF8.GetString(bytes);
}

public struct NSRange
{
    public nint Location;
    public nint Length;
    public NSRange(nint start, nint len)
    {
        Location = start;
        Length = len;
    }
    public override string ToString() => $"[Location={Location},Length={Length}]";
}

public class NSUrl : NSObject
{
    public static readonly NSString PathKey = new("_NSURLPathKey");
    readonly Uri uri;

    public NSUrl(string urlString) => uri = new Uri(urlString, UriKind.RelativeOrAbsolute);
    NSUrl(Uri uri) => this.uri = uri;

    public static NSUrl FromFilename(string path) => new(new Uri(System.IO.Path.GetFullPath(path)));
    public static NSUrl? FromString(string s) => Uri.TryCreate(s, UriKind.RelativeOrAbsolute, out var u) ? new NSUrl(u) : null;
    /// <summary>
    /// isDir and relativeToUrl are ignored: the path is made absolute against the current
    /// directory, not against the given base URL.
    /// </summary>
    public static NSUrl CreateFileUrl(string path, bool isDir, NSUrl? relativeToUrl) => FromFilename(path);

    public bool IsFileUrl => uri.IsAbsoluteUri && uri.IsFile;
    public string? Path => uri.IsAbsoluteUri ? (uri.IsFile ? uri.LocalPath : Uri.UnescapeDataString(uri.AbsolutePath)) : uri.OriginalString;
    public string? RelativePath => Path;
    public string AbsoluteString => uri.IsAbsoluteUri ? uri.AbsoluteUri : uri.OriginalString;
    public string? Host => uri.IsAbsoluteUri ? uri.Host : null;
    public string? Scheme => uri.IsAbsoluteUri ? uri.Scheme : null;
    public string? LastPathComponent => System.IO.Path.GetFileName(Path?.TrimEnd('/'));
    public string? PathExtension => System.IO.Path.GetExtension(Path)?.TrimStart('.');
    public NSUrl RemoveLastPathComponent() =>
        new(new Uri(uri, uri.AbsolutePath.EndsWith('/') ? ".." : "."));

    /// <summary>
    /// Only the path key of a file URL is answered. Every other resource key gives false here,
    /// though Foundation serves many more.
    /// </summary>
    public bool TryGetResource(NSString key, out NSObject? value)
    {
        value = key == PathKey && IsFileUrl ? new NSString(Path!) : null;
        return value is not null;
    }

    public override bool IsEqual(NSObject? anObject) => anObject is NSUrl u && u.AbsoluteString == AbsoluteString;
    public override int GetHashCode() => AbsoluteString.GetHashCode();
    public override string Description => AbsoluteString;
    public static bool operator ==(NSUrl? a, NSUrl? b) => a is null ? b is null : a.IsEqual(b);
    public static bool operator !=(NSUrl? a, NSUrl? b) => !(a == b);
}

public class NSError : NSObject
{
    public static readonly NSString LocalizedDescriptionKey = new("NSLocalizedDescription");
    public static readonly NSString OsStatusErrorDomain = new("NSOSStatusErrorDomain");
    public static readonly NSString CocoaErrorDomain = new("NSCocoaErrorDomain");

    public NSError() : this(CocoaErrorDomain, 0) { }
    public NSError(NSString domain, nint code) : this(domain, code, null) { }
    public NSError(NSString domain, nint code, NSDictionary? userInfo)
    {
        Domain = (string)domain!;
        Code = code;
        UserInfo = userInfo ?? new NSDictionary();
    }

    public static NSError FromDomain(NSString domain, nint code, NSDictionary? userInfo = null) => new(domain, code, userInfo);

    public string Domain { get; }
    public nint Code { get; }
    public NSDictionary UserInfo { get; }
    public string LocalizedDescription => UserInfo[LocalizedDescriptionKey]?.ToString() ?? $"The operation couldn’t be completed. ({Domain} error {Code}.)";
    public override string Description => LocalizedDescription;
}

/// <summary>
/// Has no encoding or decoding members, unlike Foundation's coder.
/// </summary>
public class NSCoder : NSObject
{
}

public class NSThread : NSObject
{
    public static bool IsMain => MainQueue.IsMain;
    /// <summary>
    /// Gives a new object on each call, while Foundation gives the same object for the same thread.
    /// </summary>
    public static NSThread Current => new();
    public bool IsMainThread => MainQueue.IsMain;
}

public class NSBundle : NSObject
{
    /// <summary>
    /// The directory the program runs from, rather than an application bundle.
    /// </summary>
    public static NSBundle MainBundle { get; } = new(AppContext.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar));
    readonly string path;
    NSBundle(string path) => this.path = path;

    /// <summary>
    /// Always the main bundle, while Foundation gives the bundle that holds the class.
    /// </summary>
    public static NSBundle FromClass(Class c) => MainBundle;
    public static NSBundle? FromPath(string path) => Directory.Exists(path) ? new NSBundle(path) : null;

    public string BundlePath => path;
    /// <summary>
    /// The bundle folder itself, while Foundation gives an application bundle's Contents/Resources
    /// folder.
    /// </summary>
    public string ResourcePath => path;
    /// <summary>
    /// Taken from the entry assembly's name, not from a CFBundleIdentifier in Info.plist as in
    /// Foundation.
    /// </summary>
    public string? BundleIdentifier => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name;
    /// <summary>
    /// Always empty, unlike Foundation's dictionary read from Info.plist.
    /// </summary>
    public NSDictionary InfoDictionary => new();
    /// <summary>
    /// Answers only the version, name and executable keys, from the entry assembly, where
    /// Foundation reads Info.plist. The version falls back to 1.0 when the assembly gives none.
    /// </summary>
    public NSObject? ObjectForInfoDictionary(string key) => key switch
    {
        "CFBundleShortVersionString" or "CFBundleVersion" => new NSString(System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0"),
        "CFBundleName" or "CFBundleExecutable" => BundleIdentifier is { } n ? new NSString(n) : null,
        _ => null,
    };
    public string? PathForResource(string name, string? ofType)
    {
        var file = System.IO.Path.Combine(path, string.IsNullOrEmpty(ofType) ? name : name + "." + ofType);
        return File.Exists(file) ? file : null;
    }

    /// <summary>Loads a nib: in place of the missing nib file the stand-in makes its objects (AppKit's NibLoader).</summary>
    public bool LoadNibNamed(string nibName, NSObject? owner, out NSArray topLevelObjects)
    {
        topLevelObjects = AppKit.NibLoader.Load(nibName, owner);
        return true;
    }
}

public class NSNotification : NSObject
{
    public NSNotification(string name, NSObject? obj, NSDictionary? userInfo)
    {
        Name = name;
        Object = obj;
        UserInfo = userInfo;
    }

    public string Name { get; }
    public NSObject? Object { get; }
    public NSDictionary? UserInfo { get; }
}

public class NSNotificationEventArgs(NSNotification notification) : EventArgs
{
    public NSNotification Notification { get; } = notification;
}

public class NSNotificationCenter : NSObject
{
    public static NSNotificationCenter DefaultCenter { get; } = new();
    readonly List<Observer> observers = [];

    /// <summary>An observation; disposing it removes it.</summary>
    sealed class Observer(NSNotificationCenter center, string? name, NSObject? from, Action<NSNotification> handler) : NSObject
    {
        public readonly string? Name = name;
        public readonly NSObject? From = from;
        public readonly Action<NSNotification> Handler = handler;
        protected override void Dispose(bool disposing) => center.RemoveObserver(this);
    }

    public NSObject AddObserver(NSString? aName, Action<NSNotification> notify, NSObject? fromObject)
    {
        var o = new Observer(this, (string?)aName, fromObject, notify);
        lock (observers) observers.Add(o);
        return o;
    }

    public NSObject AddObserver(NSString? aName, Action<NSNotification> notify) => AddObserver(aName, notify, null);

    public void RemoveObserver(NSObject observer)
    {
        lock (observers) observers.RemoveAll(o => o == observer);
    }

    public void PostNotification(NSNotification notification)
    {
        Observer[] targets;
        lock (observers)
            targets = observers.Where(o => (o.Name is null || o.Name == notification.Name) && (o.From is null || o.From == notification.Object)).ToArray();
        foreach (var o in targets)
            o.Handler(notification);
    }

    public void PostNotificationName(string aName, NSObject? anObject, NSDictionary? aUserInfo = null) =>
        PostNotification(new NSNotification(aName, anObject, aUserInfo));
}

public class NSValueTransformer : NSObject
{
    public static readonly NSString BooleanTransformerName = new("NSNegateBoolean");
    public static readonly NSString IsNilTransformerName = new("NSIsNil");
    public static readonly NSString IsNotNilTransformerName = new("NSIsNotNil");
    static readonly Dictionary<string, NSValueTransformer> named = new()
    {
        ["NSNegateBoolean"] = new Builtin(v => new NSNumber(!(v is NSNumber n && n.BoolValue)), reversible: true),
        ["NSIsNil"] = new Builtin(v => new NSNumber(v is null or NSNull), reversible: false),
        ["NSIsNotNil"] = new Builtin(v => new NSNumber(v is not null and not NSNull), reversible: false),
    };

    public NSValueTransformer() { }
    protected internal NSValueTransformer(NativeHandle handle) : base(handle) { }

    public virtual NSObject? TransformedValue(NSObject? value) => value;
    public virtual NSObject? ReverseTransformedValue(NSObject? value) =>
        AllowsReverseTransformation ? TransformedValue(value) : throw new ObjCException("NSInternalInconsistencyException", $"{GetType().Name} does not allow reverse transformation.");
    public virtual bool AllowsReverseTransformation => false;

    /// <summary>The transformer set under the name, or else a new instance of the class registered under it.</summary>
    public static NSValueTransformer? GetValueTransformer(string name)
    {
        lock (named)
        {
            if (named.TryGetValue(name, out var t)) return t;
            var type = Registrar.FindType(name);
            if (type is null || !typeof(NSValueTransformer).IsAssignableFrom(type)) return null;
            return named[name] = (NSValueTransformer)Activator.CreateInstance(type, nonPublic: true)!;
        }
    }

    public static void SetValueTransformer(NSValueTransformer? transformer, string name)
    {
        lock (named)
        {
            if (transformer is null) named.Remove(name);
            else named[name] = transformer;
        }
    }

    sealed class Builtin(Func<NSObject?, NSObject> transform, bool reversible) : NSValueTransformer
    {
        public override NSObject? TransformedValue(NSObject? value) => transform(value);
        public override bool AllowsReverseTransformation => reversible;
    }
}

public class NSAttributedString : NSObject
{
    public NSAttributedString() : this(string.Empty) { }
    public NSAttributedString(string str) => Value = str;
    public NSAttributedString(string str, NSDictionary? attributes) : this(str) => Attributes = attributes;
    public NSAttributedString(string str, AppKit.NSStringAttributes? attributes) : this(str, attributes?.Dictionary) { }

    /// <summary>A string of the attachment character that holds the attachment.</summary>
    public static NSAttributedString FromAttachment(AppKit.NSTextAttachment attachment) =>
        new("\uFFFC", new NSDictionary(AppKit.NSStringAttributeKey.Attachment, attachment));

    /// <summary>
    /// Set only at construction and applied to the whole text, where Foundation keeps attributes
    /// per range.
    /// </summary>
    internal NSDictionary? Attributes { get; }

    public string Value { get; protected set; }
    public nint Length => Value.Length;
    public override string Description => Value;
    public override bool IsEqual(NSObject? anObject) => anObject is NSAttributedString s && s.Value == Value;
    public override int GetHashCode() => Value.GetHashCode();
}

public class NSMutableAttributedString : NSAttributedString
{
    public NSMutableAttributedString() { }
    public NSMutableAttributedString(string str) : base(str) { }
    public NSMutableAttributedString(string str, NSDictionary? attributes) : base(str, attributes) { }
    public NSMutableAttributedString(NSAttributedString attrStr) : base(attrStr.Value, attrStr.Attributes) { }

    /// <summary>
    /// Only the text is appended: the appended string's attributes are dropped, while Foundation
    /// keeps them over the added range.
    /// </summary>
    public void Append(NSAttributedString attrString) => SetString(new NSAttributedString(Value + attrString.Value));
    public virtual void SetString(NSAttributedString attrString) => Value = attrString.Value;
    public void Replace(NSRange range, string newValue) =>
        SetString(new NSAttributedString(Value.Remove((int)range.Location, (int)range.Length).Insert((int)range.Location, newValue)));
    /// <summary>
    /// Does nothing here, so no attribute is recorded, unlike Foundation, which sets it over the
    /// range.
    /// </summary>
    public void AddAttribute(NSString attributeName, NSObject value, NSRange range) { }
    public void BeginEditing() { }
    public void EndEditing() { }
}
