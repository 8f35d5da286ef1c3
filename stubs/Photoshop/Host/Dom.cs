// Stands in for Photoshop's scripting object model (the `app` that JSX scripts see): a plain model of the
// application, its documents and their layers and layer sets. Nothing is drawn: layers have no pixels, only
// the bounds their content would cover (a filled selection, a placed smart object's transform, a shape);
// a smart object keeps its contents as a file of their own. A document opened from a PSD/PSB has its
// header's size and resolution and the layers of its layer records; saving writes them back (PsdFile.cs).
// Member names reach scripts in camelCase (the engine's name creator), as the DOM spells them.
using System.Globalization;
using System.Text.Json;
using Jint;
using Jint.Native;

namespace Photoshop.Host;

/// <summary>An error as Photoshop reports it to a script (a JS Error with this message).</summary>
public sealed class PhotoshopError(string message) : Exception(message)
{
    public static PhotoshopError NoSuchElement() => new("No such element");
    public static PhotoshopError NotAvailable(string command) =>
        new($"General Photoshop error occurred. This functionality may not be available in this version of Photoshop.\n- The command “{command}” is not currently available.");
}

/// <summary>A value of one of the DOM's enumerations, as `LayerKind.NORMAL`; one object per value.</summary>
public sealed class JsEnum
{
    static readonly Dictionary<string, Dictionary<string, JsEnum>> all = new();

    JsEnum(string type, string name, int index) => (Type, Name, Index) = (type, name, index);
    public string Type { get; }
    public string Name { get; }
    public int Index { get; }
    public override string ToString() => Type + "." + Name;

    // The enumerations the project's scripts name, with the DOM's member names.
    static JsEnum()
    {
        foreach (var line in """
            DialogModes ALL ERROR NO
            LayerKind NORMAL TEXT SOLIDFILL GRADIENTFILL PATTERNFILL LEVELS CURVES COLORBALANCE BRIGHTNESSCONTRAST HUESATURATION SELECTIVECOLOR CHANNELMIXER GRADIENTMAP INVERSION THRESHOLD POSTERIZE SMARTOBJECT PHOTOFILTER EXPOSURE LAYER3D VIDEO BLACKANDWHITE VIBRANCE COLORLOOKUP
            BlendMode PASSTHROUGH NORMAL DISSOLVE DARKEN MULTIPLY COLORBURN LINEARBURN DARKERCOLOR LIGHTEN SCREEN COLORDODGE LINEARDODGE LIGHTERCOLOR OVERLAY SOFTLIGHT HARDLIGHT VIVIDLIGHT LINEARLIGHT PINLIGHT HARDMIX DIFFERENCE EXCLUSION SUBTRACT DIVIDE HUE SATURATION SATURATIONBLEND COLORBLEND LUMINOSITY
            ColorBlendMode NORMAL DISSOLVE DARKEN MULTIPLY COLORBURN LINEARBURN LIGHTEN SCREEN COLORDODGE LINEARDODGE OVERLAY SOFTLIGHT HARDLIGHT VIVIDLIGHT LINEARLIGHT PINLIGHT DIFFERENCE EXCLUSION HUE SATURATION COLOR LUMINOSITY BEHIND CLEAR HARDMIXBLEND LIGHTERCOLOR DARKERCOLOR SUBTRACT DIVIDE
            DescValueType INTEGERTYPE DOUBLETYPE UNITDOUBLE STRINGTYPE BOOLEANTYPE LISTTYPE OBJECTTYPE ENUMERATEDTYPE REFERENCETYPE CLASSTYPE ALIASTYPE RAWTYPE LARGEINTEGERTYPE
            Units PIXELS INCHES CM MM POINTS PICAS PERCENT
            ResampleMethod NONE NEARESTNEIGHBOR BILINEAR BICUBIC BICUBICSHARPER BICUBICSMOOTHER BICUBICAUTOMATIC AUTOMATIC PRESERVEDETAILS
            ElementPlacement INSIDE PLACEATBEGINNING PLACEATEND PLACEBEFORE PLACEAFTER
            BitsPerChannelType ONE EIGHT SIXTEEN THIRTYTWO
            ColorProfile NONE WORKING CUSTOM
            BMPDepthType ONE FOUR EIGHT SIXTEEN TWENTYFOUR THIRTYTWO BMP_A1R5G5B5 BMP_A4R4G4B4 BMP_A8R8G8B8 BMP_R5G6B5 BMP_R8G8B8 BMP_X1R5G5B5 BMP_X4R4G4B4 BMP_X8R8G8B8
            NewDocumentMode GRAYSCALE RGB CMYK LAB BITMAP
            DocumentMode GRAYSCALE RGB CMYK LAB BITMAP INDEXEDCOLOR MULTICHANNEL DUOTONE
            DocumentFill WHITE BACKGROUNDCOLOR TRANSPARENT
            SaveOptions DONOTSAVECHANGES PROMPTTOSAVECHANGES SAVECHANGES
            AnchorPosition TOPLEFT TOPCENTER TOPRIGHT MIDDLELEFT MIDDLECENTER MIDDLERIGHT BOTTOMLEFT BOTTOMCENTER BOTTOMRIGHT
            RasterizeType ENTIRELAYER FILLCONTENT LAYERCLIPPINGPATH LINKEDLAYERS SHAPE TEXTCONTENTS VECTORMASK
            OperatingSystem OS2 WINDOWS
            ReferenceFormType CLASSTYPE ENUMERATED IDENTIFIER INDEX NAME OFFSET PROPERTY
            ShapeOperation SHAPEADD SHAPEINTERSECT SHAPESUBTRACT SHAPEXOR
            """.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            var words = line.Split(' ');
            all[words[0]] = words.Skip(1).Select((n, i) => new JsEnum(words[0], n, i + 1)).ToDictionary(e => e.Name);
        }
    }

