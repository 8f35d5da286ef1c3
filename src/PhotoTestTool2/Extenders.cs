/*
 * Extension helpers shared across the tool: point and vector math, color conversions to ImageSharp
 * and Photoshop, and enum handling. The enum helpers read descriptions, map friendly names and
 * XmlEnum names both ways, and combine flags. Other helpers swap property-changed handlers, format
 * nested AggregateException messages, encode Base64, deep-clone through DataContract
 * serialization, choose a project's result format and test ordering. The enum helpers rely on
 * GetDeclaredName, so a value with several member names resolves to the first declared field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GeometryPrimitives;
using Photoshop;
using PhotoTestTool2.Serialization;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;
using RectangleF = System.Drawing.RectangleF;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2
{
    public static class VectorAndPointExtensions
    {
        /// <summary>
        /// Turns the vector by 45 degrees, one way when rot is positive and the other way
        /// otherwise, without normalising, so the length grows by √2; for example (1,0) with rot 1
        /// gives (1,-1).
        /// </summary>
        public static VectorD Rotate45(this VectorD p, int rot)
        {
            return (rot > 0) ? new VectorD(p.X + p.Y, -p.X + p.Y) : new VectorD(p.X - p.Y, p.X + p.Y);
        }

        public static double DistanceTo( this VectorD v, VectorD other)
        {
            double dx = (v.X - other.X);
            double dy = (v.Y - other.Y);
            return Math.Sqrt(dx * dx + dy * dy);
        }
        
        /// <summary>
        /// Differences are taken in int and the result comes back as a double; (0,0) to (3,4) gives
        /// 5.
        /// </summary>
        public static double DistanceTo( this Point p, Point other)
        {
            int dx = (p.X - other.X);
            int dy = (p.Y - other.Y);
            return Math.Sqrt(dx*dx + dy*dy);
        }

        public static double DistanceTo(this Point2D p, Point2D other)
        {
            Point2D v = p - other;
            return v.Length;
        }

        /// <summary>
        /// Adds the same amount to both coordinates, so (1,2).Add(3) gives (4,5).
        /// </summary>
        public static Point2D Add(this Point2D p, double val)
        {
            return new Point2D(p.X + val, p.Y + val);
        }

        /// <summary>
        /// Convert.ToSingle narrows each double to float, keeping about seven significant digits.
        /// </summary>
        public static PointF ToPointF(this Point2D p)
        {
            return new PointF(Convert.ToSingle(p.X), Convert.ToSingle(p.Y));
        }

        public static SixLabors.ImageSharp.PointF ToPointFImageSharp(this Point2D p)
        {
            return new SixLabors.ImageSharp.PointF(Convert.ToSingle(p.X), Convert.ToSingle(p.Y));
        }

        /// <summary>
        /// Alpha is carried over unchanged.
        /// </summary>
        public static SixLabors.ImageSharp.Color ToImageSharpColor(this Color color) =>
            SixLabors.ImageSharp.Color.FromRgba(color.R, color.G, color.B, color.A);

        /// <summary>
        /// The Photoshop color has no alpha channel, so color.A is dropped.
        /// </summary>
        public static RGBColor ToPsRgbColor(this Color color)
        {
            RGBColor result = PS.CreateRGBColor();
            result.Red = color.R;
            result.Green = color.G;
            result.Blue = color.B;
            return result;
        }

        /// <summary>
        /// Center is the top-left corner plus half the size; top-left (10,20) with size 100x40
        /// gives (60,40).
        /// </summary>
        public static Point2D GetCenter(this RectangleD r)
        {
            return new Point2D(r.TopLeft.X + r.Width * .5, r.TopLeft.Y + r.Height * .5);
        }

        public static PointF GetCenter(this RectangleF r)
        {
            return new PointF(r.X + r.Width * .5F, r.Y + r.Height * .5F);
        }
    }

    public static class RectangleExtensions
    {
        /// <summary>
        /// The tolerance is so small that only coordinates equal to within about 1e-100 compare as
        /// equal.
        /// </summary>
        const double Eps = 1e-100;

        /// <summary>
        /// All four edges must lie within Eps.
        /// </summary>
        public static bool ReallyEquals(this RectangleD a, RectangleD b)
        {
            return Math.Abs(a.Top - b.Top) < Eps && Math.Abs(a.Left - b.Left) < Eps && Math.Abs(a.Right - b.Right) < Eps && Math.Abs(a.Bottom - b.Bottom) < Eps;
        }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// 获取 <see cref="DescriptionAttribute"/> 属性指定的描述
        /// </summary>
        public static string GetDescription<T>(this T value) where T : Enum
        {
            var type = value.GetType();
            // The declared name finds the field that carries the attribute, even when the value
            // has aliases.
            var name = GetDeclaredName(value);
            if (name is not null)
            {
                var field = type.GetField(name);
                if (field != null)
                {
                    var attr = field.GetCustomAttribute<DescriptionAttribute>();
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            // Returns null when the value has no DescriptionAttribute, which lets GetFriendlyName
            // fall back to ToString.
            return null;
        }

        public static string GetFriendlyName<T>(this T value) where T : Enum => value.GetDescription() ?? value.ToString();

        public static T GetValueByFriendlyName<T>(this string friendlyName) where T : Enum => (T)GetValueByFriendlyName(typeof(T), friendlyName);

        /// <summary>
        /// Scans the values in Enum.GetValues order and returns the first whose friendly name
        /// matches exactly, case included; it throws KeyNotFoundException when none matches.
        /// </summary>
        public static Enum GetValueByFriendlyName(Type enumType, string friendlyName)
        {
            foreach (Enum value in Enum.GetValues(enumType))
            {
                if (value.GetFriendlyName() == friendlyName)
                {
                    return value;
                }
            }

            throw new KeyNotFoundException($"Can't get enum value by friendlyName. May be friendlyName={friendlyName} does not match enum type={enumType}");
        }

        /// <summary>
        /// Reads XmlEnumAttribute from the first declared member with this value; it returns null
        /// when the member has none.
        /// </summary>
        public static XmlEnumAttribute GetXmlEnumAttribute<T>(this T value) where T : Enum
        {
            MemberInfo memberInfo = value.GetType().GetMember(GetDeclaredName(value)).FirstOrDefault();
            if (memberInfo is null)
            {
                return null;
            }

            return memberInfo.GetCustomAttribute<XmlEnumAttribute>();
        }

        public static string ToXmlEnumString<T>(this T value) where T : Enum
        {
            // Format "G" gives flag combinations as comma-separated names such as "A, B", and
            // gives a value with no matching names as digits such as "8".
            string rawValue = value.ToString("G");
            Type valueType = value.GetType();

            // Each part is parsed back and mapped to its XmlEnum name or declared name; with A
            // carrying XmlEnum("a"), A|B becomes "a,B". A numeric part such as "8" has no field,
            // so it stays "8".
            var result = rawValue
                .Split(',')
                .Select(x => x.Trim())
                .Select(x => Enum.Parse(valueType, x))
                .Cast<T>()
                .Select(x => x.GetXmlEnumAttribute()?.Name ?? GetDeclaredName(x))
                .ToList();

            return string.Join(",", result);
        }

        // The name a value is declared under first: Enum.ToString may give another member naming the same value.
        private static string GetDeclaredName(Enum value) =>
            value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.GetValue(null)!.Equals(value))?.Name ?? value.ToString();

        /// <summary>
        /// Builds one lookup from XML names, alias names and numeric strings to values, then
        /// resolves stringValue. A non-flags enum takes one exact key, while a flags enum ORs
        /// comma-separated keys. If two values share one XML name, ToDictionary throws
        /// ArgumentException.
        /// </summary>
        public static bool TryParseXmlEnum(Type enumType, string stringValue, [NotNullWhen(true)] out Enum value)
        {
            if (!enumType.IsEnum)
            {
                throw new ArgumentException("Only Enum types supported", nameof(enumType));
            }

            value = null;
            // Distinct collapses aliases that share a value, so each value contributes one primary
            // key.
            var enumValues = Enum.GetValues(enumType).Cast<Enum>().Distinct().ToList();
            var xmlNamesToValue = enumValues.ToDictionary(x => x.GetXmlEnumAttribute()?.Name ?? x.ToString(), x => x);
            foreach (string name in Enum.GetNames(enumType))
            {
                // a member that names another's value: each of the value's names reads as that value
                var named = (Enum)Enum.Parse(enumType, name);
                // Only aliases whose ToString differs from their own name are added; TryAdd keeps
                // any key already present.
                if (named.ToString() != name)
                    xmlNamesToValue.TryAdd(name, named);
            }

            foreach (Enum enumVal in enumValues)
            {
                // Format "D" gives the numeric text, so "2" also parses to the value 2.
                string rawValue = enumVal.ToString("D");
                if (!xmlNamesToValue.TryAdd(rawValue, enumVal))
                {
                    // A numeric key that already names the same value is accepted; one that names
                    // a different value through XmlEnum is a configuration error.
                    if (!xmlNamesToValue[rawValue].Equals(enumVal))
                    {
                        throw new InvalidOperationException(
                            $"Conflicting enum configuration in {enumType.Name}: " +
                            $"enum numeric value '{rawValue}' maps to {enumVal} as direct enum value, " +
                            $"but also corresponds to {xmlNamesToValue[rawValue]} via XmlEnum attribute. " +
                            $"Please fix the XmlEnum attributes or enum numeric values to avoid conflicts.");
                    }
                }
            }

            if (!enumType.IsDefined(typeof(FlagsAttribute)))
            {
                // Lookup is exact and case-sensitive, and surrounding spaces are not trimmed.
                return xmlNamesToValue.TryGetValue(stringValue, out value);
            }

            // Parts are not trimmed, so input must use bare commas, as ToXmlEnumString writes; "a,
            // B" fails on " B".
            var elems = stringValue.Split(',');
            if (elems.Length == 0)
            {
                return false;
            }

            if (!xmlNamesToValue.TryGetValue(elems[0], out Enum result))
            {
                return false;
            }

            for (int i = 1; i < elems.Length; ++i)
            {
                if (!xmlNamesToValue.TryGetValue(elems[i], out var addVal))
                {
                    return false;
                }

                // Each later part is ORed into the running value; "1,4" gives 5.
                result = result.WithFlag(addVal);
            }

            value = result;
            return true;
        }

        /// <summary>
        /// On failure value stays default(T).
        /// </summary>
        public static bool TryParseXmlEnum<T>(string stringValue, out T value) where T : struct, Enum
        {
            value = default(T);
            if (!TryParseXmlEnum(typeof(T), stringValue, out Enum result))
            {
                return false;
            }

            value = (T)result;
            return true;
        }
        
        public static T WithFlag<T>(this T a, T b) where T : Enum
        {
            // An unsigned 64-bit enum goes through ulong so that values above long.MaxValue
            // convert; every other underlying type widens to long. For example, 1 with 4 gives 5.
            if (Enum.GetUnderlyingType(a.GetType()) == typeof(ulong))
            {
                return (T)Enum.ToObject(a.GetType(), Convert.ToUInt64(a) | Convert.ToUInt64(b));
            }
            
            return (T)Enum.ToObject(a.GetType(), Convert.ToInt64(a) | Convert.ToInt64(b));
        }

        public static T WithoutFlag<T>(this T a, T b) where T : Enum
        {
            if (Enum.GetUnderlyingType(a.GetType()) == typeof(ulong))
            {
                // Clears b's bits from a; 7 without 2 gives 5.
                return (T)Enum.ToObject(a.GetType(), Convert.ToUInt64(a) & ~Convert.ToUInt64(b));
            }
            
            return (T)Enum.ToObject(a.GetType(), Convert.ToInt64(a) & ~Convert.ToInt64(b));
        }
    }
    
    public static class NotifyPropertyChangedExtensions
    {
        /// <summary>
        /// Moves handler from the object in field to value. Unsubscribing before the assignment
        /// keeps the old object from still calling handler; either side may be null.
        /// </summary>
        public static void SetValueWithPropertyChangeEvent<T>(this INotifyPropertyChanged self, [NotNullIfNotNull("value")] ref T field,
            T value, PropertyChangedEventHandler handler) where T: INotifyPropertyChanged
        {
            field?.PropertyChanged -= handler;
            field = value;
            field?.PropertyChanged += handler;
        }
    }

    public static class AggregateExceptionExtensions
    {
        /// <summary>
        /// Writes a header, then one line per inner exception numbered from 0. Nested
        /// AggregateExceptions are formatted recursively, with their own header, on the same line.
        /// </summary>
        public static string ToErrorMessage(this AggregateException ae)
        {
            StringBuilder sb = new StringBuilder();
            
            int i = 0;
            sb.Append(StringResources.MainFormMBTaskErrorsHeader);
            foreach (Exception ex in ae.InnerExceptions)
            {
                if (ex is AggregateException inner)
                {
                    sb.Append($"{i++}. {inner.ToErrorMessage()}\r\n");
                }
                else
                {
                    sb.Append($"{i++}. {ex.Message}\r\n");
                }
            }

            return sb.ToString();
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// Encodes the UTF-8 bytes, so "hi" becomes "aGk=".
        /// </summary>
        public static string Base64Encode(this string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(plainTextBytes);
        }

        public static string Base64Decode(this string base64EncodedData)
        {
            // FromBase64String throws FormatException on text that is not valid Base64.
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }

    public static class ObjectExtensions
    {
        /// <summary>
        /// Makes a deep copy by serializing to memory and reading back. The check uses the static
        /// type T, so T itself must carry DataContractAttribute.
        /// </summary>
        public static T CloneUsingDataContract<T>(this T obj) where T : class
        {
            Type objType = typeof(T);
            if (objType.GetCustomAttribute<DataContractAttribute>() == null)
            {
                throw new ArgumentException("DataContractAttribute is missing", nameof(obj));
            }

            // PreserveObjectReferences keeps shared references and cycles in the copy, and
            // MaxItemsInObjectGraph lifts the item limit for large graphs.
            DataContractSerializerSettings settings = new DataContractSerializerSettings
            {
                DataContractResolver = new CustomSerializationTypeResolver(),
                IgnoreExtensionDataObject = true,
                PreserveObjectReferences = true,
                MaxItemsInObjectGraph = int.MaxValue
            };
            DataContractSerializer serializer = new DataContractSerializer(objType, settings);
            serializer.SetSerializationSurrogateProvider(new ColorModelSurrogateProvider());
            using (MemoryStream memoryStream = new MemoryStream())
            {
                serializer.WriteObject(memoryStream, obj);
                // Rewinds the stream so ReadObject starts at the written data.
                memoryStream.Seek(0, SeekOrigin.Begin);
                return (T)serializer.ReadObject(memoryStream);
            }
        }

        // runs the action on the object and gives the object back (for setting up an initializer in one expression)
        public static T Apply<T>(this T obj, Action<T> action)
        {
            action(obj);
            return obj;
        }
    }

    public static class KeyValuePairExtensions
    {
        /// <summary>
        /// Lets a KeyValuePair be split in deconstruction, as in foreach (var (k, v) in dict).
        /// </summary>
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value) =>
            (key, value) = (pair.Key, pair.Value);
    }

    public static class Ptt2ProjectExtensions
    {
        /// <summary>
        /// Non-animated projects give Jpeg, and animated ones follow AnimationInfo.ResultType; any
        /// other result type throws ArgumentOutOfRangeException.
        /// </summary>
        public static ResultFormat GetResultFormat(this Ptt2Project project)
        {
            if (!project.IsAnimated)
            {
                return ResultFormat.Jpeg;
            }

            return project.AnimationInfo.ResultType switch
            {
                AnimationResultType.Gif => ResultFormat.Gif,
                AnimationResultType.Mp4 => ResultFormat.Mp4,
                _ => throw new ArgumentOutOfRangeException()
            };
        }
    }

    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when each element is no less than the one before it under the default comparer.
        /// </summary>
        public static bool IsOrdered<T>(this IEnumerable<T> source)
        {
            return source.IsOrdered(x => x);
        }
        
        public static bool IsOrdered<T>(this IEnumerable<T> source, IComparer<T> comparer)
        {
            return source.IsOrdered(x => x, comparer);
        }

        public static bool IsOrdered<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.IsOrdered(keySelector, Comparer<TKey>.Default);
        }

        /// <summary>
        /// Makes a single pass and stops at the first key greater than its successor. An empty
        /// sequence is ordered and equal neighbours are allowed, so [1,2,2,3] is true and [1,3,2]
        /// is false at 3 &gt; 2.
        /// </summary>
        public static bool IsOrdered<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector, IComparer<TKey> keyComparer)
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(keySelector);
            ArgumentNullException.ThrowIfNull(keyComparer);
            // One enumerator is used, so a lazy source is enumerated only once.
            using var iterator = source.GetEnumerator();
            if (!iterator.MoveNext())
            {
                return true;
            }

            TKey prevKey = keySelector(iterator.Current);

            while (iterator.MoveNext())
            {
                TKey key = keySelector(iterator.Current);
                if (keyComparer.Compare(prevKey, key) > 0)
                {
                    return false;
                }
                prevKey = key;
            }

            return true;
        }
    }
}
