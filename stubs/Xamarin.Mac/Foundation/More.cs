// Stand-in for more of Xamarin.Mac's Foundation as the Mac UI calls it: index paths, number formatters, the
// keyed archiver (for the values the project puts on the pasteboard), and enumeration options.
using System.Globalization;
using System.Text;
using ObjCRuntime;

namespace Foundation;

public class NSIndexPath : NSObject
{
    readonly nint[] indexes;
    NSIndexPath(nint[] indexes) => this.indexes = indexes;

    public static NSIndexPath FromItemSection(nint item, nint section) => new([section, item]);
    public static NSIndexPath Create(params nint[] indexes) => new((nint[])indexes.Clone());

    public nint Length => indexes.Length;
    public nint Section => indexes.Length > 0 ? indexes[0] : 0;
    public nint Item => indexes.Length > 1 ? indexes[1] : 0;
    public nint IndexAtPosition(nint position) => indexes[position];

    public override bool IsEqual(NSObject? anObject) => anObject is NSIndexPath p && p.indexes.SequenceEqual(indexes);
    public override int GetHashCode() => indexes.Aggregate(0, (h, i) => HashCode.Combine(h, i));
    public override string Description => "{" + string.Join(", ", indexes) + "}";
}

[Flags]
public enum NSEnumerationOptions : ulong { SortConcurrent = 1, Reverse = 2 }

public class NSFormatter : NSObject
{
    public NSFormatter() { }
    protected internal NSFormatter(NativeHandle handle) : base(handle) { }
    public virtual string? StringFor(NSObject? value) => value?.ToString();
}

public enum NSNumberFormatterStyle : ulong { None = 0, Decimal = 1, Currency = 2, Percent = 3, Scientific = 4, SpellOut = 5 }

/// <summary>Formats numbers as text and reads them back, with the formatter's bounds and fraction digits.</summary>
public class NSNumberFormatter : NSFormatter
{
    public NSNumberFormatter() { }
    /// <summary>
    /// The coder is ignored, so every setting keeps its default, whereas Foundation reads the
    /// archived settings.
    /// </summary>
    public NSNumberFormatter(NSCoder coder) { }
    protected internal NSNumberFormatter(NativeHandle handle) : base(handle) { }

    public NSNumberFormatterStyle NumberStyle { get; set; }
    public NSNumber? Minimum { get; set; }
    public NSNumber? Maximum { get; set; }
    public nint MinimumFractionDigits { get; set; }
    public nint MaximumFractionDigits { get; set; }
    public nint MinimumIntegerDigits { get; set; }
    public bool AllowsFloats { get; set; } = true;
    public bool UsesGroupingSeparator { get; set; }
    public NSLocale? Locale { get; set; }

    CultureInfo Culture => Locale?.Culture ?? CultureInfo.InvariantCulture;

    public string? StringFromNumber(NSNumber number)
    {
        var value = number.DoubleValue;
        var pattern = new string('0', (int)Math.Max(1, MinimumIntegerDigits))
            + (MaximumFractionDigits > 0 && NumberStyle != NSNumberFormatterStyle.None
                ? "." + new string('0', (int)MinimumFractionDigits) + new string('#', (int)Math.Max(0, MaximumFractionDigits - MinimumFractionDigits))
                : "");
        if (UsesGroupingSeparator) pattern = "#," + pattern;
        // Currency, Scientific and SpellOut give plain digits here, while Foundation adds a
        // currency symbol, an exponent or spelled-out words.
        return NumberStyle == NSNumberFormatterStyle.Percent ? (value * 100).ToString(pattern, Culture) + "%" : value.ToString(pattern, Culture);
    }

    /// <summary>The number a text gives, or null when it is not a number or lies outside the bounds.</summary>
    public NSNumber? NumberFromString(string text)
    {
        if (!double.TryParse(text?.Trim().TrimEnd('%'), NumberStyles.Float | NumberStyles.AllowThousands, Culture, out var value)) return null;
        if (NumberStyle == NSNumberFormatterStyle.Percent && text!.Trim().EndsWith('%')) value /= 100;
        if (!AllowsFloats && value != Math.Floor(value)) return null;
        if (Minimum is { } min && value < min.DoubleValue) return null;
        if (Maximum is { } max && value > max.DoubleValue) return null;
        return value == Math.Floor(value) && Math.Abs(value) < long.MaxValue ? new NSNumber((long)value) : new NSNumber(value);
    }

    public override string? StringFor(NSObject? value) => value is NSNumber n ? StringFromNumber(n) : value?.ToString();
}

public class NSLocale : NSObject
{
    internal readonly CultureInfo Culture;
    public NSLocale(string identifier) => Culture = CultureInfo.GetCultureInfo(identifier.Replace('_', '-'));
    public static NSLocale CurrentLocale => new(CultureInfo.CurrentCulture.Name);
    public string Identifier => Culture.Name.Replace('-', '_');
}

/// <summary>Archives the property-list values the project archives (strings, numbers, data) into bytes
/// and back.</summary>
public class NSKeyedArchiver : NSObject
{
    internal const string Magic = "NSKeyedArchive\n";

    /// <summary>
    /// Foundation writes a binary property-list archive. This writes a text header, the kind and
    /// the value, ignores requiringSecureCoding, and fails for any class but NSString, NSNumber and
    /// NSData.
    /// </summary>
    public static NSData? GetArchivedData(NSObject obj, bool requiringSecureCoding, out NSError? error)
    {
        error = null;
        var (kind, text) = obj switch
        {
            NSString s => ("NSString", (string)s!),
            NSNumber n => ("NSNumber", n.Value is bool b ? (b ? "true" : "false") : Convert.ToString(n.Value, CultureInfo.InvariantCulture)!),
            NSData d => ("NSData", Convert.ToBase64String(d.ToArray())),
            _ => (null, null),
        };
        if (kind is null)
        {
            error = new NSError(NSError.CocoaErrorDomain, 4866, new NSDictionary(NSError.LocalizedDescriptionKey, new NSString($"{obj.GetType().Name} cannot be archived.")));
            return null;
        }
        return NSData.FromArray(Encoding.UTF8.GetBytes(Magic + kind + "\n" + text));
    }
}

public class NSKeyedUnarchiver : NSObject
{
    public static NSObject? GetUnarchivedObject(Class cls, NSData? data, out NSError? error)
    {
        error = null;
        var text = data is null ? string.Empty : Encoding.UTF8.GetString(data.ToArray());
        var parts = text.StartsWith(NSKeyedArchiver.Magic) ? text[NSKeyedArchiver.Magic.Length..].Split('\n', 2) : [];
        // Only this stub's own text format is read, not Foundation archives. Numbers other than
        // booleans come back holding a double, whatever type was archived.
        NSObject? value = parts.Length == 2 ? parts[0] switch
        {
            "NSString" => new NSString(parts[1]),
            "NSNumber" => parts[1] is "true" or "false" ? new NSNumber(parts[1] == "true") : new NSNumber(double.Parse(parts[1], CultureInfo.InvariantCulture)),
            "NSData" => NSData.FromArray(Convert.FromBase64String(parts[1])),
            _ => null,
        } : null;
        if (value is null || !cls.Type.IsInstanceOfType(value))
        {
            error = new NSError(NSError.CocoaErrorDomain, 4864, new NSDictionary(NSError.LocalizedDescriptionKey, new NSString("The data couldn’t be read because it isn’t in the correct format.")));
            return null;
        }
        return value;
    }
}