    public static IReadOnlyDictionary<string, Dictionary<string, JsEnum>> Types => all;
    public static JsEnum Get(string type, string name) => all[type][name];
}

/// <summary>A measure with its unit, as `800 px`.</summary>
public sealed class UnitValue(double value, string type)
{
    public double Value { get; set; } = value;
    public string Type { get; set; } = type;
    public override string ToString() => Num(Value) + " " + Type;

    internal static string Num(double d) => d.ToString("R", CultureInfo.InvariantCulture);
}

/// <summary>A layer's bounds: left, top, right, bottom, written "0 px,0 px,10 px,10 px".</summary>
public sealed class Bounds(IEnumerable<UnitValue> values) : List<UnitValue>(values)
{
    public override string ToString() => string.Join(",", this);
}

public sealed class Preferences(Application app)
{
    public Application Parent => app;
    public JsEnum RulerUnits { get; set; } = JsEnum.Get("Units", "PIXELS");
    public override string ToString() => "[Preferences]";
}

public sealed class Application
{
    internal const string VersionNumber = "24.7.0";
    readonly List<Document> documents = [];
    Document? active;
    int lastDocumentId;

    public Application() => Preferences = new Preferences(this);

    public string Name => "Adobe Photoshop";
    public string Version => VersionNumber;
    public Preferences Preferences { get; }
    public Documents Documents => new(this, documents);
    public string SystemInformation =>
        $"Adobe Photoshop Version: {Version}\nOperating System: {Environment.OSVersion}\nPlug-ins:\nJSX host plug-in ({PsWrapper.PluginGuid})\n{ExportPlugIn.SystemInformationLine}";

    public Document ActiveDocument
    {
        get => active ?? throw new PhotoshopError("The command “Get” is not currently available.");
        set => active = documents.Contains(value) ? value : throw PhotoshopError.NoSuchElement();
    }

    internal ActionManager? Actions { get; set; }
    /// <summary>The move tool's option "show transform controls".</summary>
    internal bool ShowTransformControls { get; set; }
    /// <summary>The colour settings' policy for RGB documents' profiles: preserve embedded profiles, as installed.</summary>
    internal int RgbPolicy { get; set; } = TypeIds.StringId("preserve");

    public ActionDescriptor ExecuteAction(int eventId, ActionDescriptor? descriptor = null, JsValue? displayDialogs = null) =>
        Actions!.Execute(eventId, descriptor);
    public ActionDescriptor ExecuteActionGet(ActionReference reference) => Actions!.Get(reference);
    public int CharIDToTypeID(string charId) => TypeIds.CharId(charId);
    public int StringIDToTypeID(string stringId) => TypeIds.StringId(stringId);
    public string TypeIDToCharID(int typeId) => TypeIds.ToCharId(typeId);
    public string TypeIDToStringID(int typeId) => TypeIds.ToStringId(typeId);
    public void DoAction(string action, string from) =>
        throw new PhotoshopError($"The object “action “{action}” of set “{from}”” is not currently available.");

    internal IReadOnlyList<Document> AllDocuments => documents;
    internal int NextDocumentId() => ++lastDocumentId;

    internal Document AddDocument(Document doc)
    {
        documents.Add(doc);
        active = doc;
        return doc;
    }

    internal void CloseDocument(Document doc)
    {
        documents.Remove(doc);
        if (active == doc)
            active = documents.LastOrDefault();
    }

    /// <summary>Opens a PSD or PSB: its size, resolution and mode from the header, its layers from the layer records;
    /// another image (PNG, JPEG, BMP) as a flat document of its size.</summary>
    public Document Open(JsFile file, JsValue? asType = null, JsValue? asSmartObject = null)
    {
        if (documents.FirstOrDefault(d => d.FullPath == file.FsName) is { } open)
            return active = open;
        if (!File.Exists(file.FsName))
            throw new PhotoshopError($"File or folder does not exist: {file.FsName}");
        if (!PsdFile.IsPsd(file.FsName))
        {
            var info = SixLabors.ImageSharp.Image.Identify(file.FsName);
            var image = new Document(this, Path.GetFileName(file.FsName), info.Width, info.Height,
                info.Metadata.HorizontalResolution is > 1 and var res ? res : 72, JsEnum.Get("DocumentMode", "RGB"), JsEnum.Get("BitsPerChannelType", "EIGHT"))
            { FullPath = file.FsName };
            image.AddBackground();
            image.MarkSaved();
            return AddDocument(image);
        }
        var contents = PsdFile.Read(file.FsName);
        var header = contents.Header;
        var doc = new Document(this, Path.GetFileName(file.FsName), header.Width, header.Height, header.Resolution, header.Mode, header.Depth)
        { FullPath = file.FsName };
        doc.XmpMetadata.RawData = contents.Xmp ?? "";
        if (header.IsFlat)
            doc.AddBackground();
        else
            PsdLayers.Read(doc, contents);
        Timeline.FromResource(doc, contents.Animation);
        doc.MarkSaved();
        return AddDocument(doc);
    }

