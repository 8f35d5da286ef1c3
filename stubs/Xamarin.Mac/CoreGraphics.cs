// Stand-in for Xamarin.Mac's CoreGraphics: the geometry structs with their maths, and colours, colour
// spaces, patterns, images and contexts as plain values (nothing is drawn); the display's physical size, which
// the code asks the framework's library for by P/Invoke, for the one screen.
using System.Runtime.InteropServices;

namespace CoreGraphics;

/// <summary>
/// Colours are built over the colour-space objects. Patterns keep their draw callback but never
/// call it, and contexts only remember the colours they are given. CGDisplay hooks the default load
/// context, so the P/Invoke of the framework path is answered by a library that is generated on
/// first use.
/// </summary>
public struct CGPoint : IEquatable<CGPoint>
{
    public static readonly CGPoint Empty;
    public NFloat X;
    public NFloat Y;

    public CGPoint(NFloat x, NFloat y) { X = x; Y = y; }
    public CGPoint(double x, double y) : this((NFloat)x, (NFloat)y) { }
    public CGPoint(float x, float y) : this((NFloat)x, (NFloat)y) { }
    public CGPoint(int x, int y) : this((NFloat)x, (NFloat)y) { }

    public bool IsEmpty => X == 0 && Y == 0;
    public static CGPoint Add(CGPoint pt, CGSize sz) => new(pt.X + sz.Width, pt.Y + sz.Height);
    public static CGPoint Subtract(CGPoint pt, CGSize sz) => new(pt.X - sz.Width, pt.Y - sz.Height);
    public static CGPoint operator +(CGPoint pt, CGSize sz) => Add(pt, sz);
    public static CGPoint operator -(CGPoint pt, CGSize sz) => Subtract(pt, sz);
    public static bool operator ==(CGPoint l, CGPoint r) => l.X == r.X && l.Y == r.Y;
    public static bool operator !=(CGPoint l, CGPoint r) => !(l == r);
    public bool Equals(CGPoint other) => this == other;
    public override bool Equals(object? obj) => obj is CGPoint p && this == p;
    public override int GetHashCode() => HashCode.Combine(X, Y);
    public override string ToString() => $"{{{X}, {Y}}}";
}

public struct CGSize : IEquatable<CGSize>
{
    public static readonly CGSize Empty;
    public NFloat Width;
    public NFloat Height;

    public CGSize(NFloat width, NFloat height) { Width = width; Height = height; }
    public CGSize(double width, double height) : this((NFloat)width, (NFloat)height) { }
    public CGSize(float width, float height) : this((NFloat)width, (NFloat)height) { }
    public CGSize(int width, int height) : this((NFloat)width, (NFloat)height) { }

    public bool IsEmpty => Width == 0 && Height == 0;
    public CGPoint ToCGPoint() => new(Width, Height);
    public static CGSize Add(CGSize a, CGSize b) => new(a.Width + b.Width, a.Height + b.Height);
    public static CGSize Subtract(CGSize a, CGSize b) => new(a.Width - b.Width, a.Height - b.Height);
    public static CGSize operator +(CGSize a, CGSize b) => Add(a, b);
    public static CGSize operator -(CGSize a, CGSize b) => Subtract(a, b);
    public static bool operator ==(CGSize l, CGSize r) => l.Width == r.Width && l.Height == r.Height;
    public static bool operator !=(CGSize l, CGSize r) => !(l == r);
    public bool Equals(CGSize other) => this == other;
    public override bool Equals(object? obj) => obj is CGSize s && this == s;
    public override int GetHashCode() => HashCode.Combine(Width, Height);
    public override string ToString() => $"{{{Width}, {Height}}}";
}

public struct CGRect : IEquatable<CGRect>
{
    public static readonly CGRect Empty;
    public static readonly CGRect Null = new(NFloat.PositiveInfinity, NFloat.PositiveInfinity, 0, 0);
    CGPoint origin;
    CGSize size;

