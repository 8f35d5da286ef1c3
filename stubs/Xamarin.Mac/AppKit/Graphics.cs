// Stand-in for Xamarin.Mac's AppKit colours, images, paths, graphics contexts and events: colours keep
// their components, images their size; drawing calls change nothing (nothing is drawn).
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit;

public enum NSColorSpaceModel : long { Unknown = -1, Gray = 0, RGB = 1, CMYK = 2, LAB = 3, DeviceN = 4, Indexed = 5, Pattern = 6 }

public class NSColorSpace : NSObject
{
    NSColorSpace(string name, NSColorSpaceModel model) { LocalizedName = name; ColorSpaceModel = model; }
    public static NSColorSpace GenericRGBColorSpace { get; } = new("Generic RGB", NSColorSpaceModel.RGB);
    public static NSColorSpace DeviceRGBColorSpace { get; } = new("Device RGB", NSColorSpaceModel.RGB);
    public static NSColorSpace SRGBColorSpace { get; } = new("sRGB", NSColorSpaceModel.RGB);
    public static NSColorSpace GenericGrayColorSpace { get; } = new("Generic Gray", NSColorSpaceModel.Gray);
    internal static NSColorSpace Catalog { get; } = new("Catalog", NSColorSpaceModel.Unknown);
    public string LocalizedName { get; }
    public NSColorSpaceModel ColorSpaceModel { get; }
}

/// <summary>A colour: red, green, blue and alpha components (named system colours are catalog colours
/// that convert to RGB).</summary>
public class NSColor : NSObject
{
    readonly NFloat r, g, b, a;

    NSColor(NFloat red, NFloat green, NFloat blue, NFloat alpha, NSColorSpace space)
    {
        r = red; g = green; b = blue; a = alpha;
        ColorSpace = space;
    }

    public NSColor(NSCoder coder) : this(0, 0, 0, 1, NSColorSpace.GenericRGBColorSpace) { }
    protected internal NSColor(NativeHandle handle) : base(handle) => ColorSpace = NSColorSpace.GenericRGBColorSpace;

    static NSColor Rgb(double red, double green, double blue, double alpha = 1) =>
        new((NFloat)red, (NFloat)green, (NFloat)blue, (NFloat)alpha, NSColorSpace.GenericRGBColorSpace);
    static NSColor Named(double red, double green, double blue, double alpha = 1) =>
        new((NFloat)red, (NFloat)green, (NFloat)blue, (NFloat)alpha, NSColorSpace.Catalog);

    public NSColorSpace ColorSpace { get; }
    public NFloat RedComponent => r;
    public NFloat GreenComponent => g;
    public NFloat BlueComponent => b;
    public NFloat AlphaComponent => a;

    public static NSColor FromRgb(NFloat red, NFloat green, NFloat blue) => Rgb(red, green, blue);
    public static NSColor FromRgb(int red, int green, int blue) => Rgb(red / 255.0, green / 255.0, blue / 255.0);
    public static NSColor FromRgba(NFloat red, NFloat green, NFloat blue, NFloat alpha) => Rgb(red, green, blue, alpha);
    public static NSColor FromRgba(int red, int green, int blue, int alpha) => Rgb(red / 255.0, green / 255.0, blue / 255.0, alpha / 255.0);
    public static NSColor FromCalibratedRgb(NFloat red, NFloat green, NFloat blue) => Rgb(red, green, blue);
    public static NSColor FromCalibratedRgba(NFloat red, NFloat green, NFloat blue, NFloat alpha) => Rgb(red, green, blue, alpha);
    public static NSColor FromDeviceRgba(NFloat red, NFloat green, NFloat blue, NFloat alpha) => Rgb(red, green, blue, alpha);
    public static NSColor FromSrgb(NFloat red, NFloat green, NFloat blue, NFloat alpha) => Rgb(red, green, blue, alpha);
    public static NSColor FromWhite(NFloat white, NFloat alpha) => Rgb(white, white, white, alpha);
    public static NSColor FromCalibratedWhite(NFloat white, NFloat alpha) => Rgb(white, white, white, alpha);