    internal double ToPixels(JsValue? v, double resolution, double fallback)
    {
        if (v is null || v.IsUndefined() || v.IsNull()) return fallback;
        if (v.ToObject() is UnitValue u) return FromUnit(u.Value, u.Type, resolution);
        return FromUnit(v.AsNumber(), UnitOf(Preferences.RulerUnits), resolution);
    }

    internal UnitValue FromPixels(double px, double resolution)
    {
        var unit = UnitOf(Preferences.RulerUnits);
        return new UnitValue(unit switch
        {
            "in" => px / resolution,
            "cm" => px / resolution * 2.54,
            "mm" => px / resolution * 25.4,
            "pt" => px / resolution * 72,
            "pc" => px / resolution * 6,
            _ => px,
        }, unit);
    }

    static double FromUnit(double value, string unit, double resolution) => unit switch
    {
        "in" => value * resolution,
        "cm" => value / 2.54 * resolution,
        "mm" => value / 25.4 * resolution,
        "pt" => value / 72 * resolution,
        "pc" => value / 6 * resolution,
        _ => value,
    };

    static string UnitOf(JsEnum units) => units.Name switch
    {
        "INCHES" => "in", "CM" => "cm", "MM" => "mm", "POINTS" => "pt", "PICAS" => "pc", "PERCENT" => "%", _ => "px",
    };

    public override string ToString() => "[Application " + Name + "]";
}

public sealed class Documents(Application app, List<Document> items)
{
    public Application Parent => app;
    public int Length => items.Count;
    public Document? this[int index] => index >= 0 && index < items.Count ? items[index] : null;
    public Document GetByName(string name) => items.FirstOrDefault(d => d.Name == name) ?? throw PhotoshopError.NoSuchElement();

    /// <summary>A new document: sizes in ruler units (or unit values), white fill giving a Background layer.</summary>
    public Document Add(JsValue? width = null, JsValue? height = null, JsValue? resolution = null, JsValue? name = null,
        JsValue? mode = null, JsValue? initialFill = null, JsValue? pixelAspectRatio = null, JsValue? bitsPerChannel = null,
        JsValue? colorProfileName = null)
    {
        var res = resolution is { } r && r.IsNumber() ? r.AsNumber() : 72;
        var id = app.NextDocumentId();
        var docMode = mode?.ToObject() is JsEnum m ? JsEnum.Get("DocumentMode", m.Name) : JsEnum.Get("DocumentMode", "RGB");
        var bits = bitsPerChannel?.ToObject() as JsEnum ?? JsEnum.Get("BitsPerChannelType", "EIGHT");
        var doc = new Document(app, name is { } n && n.IsString() ? n.AsString() : "Untitled-" + id,
            app.ToPixels(width, res, 504), app.ToPixels(height, res, 360), res, docMode, bits, id);
        if ((initialFill?.ToObject() as JsEnum)?.Name != "TRANSPARENT")
            doc.AddBackground();
        else
            doc.ArtLayers.Add();
        return app.AddDocument(doc);
    }

    public override string ToString() => "[Documents]";
}

public interface ILayerContainer
{
    List<Layer> Content { get; }
    Document Document { get; }
}

public sealed class Document : ILayerContainer
{
    readonly Application app;
    int lastLayerId, lastLayerNumber, lastGroupNumber;
    Layer? activeLayer;

    internal Document(Application app, string name, double width, double height, double resolution, JsEnum mode, JsEnum bits, int? id = null)
    {
        this.app = app;
        Name = name;
        WidthPx = width;
        HeightPx = height;
        Resolution = resolution;
        Mode = mode;
        BitsPerChannel = bits;
        Id = id ?? app.NextDocumentId();
    }

    public List<Layer> Content { get; } = [];
    Document ILayerContainer.Document => this;
    internal string? FullPath { get; set; }
    internal double WidthPx { get; set; }
    internal double HeightPx { get; set; }

    public Application Parent => app;
    public int Id { get; }
    public string Name { get; private set; }
    public UnitValue Width => app.FromPixels(WidthPx, Resolution);
    public UnitValue Height => app.FromPixels(HeightPx, Resolution);
    public double Resolution { get; private set; }
    public JsEnum Mode { get; set; }
    public JsEnum BitsPerChannel { get; set; }
    /// <summary>Unsaved once changed: what the document would write (its target layer aside: selecting changes nothing)
    /// differs from what it was opened from or last saved as, whichever change got it there.</summary>
    public bool Saved => savedState is not null && savedState == State();
    string? savedState;
    string State() => JsonSerializer.Serialize(PsdLayers.Contents(this) with { Target = null }, new JsonSerializerOptions { IncludeFields = true });
    internal void MarkSaved() => savedState = State();
    public bool Managed => false;
    public bool CloudDocument => false;
    public bool QuickMaskMode { get; set; }
    public string ColorProfileName { get; set; } = "sRGB IEC61966-2.1";
    public JsEnum ColorProfileType { get; set; } = JsEnum.Get("ColorProfile", "WORKING");
    public JsFolder Path => FullPath is null ? throw new PhotoshopError("The document has not yet been saved.") : new JsFolder(System.IO.Path.GetDirectoryName(FullPath)!);
    public JsFile FullName => FullPath is null ? throw new PhotoshopError("The document has not yet been saved.") : new JsFile(FullPath);
    public ArtLayers ArtLayers => new(this);
    public LayerSets LayerSets => new(this);
    public Layers Layers => new(this);
    public XmpMetadata XmpMetadata { get; } = new();
    public Selection Selection => new(this);
    public PathItems PathItems => new(this);
    public ColorSamplers ColorSamplers => new(this);
    internal List<ColorSampler> Samplers { get; } = [];
    internal bool HasSelection { get; set; }