    public CGRect(CGPoint location, CGSize size) { origin = location; this.size = size; }
    public CGRect(NFloat x, NFloat y, NFloat width, NFloat height) : this(new CGPoint(x, y), new CGSize(width, height)) { }
    public CGRect(double x, double y, double width, double height) : this(new CGPoint(x, y), new CGSize(width, height)) { }
    public CGRect(float x, float y, float width, float height) : this(new CGPoint(x, y), new CGSize(width, height)) { }
    public CGRect(int x, int y, int width, int height) : this(new CGPoint(x, y), new CGSize(width, height)) { }

    public CGPoint Location { get => origin; set => origin = value; }
    public CGSize Size { get => size; set => size = value; }
    public NFloat X { get => origin.X; set => origin.X = value; }
    public NFloat Y { get => origin.Y; set => origin.Y = value; }
    public NFloat Width { get => size.Width; set => size.Width = value; }
    public NFloat Height { get => size.Height; set => size.Height = value; }
    public NFloat Left => NFloat.Min(X, X + Width);
    public NFloat Right => NFloat.Max(X, X + Width);
    public NFloat Top => NFloat.Min(Y, Y + Height);
    public NFloat Bottom => NFloat.Max(Y, Y + Height);
    public NFloat MinX => Left;
    public NFloat MaxX => Right;
    public NFloat MinY => Top;
    public NFloat MaxY => Bottom;
    public NFloat MidX => X + Width / 2;
    public NFloat MidY => Y + Height / 2;
    public bool IsEmpty => Width == 0 || Height == 0;

    public static CGRect FromLTRB(NFloat left, NFloat top, NFloat right, NFloat bottom) => new(left, top, right - left, bottom - top);
    public bool Contains(CGPoint point) => point.X >= Left && point.X < Right && point.Y >= Top && point.Y < Bottom;
    public bool Contains(NFloat x, NFloat y) => Contains(new CGPoint(x, y));
    public bool Contains(CGRect rect) => rect.Left >= Left && rect.Right <= Right && rect.Top >= Top && rect.Bottom <= Bottom;
    public bool IntersectsWith(CGRect rect) => rect.Left < Right && Left < rect.Right && rect.Top < Bottom && Top < rect.Bottom;
    public static CGRect Intersect(CGRect a, CGRect b)
    {
        var l = NFloat.Max(a.Left, b.Left);
        var t = NFloat.Max(a.Top, b.Top);
        var r = NFloat.Min(a.Right, b.Right);
        var btm = NFloat.Min(a.Bottom, b.Bottom);
        return r >= l && btm >= t ? FromLTRB(l, t, r, btm) : Empty;
    }
    public CGRect Intersect(CGRect rect) => Intersect(this, rect);
    public static CGRect Union(CGRect a, CGRect b) =>
        FromLTRB(NFloat.Min(a.Left, b.Left), NFloat.Min(a.Top, b.Top), NFloat.Max(a.Right, b.Right), NFloat.Max(a.Bottom, b.Bottom));
    public CGRect UnionWith(CGRect rect) => Union(this, rect);
    public void Offset(NFloat x, NFloat y) { origin.X += x; origin.Y += y; }
    public void Offset(CGPoint pos) => Offset(pos.X, pos.Y);
    public void Inflate(NFloat x, NFloat y) { origin.X -= x; origin.Y -= y; size.Width += 2 * x; size.Height += 2 * y; }
    public CGRect Inset(NFloat dx, NFloat dy) => new(X + dx, Y + dy, Width - 2 * dx, Height - 2 * dy);

    public static bool operator ==(CGRect l, CGRect r) => l.origin == r.origin && l.size == r.size;
    public static bool operator !=(CGRect l, CGRect r) => !(l == r);
    public bool Equals(CGRect other) => this == other;
    public override bool Equals(object? obj) => obj is CGRect r && this == r;
    public override int GetHashCode() => HashCode.Combine(origin, size);
    public override string ToString() => $"{{{origin}, {size}}}";
}

public struct CGAffineTransform
{
    public NFloat A, B, C, D, Tx, Ty;