    public static NSColor FromHsb(NFloat hue, NFloat saturation, NFloat brightness) => FromHsba(hue, saturation, brightness, 1);
    public static NSColor FromHsba(NFloat hue, NFloat saturation, NFloat brightness, NFloat alpha)
    {
        double h = hue * 6 % 6, s = saturation, v = brightness;
        var i = (int)Math.Floor(h);
        var f = h - i;
        double p = v * (1 - s), q = v * (1 - s * f), t = v * (1 - s * (1 - f));
        var (red, green, blue) = i switch { 0 => (v, t, p), 1 => (q, v, p), 2 => (p, v, t), 3 => (p, q, v), 4 => (t, p, v), _ => (v, p, q) };
        return Rgb(red, green, blue, alpha);
    }

    public static NSColor FromCGColor(CGColor cgColor)
    {
        var c = cgColor.Components;
        return c.Length >= 4 ? Rgb(c[0], c[1], c[2], c[3]) : c.Length == 2 ? Rgb(c[0], c[0], c[0], c[1]) : Rgb(0, 0, 0, 1);
    }

    public CGColor CGColor => new(r, g, b, a);
    public NSColor ColorWithAlphaComponent(NFloat alpha) => new(r, g, b, alpha, ColorSpace);
    /// <summary>
    /// This only relabels the colour with the given space and keeps its components unchanged.
    /// AppKit converts the components into the new space and can return null when no conversion
    /// exists.
    /// </summary>
    public NSColor? UsingColorSpace(NSColorSpace space) => new(r, g, b, a, space);
    /// <summary>
    /// The colour space name is ignored here, and the result is always the same components
    /// relabelled as generic RGB. AppKit converts to the named space.
    /// </summary>
    public NSColor? UsingColorSpace(string colorSpaceName) => UsingColorSpace(NSColorSpace.GenericRGBColorSpace);

    public void GetRgba(out NFloat red, out NFloat green, out NFloat blue, out NFloat alpha)
    {
        if (ColorSpace.ColorSpaceModel != NSColorSpaceModel.RGB)
            throw new ObjCException("NSInvalidArgumentException", "*** -getRed:green:blue:alpha: not valid for the NSColor; need to first convert colorspace.");
        (red, green, blue, alpha) = (r, g, b, a);
    }

    public void GetHsba(out NFloat hue, out NFloat saturation, out NFloat brightness, out NFloat alpha)
    {
        double max = Math.Max((double)r, Math.Max((double)g, (double)b)), min = Math.Min((double)r, Math.Min((double)g, (double)b)), d = max - min;
        double h = d == 0 ? 0 : max == r ? ((g - b) / d % 6) : max == g ? ((b - r) / d + 2) : ((r - g) / d + 4);
        hue = (NFloat)((h < 0 ? h + 6 : h) / 6);
        saturation = (NFloat)(max == 0 ? 0 : d / max);
        brightness = (NFloat)max;
        alpha = a;
    }

    /// <summary>Sets the colour for fills and strokes of the current drawing.</summary>
    public void Set() { SetFill(); SetStroke(); }
    public void SetFill() => NSGraphicsContext.FillColor = this;
    public void SetStroke() => NSGraphicsContext.StrokeColor = this;

    public override bool IsEqual(NSObject? anObject) => anObject is NSColor c && c.r == r && c.g == g && c.b == b && c.a == a;
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    public override string Description => $"NSColor {r:0.###} {g:0.###} {b:0.###} {a:0.###}";