    public Layer? ActiveLayer
    {
        get => activeLayer is not null && AllLayers().Contains(activeLayer) ? activeLayer : AllLayers().FirstOrDefault();
        set
        {
            activeLayer = value;
            selected.Clear();
            if (value is not null)
                selected.Add(value);
        }
    }

    /// <summary>Where a new layer over the active one goes: the active layer's container, the document when none is.</summary>
    internal ILayerContainer ActiveContainer => ActiveLayer?.Container ?? this;

    /// <summary>A new layer made in ActiveContainer, put over the active layer (at the top when none is) and made the active one.</summary>
    internal void InsertOverActive(Layer layer)
    {
        layer.Container.Content.Insert(ActiveLayer is { } active ? Math.Max(layer.Container.Content.IndexOf(active), 0) : 0, layer);
        ActiveLayer = layer;
    }

    readonly List<Layer> selected = [];

    /// <summary>A layer added to the selected ones (slct with addToSelection); it becomes the active one.</summary>
    internal void AddToSelection(Layer layer)
    {
        if (!selected.Contains(layer))
            selected.Add(layer);
        activeLayer = layer;
    }

    /// <summary>The selected layers, top first; the active one when no other is.</summary>
    internal List<Layer> SelectedLayers()
    {
        var all = AllLayers().ToList();
        var chosen = all.Where(selected.Contains).ToList();
        return chosen.Count > 0 ? chosen : ActiveLayer is { } a ? [a] : [];
    }

    int lastFillNumber;
    internal int NextFillNumber() => ++lastFillNumber;

    internal int NextLayerId() => ++lastLayerId;
    internal void SeeLayerId(int id) => lastLayerId = Math.Max(lastLayerId, id);
    internal string NextLayerName() => "Layer " + ++lastLayerNumber;
    internal string NextGroupName() => "Group " + ++lastGroupNumber;

    internal void AddBackground() =>
        Content.Add(new ArtLayer(this, this, "Background") { IsBackgroundLayer = true, AllLocked = false, PositionLocked = true });

    /// <summary>Every layer and layer set, top first, sets before their content.</summary>
    internal IEnumerable<Layer> AllLayers() => Flatten(Content);

    static IEnumerable<Layer> Flatten(IEnumerable<Layer> items) =>
        items.SelectMany(l => l is LayerSet s ? new[] { l }.Concat(Flatten(s.Content)) : [l]);

    public void Close(JsValue? saving = null)
    {
        if ((saving?.ToObject() as JsEnum)?.Name == "SAVECHANGES")
            Save();
        app.CloseDocument(this);
    }

    public void Save() => Write(FullName.FsName, "psd", false);

    /// <summary>Writes a blank file of the document's size: PNG, BMP or (by default) PSD.</summary>
    public void SaveAs(JsFile file, JsValue? options = null, bool asCopy = false, JsValue? extensionType = null) =>
        Write(file.FsName, options?.ToObject() switch { PNGSaveOptions => "png", BMPSaveOptions => "bmp", _ => "psd" }, asCopy);

    internal void Write(string path, string kind, bool asCopy)
    {
        // a PNG of layers that cover nothing shown (no background, each shown layer empty) is transparent
        if (kind == "png" && Content.Count > 0 && !AllLayers().OfType<ArtLayer>().Any(l => l.Shown && (l.IsBackgroundLayer || !l.IsEmpty)))
            PsdFile.WriteBlankPng(path, (int)Math.Round(WidthPx), (int)Math.Round(HeightPx), true, Resolution);
        else
            PsdFile.Write(path, kind, PsdLayers.Contents(this));
        if (!asCopy && kind == "psd")
        {
            FullPath = path;
            Name = System.IO.Path.GetFileName(path);
            MarkSaved();
        }
        if (kind == "psd" && EditedFrom is { Smart: not null } layer && path == FullPath)
            SmartObjects.Update(layer, File.ReadAllBytes(path), WidthPx, HeightPx);
    }

    /// <summary>The smart object layer whose contents this document is, opened by placedLayerEditContents.</summary>
    internal ArtLayer? EditedFrom { get; set; }
    internal double[]? SelectionRect { get; set; }
    /// <summary>The channel selected on its own (a layer mask, a colour channel), -1 when none is: the composite.</summary>
    internal int SelectedChannel { get; set; } = -1;

    public Document Duplicate(string? name = null, bool mergeLayersOnly = false)
    {
        var copy = new Document(app, name ?? Name + " copy", WidthPx, HeightPx, Resolution, Mode, BitsPerChannel);
        copy.XmpMetadata.RawData = XmpMetadata.RawData;
        foreach (var l in Content)
            copy.Content.Add(l.CopyInto(copy, copy));
        Timeline.Copy(this, copy);
        return app.AddDocument(copy);
    }