    public CGAffineTransform(NFloat xx, NFloat yx, NFloat xy, NFloat yy, NFloat x0, NFloat y0)
    {
        A = xx; B = yx; C = xy; D = yy; Tx = x0; Ty = y0;
    }

    public static CGAffineTransform MakeIdentity() => new(1, 0, 0, 1, 0, 0);
    public static CGAffineTransform MakeTranslation(NFloat tx, NFloat ty) => new(1, 0, 0, 1, tx, ty);
    public static CGAffineTransform MakeScale(NFloat sx, NFloat sy) => new(sx, 0, 0, sy, 0, 0);
    public static CGAffineTransform MakeRotation(NFloat angle) =>
        new(NFloat.Cos(angle), NFloat.Sin(angle), -NFloat.Sin(angle), NFloat.Cos(angle), 0, 0);
    public bool IsIdentity => A == 1 && B == 0 && C == 0 && D == 1 && Tx == 0 && Ty == 0;
    public static CGAffineTransform Multiply(CGAffineTransform a, CGAffineTransform b) =>
        new(a.A * b.A + a.B * b.C, a.A * b.B + a.B * b.D, a.C * b.A + a.D * b.C, a.C * b.B + a.D * b.D,
            a.Tx * b.A + a.Ty * b.C + b.Tx, a.Tx * b.B + a.Ty * b.D + b.Ty);
    public CGPoint TransformPoint(CGPoint p) => new(A * p.X + C * p.Y + Tx, B * p.X + D * p.Y + Ty);
    public CGAffineTransform Invert()
    {
        var det = A * D - B * C;
        // With a determinant of zero the entries become infinite or NaN, whereas CoreGraphics
        // returns the transform unchanged when it cannot be inverted.
        return new(D / det, -B / det, -C / det, A / det, (C * Ty - D * Tx) / det, (B * Tx - A * Ty) / det);
    }
}

public class CGColorSpace : IDisposable
{
    internal CGColorSpace(string name, int components) { Name = name; Components = components; }
    public string Name { get; }
    public nint Components { get; }
    public static CGColorSpace CreateDeviceRGB() => new("kCGColorSpaceDeviceRGB", 3);
    public static CGColorSpace CreateSrgb() => new("kCGColorSpaceSRGB", 3);
    public static CGColorSpace CreateDeviceGray() => new("kCGColorSpaceDeviceGray", 1);
    /// <summary>
    /// The base colour space is ignored here, whereas CoreGraphics builds the pattern space over
    /// it.
    /// </summary>
    public static CGColorSpace? CreatePattern(CGColorSpace? baseColorSpace) => new("kCGColorSpacePattern", 0);
    public void Dispose() { }
}

public enum CGPatternTiling { NoDistortion, ConstantSpacingMinimalDistortion, ConstantSpacing }

public class CGPattern : IDisposable
{
    public delegate void DrawPattern(CGContext context);

    /// <summary>
    /// Only the bounds and the callback are kept. The matrix, steps, tiling and colouring flag are
    /// ignored, where CoreGraphics uses them to place and tile each cell.
    /// </summary>
    public CGPattern(CGRect bounds, CGAffineTransform matrix, NFloat xStep, NFloat yStep, CGPatternTiling tiling, bool isColored, DrawPattern drawPattern)
    {
        Bounds = bounds;
        Draw = drawPattern;
    }

    public CGRect Bounds { get; }
    internal DrawPattern Draw { get; }
    public void Dispose() { }
}