    public static NSColor Black => Rgb(0, 0, 0);
    public static NSColor White => Rgb(1, 1, 1);
    public static NSColor Clear => Rgb(0, 0, 0, 0);
    public static NSColor Red => Rgb(1, 0, 0);
    public static NSColor Green => Rgb(0, 1, 0);
    public static NSColor Blue => Rgb(0, 0, 1);
    public static NSColor Yellow => Rgb(1, 1, 0);
    public static NSColor Orange => Rgb(1, 0.5, 0);
    public static NSColor Gray => Rgb(0.5, 0.5, 0.5);
    public static NSColor LightGray => Rgb(2 / 3.0, 2 / 3.0, 2 / 3.0);
    public static NSColor DarkGray => Rgb(1 / 3.0, 1 / 3.0, 1 / 3.0);
    public static NSColor Text => Named(0, 0, 0, 0.85);
    public static NSColor ControlText => Named(0, 0, 0, 0.85);
    public static NSColor DisabledControlText => Named(0, 0, 0, 0.25);
    public static NSColor SecondaryLabelColor => Named(0, 0, 0, 0.5);
    public static NSColor ControlBackground => Named(1, 1, 1);
    public static NSColor WindowBackground => Named(0.925, 0.925, 0.925);
    public static NSColor SelectedControl => Named(0.7, 0.84, 1);
    public static NSColor SystemGray => Named(0.557, 0.557, 0.576);
    public static NSColor SystemRed => Named(1, 0.231, 0.188);
    public static NSColor SystemBlue => Named(0, 0.478, 1);
}

public class NSColorPanel : NSPanel
{
    NSColorPanel() { }
    public static NSColorPanel SharedColorPanel { get; } = new() { Title = "Colors" };
    /// <summary>
    /// Always true in this stub, whereas AppKit reports false until the shared colour panel has
    /// been created.
    /// </summary>
    public static bool SharedColorPanelExists => true;
    public NSColor Color { get; set; } = NSColor.White;
    public bool ShowsAlpha { get; set; }
    public bool Continuous { get; set; } = true;
}

public enum NSCompositingOperation : ulong { Clear, Copy, SourceOver, SourceIn, SourceOut, SourceAtop, DestinationOver, DestinationIn, DestinationOut, DestinationAtop, Xor, PlusDarker, Highlight, PlusLighter }

/// <summary>The current drawing state.</summary>
public class NSGraphicsContext : NSObject
{
    [ThreadStatic] static NSGraphicsContext? current;
    [ThreadStatic] internal static NSColor? FillColor;
    [ThreadStatic] internal static NSColor? StrokeColor;

    public static NSGraphicsContext? CurrentContext { get => current; set => current = value; }
    public CGContext CGContext { get; } = new();
    public static void GlobalSaveGraphicsState() { }
    public static void GlobalRestoreGraphicsState() { }
    public void SaveGraphicsState() { }
    public void RestoreGraphicsState() { }
}

public static class NSGraphics
{
    public static void RectFill(CGRect aRect) { }
    public static void FrameRect(CGRect aRect) { }
    public static void RectFill(CGRect aRect, NSCompositingOperation op) { }
}

public class NSBezierPath : NSObject
{
    readonly List<CGPoint> points = [];

    public NFloat LineWidth { get; set; } = 1;
    public CGRect Bounds => points.Count == 0 ? CGRect.Empty
        : CGRect.FromLTRB(points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y));
    public bool IsEmpty => points.Count == 0;

    public void MoveTo(CGPoint point) => points.Add(point);
    public void LineTo(CGPoint point) => points.Add(point);
    /// <summary>
    /// The control points are dropped and only the end point is kept. So Bounds here ignores a
    /// curve's bulge, which AppKit's path bounds include.
    /// </summary>
    public void CurveTo(CGPoint endPoint, CGPoint controlPoint1, CGPoint controlPoint2) => points.Add(endPoint);
    public void ClosePath() { }
    public void RemoveAllPoints() => points.Clear();
    public void AppendPathWithRect(CGRect rect)
    {
        points.Add(rect.Location);
        points.Add(new CGPoint(rect.Right, rect.Bottom));
    }
    public void Stroke() { }
    public void Fill() { }
    public bool Contains(CGPoint point) => Bounds.Contains(point);

    public static NSBezierPath FromRect(CGRect rect)
    {
        var p = new NSBezierPath();
        p.AppendPathWithRect(rect);
        return p;
    }
    /// <summary>
    /// Oval and rounded-rectangle paths are plain rectangles in this stub. Contains therefore
    /// counts the corners as inside, unlike AppKit, which tests the true oval or rounded outline.
    /// </summary>
    public static NSBezierPath FromOvalInRect(CGRect rect) => FromRect(rect);
    public static NSBezierPath FromRoundedRect(CGRect rect, NFloat xRadius, NFloat yRadius) => FromRect(rect);
    public static void FillRect(CGRect rect) { }
    public static void StrokeRect(CGRect rect) { }
    public static void StrokeLine(CGPoint point1, CGPoint point2) { }
}