    public void ResizeImage(JsValue? width = null, JsValue? height = null, JsValue? resolution = null, JsValue? resampleMethod = null, JsValue? amount = null)
    {
        var newRes = resolution is { } r && r.IsNumber() ? r.AsNumber() : Resolution;
        var w = app.ToPixels(width, newRes, double.NaN);
        var h = app.ToPixels(height, newRes, double.NaN);
        var scale = newRes / Resolution;
        (WidthPx, HeightPx) = (double.IsNaN(w) ? double.IsNaN(h) ? WidthPx * scale : WidthPx * h / HeightPx : w,
                               double.IsNaN(h) ? double.IsNaN(w) ? HeightPx * scale : HeightPx * w / WidthPx : h);
        Resolution = newRes;
    }

    public void Crop(JsValue bounds, JsValue? angle = null, JsValue? width = null, JsValue? height = null)
    {
        var b = bounds.AsArray();
        double At(uint i) => app.ToPixels(b[i], Resolution, 0);
        CropTo(At(0), At(1), At(2), At(3));
    }

    /// <summary>The canvas cut to a rectangle: layers keep their place on the page, counted from its new corner.</summary>
    internal void CropTo(double left, double top, double right, double bottom)
    {
        foreach (var layer in AllLayers())
            layer.Offset(-left, -top);
        (WidthPx, HeightPx) = (right - left, bottom - top);
    }

    public void Flatten()
    {
        Content.Clear();
        AddBackground();
    }

    public void MergeVisibleLayers()
    {
        var visible = AllLayers().OfType<ArtLayer>().Where(l => l.Visible).ToList();
        if (visible.Count < 2) return;
        foreach (var l in visible.Skip(1))
            l.Remove();
        visible[0].Kind = JsEnum.Get("LayerKind", "NORMAL");
    }

    public void RasterizeAllLayers()
    {
        foreach (var l in AllLayers().OfType<ArtLayer>())
            l.Rasterize();
    }

    public void RevealAll() { }

    public override string ToString() => "[Document " + Name + "]";
}

public abstract class Layer
{
    protected Layer(Document doc, ILayerContainer parent, string name)
    {
        Doc = doc;
        Container = parent;
        Name = name;
        Id = doc.NextLayerId();
        // a new layer set passes through
        BlendMode = JsEnum.Get("BlendMode", this is LayerSet ? "PASSTHROUGH" : "NORMAL");
    }

    internal Document Doc { get; }
    internal ILayerContainer Container { get; set; }
    internal HashSet<Layer> Links { get; set; } = [];
    /// <summary>What the layer's content covers, in pixels: left, top, right, bottom (all 0 when empty).</summary>
    internal double Left, Top, Right, Bottom;
    internal string Xmp { get; set; } = "";

    public int Id { get; internal set; }
    public string Name { get; set; }
    public bool Visible { get; set; } = true;
    /// <summary>The layer is shown: it and every layer set it is in are visible.</summary>
    internal bool Shown => Visible && (Container is not LayerSet set || set.Shown);
    public double Opacity { get; set; } = 100;
    public JsEnum BlendMode { get; set; }
    public bool AllLocked { get; set; }
    public object Parent => Container;
    public double FillOpacity { get; set; } = 100;
    public Bounds Bounds => new(PixelBounds.Select(v => Doc.Parent.FromPixels(v, Doc.Resolution)));
    public Bounds BoundsNoEffects => Bounds;

    /// <summary>The bounds in pixels; a layer set's are those of its content.</summary>
    internal virtual double[] PixelBounds => [Left, Top, Right, Bottom];

    internal bool IsEmpty => PixelBounds is var b && (b[2] <= b[0] || b[3] <= b[1]);

    internal void Cover(double[] rect)
    {
        if (IsEmpty) (Left, Top, Right, Bottom) = (rect[0], rect[1], rect[2], rect[3]);
        else (Left, Top, Right, Bottom) = (Math.Min(Left, rect[0]), Math.Min(Top, rect[1]), Math.Max(Right, rect[2]), Math.Max(Bottom, rect[3]));
    }

    internal virtual void Offset(double dx, double dy)
    {
        if (IsEmpty) return;
        (Left, Top, Right, Bottom) = (Left + dx, Top + dy, Right + dx, Bottom + dy);
    }

    internal virtual void Scale(double sx, double sy, double ox, double oy)
    {
        if (IsEmpty) return;
        (Left, Top, Right, Bottom) = (ox + (Left - ox) * sx, oy + (Top - oy) * sy, ox + (Right - ox) * sx, oy + (Bottom - oy) * sy);
    }

    protected T CopyCommon<T>(T copy) where T : Layer
    {
        (copy.Visible, copy.Opacity, copy.FillOpacity, copy.BlendMode, copy.Xmp) = (Visible, Opacity, FillOpacity, BlendMode, Xmp);
        (copy.Left, copy.Top, copy.Right, copy.Bottom) = (Left, Top, Right, Bottom);
        return copy;
    }
    public Layers LinkedLayers => new(Doc, Links.ToList());

    internal abstract Layer CopyInto(Document doc, ILayerContainer parent);

    public void Remove()
    {
        if (!Container.Content.Remove(this))
            throw PhotoshopError.NoSuchElement();
        foreach (var l in Links) l.Links.Remove(this);
    }

    public Layer Duplicate(JsValue? relativeObject = null, JsValue? insertionLocation = null) =>
        DuplicateTo(relativeObject?.ToObject(), (insertionLocation?.ToObject() as JsEnum)?.Name);