/// <summary>A colour: its components in a colour space.</summary>
public class CGColor : IDisposable, IEquatable<CGColor>
{
    public CGColor(NFloat red, NFloat green, NFloat blue, NFloat alpha) : this(CGColorSpace.CreateDeviceRGB(), [red, green, blue, alpha]) { }
    public CGColor(NFloat red, NFloat green, NFloat blue) : this(red, green, blue, 1) { }
    public CGColor(NFloat gray, NFloat alpha) : this(CGColorSpace.CreateDeviceGray(), [gray, alpha]) { }
    public CGColor(CGColorSpace colorspace, NFloat[] components)
    {
        ColorSpace = colorspace;
        Components = (NFloat[])components.Clone();
    }
    public CGColor(CGColorSpace colorspace, CGPattern pattern, NFloat[] components) : this(colorspace, components) => Pattern = pattern;
    public CGColor(CGColor source, NFloat alpha) : this(source.ColorSpace, [.. source.Components[..^1], alpha]) { }

    public CGColorSpace ColorSpace { get; }
    public NFloat[] Components { get; }
    public nint NumberOfComponents => Components.Length;
    public NFloat Alpha => Components.Length > 0 ? Components[^1] : 1;
    public CGPattern? Pattern { get; }

    public static CGColor CreateSrgb(NFloat red, NFloat green, NFloat blue, NFloat alpha) => new(CGColorSpace.CreateSrgb(), [red, green, blue, alpha]);
    public static CGColor CreateGenericGray(NFloat gray, NFloat alpha) => new(gray, alpha);

    /// <summary>
    /// Colour spaces are not compared, so sRGB and device RGB colours with equal components are
    /// equal here, while CoreGraphics counts them as different.
    /// </summary>
    public bool Equals(CGColor? other) => other is not null && other.Pattern == Pattern && other.Components.SequenceEqual(Components);
    public override bool Equals(object? obj) => obj is CGColor c && Equals(c);
    public override int GetHashCode() => Components.Aggregate(0, (h, c) => HashCode.Combine(h, c));
    public static bool operator ==(CGColor? a, CGColor? b) => a is null ? b is null : a.Equals(b);
    public static bool operator !=(CGColor? a, CGColor? b) => !(a == b);
    public void Dispose() { }
}

public class CGImage : IDisposable
{
    public CGImage(nint width, nint height) { Width = width; Height = height; }
    public nint Width { get; }
    public nint Height { get; }
    public void Dispose() { }
}

/// <summary>A drawing context: it keeps its state; nothing is drawn.</summary>
public class CGContext : IDisposable
{
    public CGColor? FillColor { get; private set; }
    public CGColor? StrokeColor { get; private set; }
    public void SetFillColor(CGColor color) => FillColor = color;
    public void SetFillColor(NFloat red, NFloat green, NFloat blue, NFloat alpha) => FillColor = new CGColor(red, green, blue, alpha);
    public void SetStrokeColor(CGColor color) => StrokeColor = color;
    public void SetLineWidth(NFloat w) { }
    public void FillRect(CGRect rect) { }
    public void StrokeRect(CGRect rect) { }
    public void DrawImage(CGRect rect, CGImage? image) { }
    /// <summary>
    /// Saving and restoring keep no stack, so a fill or stroke colour set after SaveState is still
    /// set after RestoreState, unlike CoreGraphics, which restores it.
    /// </summary>
    public void SaveState() { }
    public void RestoreState() { }
    public void TranslateCTM(NFloat tx, NFloat ty) { }
    public void ScaleCTM(NFloat sx, NFloat sy) { }
    public void Dispose() { }
}

/// <summary>CoreGraphics' display functions, which the code calls by P/Invoke from the framework's path
/// ("/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics"): CGDisplayScreenSize gives the physical
/// size (millimetres) of the one screen, NSScreen's 1920 x 1080 points at its 72 dpi. No such library is on this
/// system, so when the runtime cannot find it, a small shared library of this one function (it returns that size)
/// is written to the temp folder and loaded in its place.</summary>
static class CGDisplay
{
    const string FrameworkPath = "/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics";

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void ResolveFramework() =>
        System.Runtime.Loader.AssemblyLoadContext.Default.ResolvingUnmanagedDll += (_, name) => name == FrameworkPath ? Library.Value : IntPtr.Zero;