public class NSGradient : NSObject
{
    public NSGradient(NSColor startingColor, NSColor endingColor) : this([startingColor, endingColor]) { }
    public NSGradient(NSColor[] colors) => Colors = (NSColor[])colors.Clone();
    public NSColor[] Colors { get; }
    public NSColor StartingColor => Colors[0];
    public NSColor EndingColor => Colors[^1];
    public nint ColorStopsCount => Colors.Length;
    public void DrawInRect(CGRect rect, NFloat angle) { }
}

/// <summary>An image: its size (and its pixels' source, a file, data or a drawing); nothing is rendered.</summary>
public class NSImage : NSObject
{
    public NSImage() { }
    public NSImage(CGSize aSize) => Size = aSize;
    public NSImage(string fileName)
    {
        FileName = fileName;
        Size = ImageFiles.SizeOf(File.Exists(fileName) ? File.ReadAllBytes(fileName) : []);
    }
    public NSImage(NSData data) => Size = ImageFiles.SizeOf(data.ToArray());
    public NSImage(NSUrl url) : this(url.Path ?? string.Empty) { }
    public NSImage(CGImage cgImage, CGSize size) => Size = size;
    public NSImage(NSCoder coder) { }
    protected internal NSImage(NativeHandle handle) : base(handle) { }

    public static NSImage? FromStream(Stream stream) => new(NSData.FromStream(stream));
    /// <summary>
    /// This stub returns an image of zero size for any name, whereas AppKit returns null when no
    /// image of that name is found.
    /// </summary>
    public static NSImage? ImageNamed(string name) => new() { Name = name };
    public static NSImage? GetSystemSymbol(string symbolName, string? accessibilityDescription) => new() { Name = symbolName, Size = new CGSize(16, 16) };
    /// <summary>
    /// The drawing handler is never called in this stub, whereas AppKit calls it when the image is
    /// drawn.
    /// </summary>
    public static NSImage ImageWithSize(CGSize size, bool flipped, Func<CGRect, bool> drawingHandler) => new(size);

    public string? FileName { get; }
    public string? Name { get; set; }
    public virtual CGSize Size { get; set; }
    public bool Template { get; set; }
    public CGRect AlignmentRect { get; set; }
    public CGImage CGImage => new((nint)(double)Size.Width, (nint)(double)Size.Height);
    public bool IsValid => Size.Width > 0 && Size.Height > 0;

    /// <summary>Drawing into the image: between LockFocus and UnlockFocus there is a current context.</summary>
    public void LockFocus() => NSGraphicsContext.CurrentContext = new NSGraphicsContext();
    /// <summary>
    /// Here the current context is cleared rather than restored. In AppKit, UnlockFocus puts back
    /// the context that was current before LockFocus.
    /// </summary>
    public void UnlockFocus() => NSGraphicsContext.CurrentContext = null;
    public void Draw(CGRect dstSpacePortionRect, CGRect srcSpacePortionRect, NSCompositingOperation op, NFloat requestedAlpha) { }
    public void Draw(CGRect rect) { }
    /// <summary>
    /// This stub always gives null, whereas AppKit returns the image's TIFF data.
    /// </summary>
    public NSData? AsTiff() => null;
}