    /// <summary>A copy above the layer, or placed relative to a layer, set or document (into another document, under the same name).</summary>
    internal Layer DuplicateTo(object? rel, string? placement)
    {
        var target = rel switch { Document d => d, Layer l => l.Doc, _ => Doc };
        if (target != Doc)
        {
            // into another document: the same name, placed there
            var moved = CopyInto(target, target);
            target.Content.Insert(0, moved);
            moved.MoveTo(rel, placement);
            target.ActiveLayer = moved;
            return moved;
        }
        var copy = CopyInto(Doc, Container);
        copy.Name = Name + " copy";
        Container.Content.Insert(Container.Content.IndexOf(this), copy);
        if (rel is not null)
            copy.MoveTo(rel, placement);
        return copy;
    }

    public void Move(JsValue relativeObject, JsValue? insertionLocation = null) =>
        MoveTo(relativeObject.ToObject(), (insertionLocation?.ToObject() as JsEnum)?.Name);

    public void MoveToEnd(JsValue container) => MoveTo(container.ToObject(), "PLACEATEND");

    /// <summary>Moves the layer relative to a layer or into a layer set or document (ElementPlacement).</summary>
    internal void MoveTo(object? rel, string? placement)
    {
        placement ??= "PLACEBEFORE";
        if (rel is ILayerContainer set && placement is "INSIDE" or "PLACEATBEGINNING" or "PLACEATEND")
        {
            Container.Content.Remove(this);
            Container = set;
            set.Content.Insert(placement == "PLACEATEND" ? set.Content.Count : 0, this);
        }
        else if (rel is Layer other && other != this)
        {
            Container.Content.Remove(this);
            Container = other.Container;
            var i = other.Container.Content.IndexOf(other);
            other.Container.Content.Insert(placement == "PLACEAFTER" ? i + 1 : i, this);
        }
        else
            throw new PhotoshopError("Illegal argument - argument 1");
    }

    public void Link(Layer with)
    {
        Links.Add(with);
        with.Links.Add(this);
    }

    public void Unlink()
    {
        foreach (var l in Links) l.Links.Remove(this);
        Links.Clear();
    }

    public Layer Merge()
    {
        var i = Container.Content.IndexOf(this);
        if (this is LayerSet set)
        {
            // a set merges into one layer of its name covering what its content covers
            var merged = new ArtLayer(Doc, Container, Name) { Visible = Visible, Opacity = Opacity, BlendMode = JsEnum.Get("BlendMode", "NORMAL") };
            var b = set.PixelBounds;
            (merged.Left, merged.Top, merged.Right, merged.Bottom) = (b[0], b[1], b[2], b[3]);
            Container.Content[i] = merged;
            Doc.ActiveLayer = merged;
            return merged;
        }
        if (i + 1 >= Container.Content.Count || Container.Content[i + 1] is not ArtLayer below)
            throw PhotoshopError.NotAvailable("Merge Layers");
        // merged down: the layer below, a plain layer now, covers what both covered
        var covered = IsEmpty ? null : PixelBounds;
        Remove();
        below.Rasterize();
        if (covered is not null)
            below.Cover(covered);
        return below;
    }

    public void Translate(JsValue? deltaX = null, JsValue? deltaY = null) =>
        Offset(Doc.Parent.ToPixels(deltaX, Doc.Resolution, 0), Doc.Parent.ToPixels(deltaY, Doc.Resolution, 0));

    /// <summary>Scales the layer by percentages about its anchor (the centre by default).</summary>
    public void Resize(JsValue? horizontal = null, JsValue? vertical = null, JsValue? anchor = null)
    {
        var b = PixelBounds;
        var sx = horizontal is { } h && h.IsNumber() ? h.AsNumber() / 100 : 1;
        var sy = vertical is { } v && v.IsNumber() ? v.AsNumber() / 100 : 1;
        var name = (anchor?.ToObject() as JsEnum)?.Name ?? "MIDDLECENTER";
        var ox = name.EndsWith("LEFT") ? b[0] : name.EndsWith("RIGHT") ? b[2] : (b[0] + b[2]) / 2;
        var oy = name.StartsWith("TOP") ? b[1] : name.StartsWith("BOTTOM") ? b[3] : (b[1] + b[3]) / 2;
        Scale(sx, sy, ox, oy);
    }

    public void Rotate(JsValue? angle = null, JsValue? anchor = null) { }
}

/// <summary>A smart object's contents: the id Photoshop gives them, the file name they open under, the file's bytes,
/// and where they are placed (the corners of the placed contents, clockwise from top left).</summary>
internal sealed record SmartObject(string Id, string FileName, byte[] Data, double[] Transform, double Width, double Height)
{
    public string DocumentId => "adobe:docid:photoshop:" + Id;

    /// <summary>The corners of a rectangle, clockwise from top left: contents placed unturned over it.</summary>
    internal static double[] Corners(double left, double top, double right, double bottom) => [left, top, right, top, right, bottom, left, bottom];

    /// <summary>The corners scaled by sx, sy about (ox, oy).</summary>
    internal double[] Scaled(double sx, double sy, double ox, double oy) =>
        Transform.Select((v, i) => i % 2 == 0 ? ox + (v - ox) * sx : oy + (v - oy) * sy).ToArray();
}