    static readonly Lazy<IntPtr> Library = new(() =>
    {
        var path = Path.Combine(Path.GetTempPath(), $"CoreGraphics-{Environment.ProcessId}.so");
        File.WriteAllBytes(path, ScreenSizeLibrary(AppKit.NSScreen.MainScreen.Frame.Size.Width * 25.4 / 72, AppKit.NSScreen.MainScreen.Frame.Size.Height * 25.4 / 72));
        var handle = NativeLibrary.Load(path);
        File.Delete(path);
        return handle;
    });

    /// <summary>An ELF shared library for this machine exporting CGDisplayScreenSize, which returns the given size
    /// (a struct of two doubles: in xmm0 and xmm1 on x86-64, d0 and d1 on Arm64), whatever display it is asked for.</summary>
    static byte[] ScreenSizeLibrary(double width, double height)
    {
        var arm = RuntimeInformation.ProcessArchitecture == Architecture.Arm64;
        // the code, its two doubles 24 bytes after its start: movsd xmm0, [rip+16]; movsd xmm1, [rip+16]; ret, or
        // ldr d0, +24; ldr d1, +28; ret
        byte[] code = arm
            ? [0xC0, 0x00, 0x00, 0x5C, 0xE1, 0x00, 0x00, 0x5C, 0xC0, 0x03, 0x5F, 0xD6]
            : [0xF2, 0x0F, 0x10, 0x05, 16, 0, 0, 0, 0xF2, 0x0F, 0x10, 0x0D, 16, 0, 0, 0, 0xC3];
        const int hash = 0x120, symbols = 0x140, strings = 0x170, text = 0x200, dynamic = 0x10000, page = 0x10000;
        var name = "\0CGDisplayScreenSize\0"u8.ToArray();
        var file = new byte[dynamic + 6 * 16];
        using var w = new BinaryWriter(new MemoryStream(file));
        void At(int offset) => w.Seek(offset, SeekOrigin.Begin);
        // the ELF header: 64-bit, little-endian, a shared object of this machine, 4 program headers after it
        w.Write(new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F', 2, 1, 1 });
        At(16);
        w.Write((ushort)3); w.Write((ushort)(arm ? 183 : 62)); w.Write(1u); w.Write(0UL); w.Write(64UL); w.Write(0UL);
        w.Write(0u); w.Write((ushort)64); w.Write((ushort)56); w.Write((ushort)4); w.Write((ushort)64); w.Write((ushort)0); w.Write((ushort)0);
        void Segment(uint type, uint flags, long offset, long size, long align)
        {
            w.Write(type); w.Write(flags); w.Write((ulong)offset); w.Write((ulong)offset); w.Write((ulong)offset);
            w.Write((ulong)size); w.Write((ulong)size); w.Write((ulong)align);
        }
        Segment(1, 5, 0, text + 40, page);            // PT_LOAD, read and execute: headers, tables, code
        Segment(1, 6, dynamic, 6 * 16, page);         // PT_LOAD, read and write: the dynamic section
        Segment(2, 6, dynamic, 6 * 16, 8);            // PT_DYNAMIC
        Segment(0x6474E551, 6, 0, 0, 16);             // PT_GNU_STACK: no executable stack
        // the symbol hash table: one bucket, holding symbol 1
        At(hash);
        w.Write(1u); w.Write(2u); w.Write(1u); w.Write(0u); w.Write(0u);
        // the symbols: none, then CGDisplayScreenSize, a global function at the code
        At(symbols + 24);
        w.Write(1u); w.Write((byte)0x12); w.Write((byte)0); w.Write((ushort)1); w.Write((ulong)text); w.Write(24UL);
        At(strings);
        w.Write(name);
        At(text);
        w.Write(code);
        At(text + 24);
        w.Write(width); w.Write(height);
        // the dynamic section: the hash table, the strings, the symbols, their sizes
        At(dynamic);
        foreach (var (tag, value) in new (long, long)[] { (4, hash), (5, strings), (6, symbols), (10, name.Length), (11, 24), (0, 0) })
        {
            w.Write(tag); w.Write(value);
        }
        return file;
    }
}