/// <summary>Reads the pixel size from an image file's header (PNG, JPEG, GIF, BMP, PSD).</summary>
internal static class ImageFiles
{
    internal static CGSize SizeOf(byte[] d)
    {
        static int Be16(byte[] d, int i) => d[i] << 8 | d[i + 1];
        static int Be32(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
        if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            return new CGSize(Be32(d, 16), Be32(d, 20));
        if (d.Length >= 26 && d[0] == '8' && d[1] == 'B' && d[2] == 'P' && d[3] == 'S')
            return new CGSize(Be32(d, 18), Be32(d, 14));
        if (d.Length >= 10 && d[0] == 'G' && d[1] == 'I' && d[2] == 'F')
            return new CGSize(d[6] | d[7] << 8, d[8] | d[9] << 8);
        if (d.Length >= 26 && d[0] == 'B' && d[1] == 'M')
            return new CGSize(BitConverter.ToInt32(d, 18), Math.Abs(BitConverter.ToInt32(d, 22)));
        if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
        {
            for (var i = 2; i + 9 < d.Length;)
            {
                if (d[i] != 0xFF) { i++; continue; }
                var marker = d[i + 1];
                if (marker is >= 0xC0 and <= 0xCF and not 0xC4 and not 0xC8 and not 0xCC)
                    return new CGSize(Be16(d, i + 7), Be16(d, i + 5));
                i += 2 + Be16(d, i + 2);
            }
        }
        return CGSize.Empty;
    }
}

[Flags]
public enum NSEventModifierMask : ulong
{
    AlphaShiftKeyMask = 1 << 16, ShiftKeyMask = 1 << 17, ControlKeyMask = 1 << 18, AlternateKeyMask = 1 << 19,
    CommandKeyMask = 1 << 20, NumericPadKeyMask = 1 << 21, HelpKeyMask = 1 << 22, FunctionKeyMask = 1 << 23,
    DeviceIndependentModifierFlagsMask = 0xffff0000,
}

public enum NSEventType : ulong
{
    LeftMouseDown = 1, LeftMouseUp = 2, RightMouseDown = 3, RightMouseUp = 4, MouseMoved = 5, LeftMouseDragged = 6,
    RightMouseDragged = 7, MouseEntered = 8, MouseExited = 9, KeyDown = 10, KeyUp = 11, FlagsChanged = 12, ScrollWheel = 22,
    OtherMouseDown = 25, OtherMouseUp = 26, OtherMouseDragged = 27,
}

/// <summary>Virtual key codes of the keyboard.</summary>
public enum NSKey : ulong { ForwardDelete = 0x75 }

[Flags]
public enum NSEventMask : ulong
{
    LeftMouseDown = 1 << 1, LeftMouseUp = 1 << 2, RightMouseDown = 1 << 3, RightMouseUp = 1 << 4, MouseMoved = 1 << 5,
    LeftMouseDragged = 1 << 6, KeyDown = 1 << 10, KeyUp = 1 << 11, FlagsChanged = 1 << 12, ScrollWheel = 1 << 22, AnyEvent = ulong.MaxValue,
}

/// <summary>An input event.</summary>
public class NSEvent : NSObject
{
    internal NSEvent(NSEventType type) => Type = type;

    public static NSEvent KeyEvent(NSEventType type, CGPoint location, NSEventModifierMask flags, double time, nint windowNumber,
        NSGraphicsContext? context, string characters, string charactersIgnoringModifiers, bool isARepeat, ushort keyCode) =>
        new(type) { LocationInWindow = location, ModifierFlags = flags, Characters = characters, CharactersIgnoringModifiers = charactersIgnoringModifiers, KeyCode = keyCode };

    public static NSEvent MouseEvent(NSEventType type, CGPoint location, NSEventModifierMask flags, double time, nint windowNumber,
        NSGraphicsContext? context, nint eventNumber, nint clickCount, float pressure) =>
        new(type) { LocationInWindow = location, ModifierFlags = flags, ClickCount = clickCount };

    public NSEventType Type { get; }
    public ushort KeyCode { get; private set; }
    public CGPoint LocationInWindow { get; private set; }
    public NSEventModifierMask ModifierFlags { get; private set; }
    public string? Characters { get; private set; }
    public string? CharactersIgnoringModifiers { get; private set; }
    public nint ClickCount { get; private set; }
    public NFloat ScrollingDeltaX { get; init; }
    public NFloat ScrollingDeltaY { get; init; }
    public NFloat DeltaX { get; init; }
    public NFloat DeltaY { get; init; }
    public NSWindow? Window { get; init; }

    /// <summary>
    /// Here the handler is never called and no event reaches it, whereas AppKit calls it for each
    /// matching local event.
    /// </summary>
    public static NSObject? AddLocalMonitorForEventsMatchingMask(NSEventMask mask, Func<NSEvent, NSEvent?> handler) => new();
    public static void RemoveMonitor(NSObject eventMonitor) { }
}