public sealed class ArtLayer(Document doc, ILayerContainer parent, string name) : Layer(doc, parent, name)
{
    public JsEnum Kind { get; set; } = JsEnum.Get("LayerKind", "NORMAL");
    public bool IsBackgroundLayer { get; set; }
    public bool PositionLocked { get; set; }
    public bool PixelsLocked { get; set; }
    public bool TransparentPixelsLocked { get; set; }
    public bool Grouped { get; set; }
    internal SmartObject? Smart { get; set; }
    /// <summary>A solid colour content layer's colour (red, green, blue).</summary>
    internal double[]? FillColor { get; set; }

    public void Rasterize(JsValue? target = null)
    {
        var b = PixelBounds;
        (Left, Top, Right, Bottom) = (b[0], b[1], b[2], b[3]);
        Kind = JsEnum.Get("LayerKind", "NORMAL");
        (Smart, FillColor) = (null, null);
    }

    internal override double[] PixelBounds => Smart is { Transform: var t }
        ? [Math.Min(t[0], t[6]), Math.Min(t[1], t[3]), Math.Max(t[2], t[4]), Math.Max(t[5], t[7])]
        : base.PixelBounds;

    internal override void Offset(double dx, double dy)
    {
        base.Offset(dx, dy);
        if (Smart is { } so)
            Smart = so with { Transform = so.Transform.Select((v, i) => v + (i % 2 == 0 ? dx : dy)).ToArray() };
    }

    internal override void Scale(double sx, double sy, double ox, double oy)
    {
        base.Scale(sx, sy, ox, oy);
        if (Smart is { } so)
            Smart = so with { Transform = so.Scaled(sx, sy, ox, oy) };
    }

    internal override Layer CopyInto(Document doc, ILayerContainer parent) =>
        CopyCommon(new ArtLayer(doc, parent, Name) { Kind = Kind, IsBackgroundLayer = IsBackgroundLayer, Smart = Smart, FillColor = FillColor });

    public override string ToString() => "[ArtLayer " + Name + "]";
}

public sealed class LayerSet(Document doc, ILayerContainer parent, string name) : Layer(doc, parent, name), ILayerContainer
{
    public List<Layer> Content { get; } = [];
    Document ILayerContainer.Document => Doc;
    public ArtLayers ArtLayers => new(this);
    public LayerSets LayerSets => new(this);
    public Layers Layers => new(this);

    internal override Layer CopyInto(Document doc, ILayerContainer parent)
    {
        var copy = CopyCommon(new LayerSet(doc, parent, Name));
        copy.Content.AddRange(Content.Select(l => l.CopyInto(doc, copy)));
        return copy;
    }

    internal override double[] PixelBounds
    {
        get
        {
            var covered = Content.Where(l => !l.IsEmpty).Select(l => l.PixelBounds).ToList();
            return covered.Count == 0 ? [0, 0, 0, 0]
                : [covered.Min(b => b[0]), covered.Min(b => b[1]), covered.Max(b => b[2]), covered.Max(b => b[3])];
        }
    }

    internal override void Offset(double dx, double dy)
    {
        foreach (var l in Content) l.Offset(dx, dy);
    }

    internal override void Scale(double sx, double sy, double ox, double oy)
    {
        foreach (var l in Content) l.Scale(sx, sy, ox, oy);
    }

    public override string ToString() => "[LayerSet " + Name + "]";
}

/// <summary>A container's layers of one kind, top first: `length`, `[i]`, `getByName`, and `add` of a new one at the top.</summary>
public abstract class LayerCollection<T>(ILayerContainer owner, IEnumerable<Layer>? items = null) where T : Layer
{
    protected readonly ILayerContainer Owner = owner;
    List<T> Items => (items ?? Owner.Content).OfType<T>().ToList();

    public object Parent => Owner;
    public int Length => Items.Count;
    public T? this[int index] => index >= 0 && index < Items.Count ? Items[index] : null;
    public T GetByName(string name) => Items.FirstOrDefault(l => l.Name == name) ?? throw PhotoshopError.NoSuchElement();

    protected T Insert(T layer)
    {
        Owner.Content.Insert(0, layer);
        Owner.Document.ActiveLayer = layer;
        return layer;
    }
}

public sealed class ArtLayers(ILayerContainer owner) : LayerCollection<ArtLayer>(owner)
{
    public ArtLayer Add() => Insert(new ArtLayer(Owner.Document, Owner, Owner.Document.NextLayerName()));
    public override string ToString() => "[ArtLayers]";
}

public sealed class LayerSets(ILayerContainer owner) : LayerCollection<LayerSet>(owner)
{
    public LayerSet Add() => Insert(new LayerSet(Owner.Document, Owner, Owner.Document.NextGroupName()));
    public override string ToString() => "[LayerSets]";
}

public sealed class Layers(ILayerContainer owner, IEnumerable<Layer>? items = null) : LayerCollection<Layer>(owner, items)
{
    public override string ToString() => "[Layers]";
}

public sealed class PNGSaveOptions
{
    public int Compression { get; set; } = 6;
    public bool Interlaced { get; set; }
    public override string ToString() => "[PNGSaveOptions]";
}

public sealed class BMPSaveOptions
{
    public bool AlphaChannels { get; set; }
    public JsEnum Depth { get; set; } = JsEnum.Get("BMPDepthType", "TWENTYFOUR");
    public bool FlipRowOrder { get; set; }
    public JsEnum OsType { get; set; } = JsEnum.Get("OperatingSystem", "WINDOWS");
    public bool RleCompression { get; set; }
    public override string ToString() => "[BMPSaveOptions]";
}

public sealed class PhotoshopSaveOptions
{
    public bool AlphaChannels { get; set; } = true;
    public bool Annotations { get; set; } = true;
    public bool EmbedColorProfile { get; set; }
    public bool Layers { get; set; } = true;
    public bool SpotColors { get; set; }
    public override string ToString() => "[PhotoshopSaveOptions]";
}

public sealed class RGBColor
{
    public double Red { get; set; }
    public double Green { get; set; }
    public double Blue { get; set; }
    public override string ToString() => "[RGBColor]";
}

public sealed class GrayColor
{
    public double Gray { get; set; }
    public override string ToString() => "[GrayColor]";
}

public sealed class SolidColor
{
    public RGBColor Rgb { get; set; } = new();
    public override string ToString() => "[SolidColor]";
}

public sealed class XmpMetadata
{
    public string RawData { get; set; } = "";
    public override string ToString() => "[XMPMetadata]";
}

/// <summary>A document's paths: none is ever drawn here, so there are none.</summary>
public sealed class PathItems(Document doc)
{
    public Document Parent => doc;
    public int Length => 0;
    public object? this[int index] => null;
    public object GetByName(string name) => throw PhotoshopError.NoSuchElement();
    public override string ToString() => "[PathItems]";
}

/// <summary>A document's colour samplers, each at a point, in the order they were added.</summary>
public sealed class ColorSamplers(Document doc)
{
    public Document Parent => doc;
    public int Length => doc.Samplers.Count;
    public ColorSampler? this[int index] => index >= 0 && index < doc.Samplers.Count ? doc.Samplers[index] : null;

    /// <summary>A sampler at a point given in ruler units (or unit values).</summary>
    public ColorSampler Add(JsValue position)
    {
        var sampler = new ColorSampler(doc);
        sampler.Move(position);
        doc.Samplers.Add(sampler);
        return sampler;
    }

    public void RemoveAll() => doc.Samplers.Clear();
    public override string ToString() => "[ColorSamplers]";
}

/// <summary>A colour sampler: the colour at its point is that of the topmost visible layer there that has one, a solid
/// colour layer or the white Background (the pixels of other layers are blank, transparent).</summary>
public sealed class ColorSampler(Document doc)
{
    double x, y;

    public Document Parent => doc;
    public Bounds Position => new([doc.Parent.FromPixels(x, doc.Resolution), doc.Parent.FromPixels(y, doc.Resolution)]);

    public SolidColor Color
    {
        get
        {
            var rgb = doc.AllLayers().OfType<ArtLayer>().Where(l => l.Shown).Select(l => l switch
            {
                { IsBackgroundLayer: true } => new double[] { 255, 255, 255 },
                { FillColor: { } c } when l.PixelBounds is var b && x >= b[0] && x < b[2] && y >= b[1] && y < b[3] => c,
                _ => (double[]?)null,
            }).FirstOrDefault(c => c is not null)
                // no colour under it: transparent pixels, which have none
                ?? throw new PhotoshopError("The color sampler is over transparent pixels: the command “Get” is not currently available.");
            return new SolidColor { Rgb = new RGBColor { Red = rgb[0], Green = rgb[1], Blue = rgb[2] } };
        }
    }

    public void Move(JsValue position)
    {
        var p = position.AsArray();
        (x, y) = (doc.Parent.ToPixels(p[0], doc.Resolution, 0), doc.Parent.ToPixels(p[1], doc.Resolution, 0));
    }

    public void Remove() => doc.Samplers.Remove(this);
    public override string ToString() => "[ColorSampler]";
}

/// <summary>A document's selection: selecting keeps nothing to draw with, and filling has no pixels to change.</summary>
public sealed class Selection(Document doc)
{
    public Document Parent => doc;
    public bool Solid => doc.HasSelection;
    public Bounds Bounds => doc.SelectionRect is { } r
        ? new(r.Select(v => doc.Parent.FromPixels(v, doc.Resolution)))
        : throw new PhotoshopError("The property “bounds” is not currently available.");

    public void SelectAll()
    {
        doc.HasSelection = true;
        doc.SelectionRect = [0, 0, doc.WidthPx, doc.HeightPx];
    }

    public void Deselect()
    {
        doc.HasSelection = false;
        doc.SelectionRect = null;
    }

    /// <summary>Selects a region given by its points: its bounding rectangle.</summary>
    public void Select(JsValue region, JsValue? type = null, JsValue? feather = null, JsValue? antiAlias = null)
    {
        var points = region.AsArray().Select(p => p.AsArray()).Select(p => (X: doc.Parent.ToPixels(p[0], doc.Resolution, 0), Y: doc.Parent.ToPixels(p[1], doc.Resolution, 0))).ToList();
        doc.HasSelection = true;
        doc.SelectionRect = [points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y)];
    }

    /// <summary>Filling covers the selection on the active layer (no pixels are kept, only what they cover).</summary>
    public void Fill(JsValue fillType, JsValue? mode = null, JsValue? opacity = null, JsValue? preserveTransparency = null)
    {
        if (doc.SelectionRect is { } r && doc.ActiveLayer is ArtLayer layer)
            layer.Cover(r);
    }

    public override string ToString() => "[Selection]";
}
