// Stands in for Photoshop's Action Manager as scripts reach it: ActionDescriptor, ActionReference and
// ActionList, the type ids (charIDToTypeID, stringIDToTypeID), and executeAction/executeActionGet,
// which answer from the object model (Dom.cs) for the events and references the project's scripts use.
// An event or reference the model cannot answer fails as Photoshop fails a command that is not available.
using Jint.Native;

namespace Photoshop.Host;

/// <summary>Type ids: a four-character code is its four bytes, big-endian; a string id without one gets
/// a number of its own, kept for typeIDToStringID.</summary>
public static class TypeIds
{
    static readonly Dictionary<string, int> byString = new();
    static readonly Dictionary<int, string> byId = new();
    static int lastRuntimeId = 10000;

    static TypeIds()
    {
        // String ids and their four-character codes, as Photoshop's terminology pairs them.
        foreach (var pair in """
            null=null set=setd to=T    layer=Lyr  document=Dcmn name=Nm   visible=Vsbl layerID=LyrI itemIndex=ItmI
            documentID=DocI ordinal=Ordn targetEnum=Trgt property=Prpr select=slct show=Shw  hide=Hd   delete=Dlt 
            make=Mk   using=Usng from=From open=Opn  save=save as=As   in=In   get=getd width=Wdth height=Hght
            resolution=Rslt title=Ttl  application=capp group=Grup mode=Md   numberOfLayers=NmbL makeVisible=MkVs
            PNGFormat=PNGF BMPFormat=BMPF photoshop35Format=Pht3 background=Bckg pixelsUnit=#Pxl densityUnit=#Rsl
            percentUnit=#Prc fileReference=FilR count=Cnt  actionSet=ASet action=Actn numberOfChildren=NmbC
            opacity=Opct
            """.Split((char[])[' ', '\n'], StringSplitOptions.RemoveEmptyEntries))
        {
            var (s, c) = (pair[..pair.IndexOf('=')], pair[(pair.IndexOf('=') + 1)..].PadRight(4));
            Register(s, CharId(c));
        }
    }

    static void Register(string s, int id)
    {
        byString[s] = id;
        byId.TryAdd(id, s);
    }

    public static int CharId(string charId) =>
        charId.Length == 4 ? charId.Aggregate(0, (v, c) => v << 8 | (byte)c) : throw new PhotoshopError("Illegal argument - argument 1");

    public static int StringId(string stringId)
    {
        lock (byString)
        {
            if (!byString.TryGetValue(stringId, out var id))
                Register(stringId, id = ++lastRuntimeId);
            return id;
        }
    }

    public static string ToStringId(int id)
    {
        lock (byString) return byId.GetValueOrDefault(id, "");
    }

    public static string ToCharId(int id)
    {
        var bytes = new[] { id >> 24, id >> 16, id >> 8, id }.Select(b => (char)(b & 0xFF)).ToArray();
        return bytes.All(c => c >= ' ' && c < 0x7F) ? new string(bytes) : "";
    }
}

/// <summary>One value of a descriptor or list: its type, the value, and the class/type/unit id it carries.</summary>
internal sealed record DescValue(string Type, object? Value, int Id = 0, int Id2 = 0);

/// <summary>The typed values by key or index that descriptors and lists share.</summary>
public abstract class ActionValues<TKey> where TKey : notnull
{
    internal abstract DescValue Get(TKey key);
    internal abstract void Put(TKey key, DescValue value);

    internal T Read<T>(TKey key, string type)
    {
        var v = Get(key);
        if (v.Type != type && !(type == "DOUBLETYPE" && v.Type is "UNITDOUBLE" or "INTEGERTYPE"))
            throw new PhotoshopError("Illegal argument - argument 1\n- Expected a value of type " + type);
        return type == "DOUBLETYPE" ? (T)(object)Convert.ToDouble(v.Value) : (T)v.Value!;
    }

    public JsEnum GetType(TKey key) => JsEnum.Get("DescValueType", Get(key).Type);
    public int GetInteger(TKey key) => Convert.ToInt32(Read<object>(key, "INTEGERTYPE"));
    public double GetLargeInteger(TKey key) => Read<double>(key, "LARGEINTEGERTYPE");
    public double GetDouble(TKey key) => Read<double>(key, "DOUBLETYPE");
    public double GetUnitDoubleValue(TKey key) => Read<double>(key, "UNITDOUBLE");
    public int GetUnitDoubleType(TKey key) => Get(key).Type == "UNITDOUBLE" ? Get(key).Id : throw new PhotoshopError("Illegal argument - argument 1");
    public string GetString(TKey key) => Read<string>(key, "STRINGTYPE");
    public bool GetBoolean(TKey key) => Read<bool>(key, "BOOLEANTYPE");
    public ActionList GetList(TKey key) => Read<ActionList>(key, "LISTTYPE");
    public ActionDescriptor GetObjectValue(TKey key) => Read<ActionDescriptor>(key, "OBJECTTYPE");
    public int GetObjectType(TKey key) => Get(key).Type == "OBJECTTYPE" ? Get(key).Id : throw new PhotoshopError("Illegal argument - argument 1");
    public int GetEnumerationType(TKey key)
    {
        Read<int>(key, "ENUMERATEDTYPE");
        return Get(key).Id;
    }
    public int GetEnumerationValue(TKey key) => Read<int>(key, "ENUMERATEDTYPE");
    public ActionReference GetReference(TKey key) => Read<ActionReference>(key, "REFERENCETYPE");
    public int GetClass(TKey key) => Read<int>(key, "CLASSTYPE");
    public JsFile GetPath(TKey key) => new(Read<string>(key, "ALIASTYPE"));
    public string GetData(TKey key) => Read<string>(key, "RAWTYPE");

    private protected void Set(TKey key, DescValue v) => Put(key, v);
    public void PutInteger(TKey key, int value) => Set(key, new("INTEGERTYPE", value));
    public void PutLargeInteger(TKey key, double value) => Set(key, new("LARGEINTEGERTYPE", value));
    public void PutDouble(TKey key, double value) => Set(key, new("DOUBLETYPE", value));
    public void PutUnitDouble(TKey key, int unitId, double value) => Set(key, new("UNITDOUBLE", value, unitId));
    public void PutString(TKey key, string value) => Set(key, new("STRINGTYPE", value));
    public void PutBoolean(TKey key, bool value) => Set(key, new("BOOLEANTYPE", value));
    public void PutList(TKey key, ActionList value) => Set(key, new("LISTTYPE", value));
    public void PutObject(TKey key, int classId, ActionDescriptor value) => Set(key, new("OBJECTTYPE", value, classId));
    public void PutEnumerated(TKey key, int enumType, int value) => Set(key, new("ENUMERATEDTYPE", value, enumType));
    public void PutReference(TKey key, ActionReference value) => Set(key, new("REFERENCETYPE", value));
    public void PutClass(TKey key, int classId) => Set(key, new("CLASSTYPE", classId));
    public void PutPath(TKey key, JsFile value) => Set(key, new("ALIASTYPE", value.FsName));
    public void PutData(TKey key, string value) => Set(key, new("RAWTYPE", value));
}

public sealed class ActionDescriptor : ActionValues<int>
{
    readonly List<(int Key, DescValue Value)> items = [];

    public int Count => items.Count;
    public int GetKey(int index) => index >= 0 && index < items.Count ? items[index].Key : throw PhotoshopError.NoSuchElement();
    public bool HasKey(int key) => items.Any(i => i.Key == key);
    public void Clear() => items.Clear();
    public void Erase(int key) => items.RemoveAll(i => i.Key == key);

    internal override DescValue Get(int key) =>
        items.FirstOrDefault(i => i.Key == key).Value ?? throw new PhotoshopError("The requested property does not exist.");

    internal override void Put(int key, DescValue value)
    {
        var i = items.FindIndex(x => x.Key == key);
        if (i >= 0) items[i] = (key, value);
        else items.Add((key, value));
    }

    internal DescValue? Find(int key) => items.FirstOrDefault(i => i.Key == key).Value;

    public override string ToString() => "[ActionDescriptor]";
}

public sealed class ActionList : ActionValues<int>
{
    readonly List<DescValue> items = [];

    public int Count => items.Count;
    public void Clear() => items.Clear();
    internal IReadOnlyList<DescValue> Items => items;

    internal override DescValue Get(int index) => index >= 0 && index < items.Count ? items[index] : throw PhotoshopError.NoSuchElement();
    internal override void Put(int index, DescValue value) => items.Add(value);

    // A list's put* take no key.
    public void PutInteger(int value) => PutInteger(0, value);
    public void PutString(string value) => PutString(0, value);
    public void PutBoolean(bool value) => PutBoolean(0, value);
    public void PutDouble(double value) => PutDouble(0, value);
    public void PutLargeInteger(double value) => PutLargeInteger(0, value);
    public void PutUnitDouble(int unitId, double value) => PutUnitDouble(0, unitId, value);
    public void PutList(ActionList value) => PutList(0, value);
    public void PutObject(int classId, ActionDescriptor value) => PutObject(0, classId, value);
    public void PutEnumerated(int enumType, int value) => PutEnumerated(0, enumType, value);
    public void PutReference(ActionReference value) => PutReference(0, value);
    public void PutClass(int classId) => PutClass(0, classId);
    public void PutPath(JsFile value) => PutPath(0, value);
    public void PutData(string value) => PutData(0, value);

    public override string ToString() => "[ActionList]";
}

/// <summary>A reference: its parts innermost first, each a class with a form (class, enumerated, identifier,
/// index, name, offset, property) and its value.</summary>
public sealed class ActionReference
{
    internal sealed record Part(int Class, string Form, object? Value = null, int EnumType = 0);
    internal readonly List<Part> Parts = [];

    public void PutClass(int classId) => Parts.Add(new(classId, "CLASSTYPE"));
    public void PutEnumerated(int classId, int enumType, int value) => Parts.Add(new(classId, "ENUMERATED", value, enumType));
    public void PutIdentifier(int classId, int id) => Parts.Add(new(classId, "IDENTIFIER", id));
    public void PutIndex(int classId, int index) => Parts.Add(new(classId, "INDEX", index));
    public void PutName(int classId, string name) => Parts.Add(new(classId, "NAME", name));
    public void PutOffset(int classId, int offset) => Parts.Add(new(classId, "OFFSET", offset));
    public void PutProperty(int classId, int key) => Parts.Add(new(classId, "PROPERTY", key));

    Part First => Parts.Count > 0 ? Parts[0] : throw new PhotoshopError("The reference is empty.");
    public int GetDesiredClass() => First.Class;
    public JsEnum GetForm() => JsEnum.Get("ReferenceFormType", First.Form);
    public int GetEnumeratedType() => First.EnumType;
    public int GetEnumeratedValue() => (int)First.Value!;
    public int GetIdentifier() => (int)First.Value!;
    public int GetIndex() => (int)First.Value!;
    public string GetName() => (string)First.Value!;
    public int GetOffset() => (int)First.Value!;
    public int GetProperty() => (int)First.Value!;

    public ActionReference GetContainer()
    {
        var container = new ActionReference();
        container.Parts.AddRange(Parts.Skip(1));
        return container;
    }

    public override string ToString() => "[ActionReference]";
}

/// <summary>executeAction and executeActionGet over the model.</summary>
internal sealed class ActionManager(Application app, JsxHostPlugIn plugIn)
{
    static readonly int Null = TypeIds.CharId("null"), To = TypeIds.CharId("T   "), Layer = TypeIds.CharId("Lyr "),
        Doc = TypeIds.CharId("Dcmn"), App = TypeIds.CharId("capp"), Name = TypeIds.CharId("Nm  "), Visible = TypeIds.CharId("Vsbl"),
        LayerId = TypeIds.CharId("LyrI"), ItemIndex = TypeIds.CharId("ItmI"), DocId = TypeIds.CharId("DocI"), Ordinal = TypeIds.CharId("Ordn"),
        Target = TypeIds.CharId("Trgt"), Using = TypeIds.CharId("Usng"), As = TypeIds.CharId("As  "), In = TypeIds.CharId("In  "),
        Copy = TypeIds.CharId("Cpy "), Width = TypeIds.CharId("Wdth"), Height = TypeIds.CharId("Hght"), Resolution = TypeIds.CharId("Rslt"),
        Title = TypeIds.CharId("Ttl "), Group = TypeIds.CharId("Grup"), Background = TypeIds.CharId("Bckg"), Pixels = TypeIds.CharId("#Pxl"),
        Density = TypeIds.CharId("#Rsl"), Percent = TypeIds.CharId("#Prc"), FileRef = TypeIds.CharId("FilR"), LayerCount = TypeIds.CharId("NmbL"),
        Opacity = TypeIds.CharId("Opct");
    static readonly int LayerSection = TypeIds.StringId("layerSection"), LayerSectionType = TypeIds.StringId("layerSectionType"),
        Zoom = TypeIds.StringId("zoom"), HasBackgroundLayer = TypeIds.StringId("hasBackgroundLayer"),
        SmartObjectKey = TypeIds.StringId("smartObject"), SmartObjectMore = TypeIds.StringId("smartObjectMore"),
        NonAffineTransform = TypeIds.StringId("nonAffineTransform"), Xmp = TypeIds.StringId("XMPMetadataAsUTF8"),
        FillOpacity = TypeIds.StringId("fillOpacity"), LayerKind = TypeIds.StringId("layerKind"), ContentLayer = TypeIds.StringId("contentLayer"),
        SelectionModifier = TypeIds.StringId("selectionModifier"), AddToSelection = TypeIds.StringId("addToSelection"),
        TargetLayers = TypeIds.StringId("targetLayers"), BoundsKey = TypeIds.StringId("bounds"), BoundsNoEffects = TypeIds.StringId("boundsNoEffects");
    static readonly int Top = TypeIds.CharId("Top "), Left = TypeIds.CharId("Left"), Bottom = TypeIds.CharId("Btom"), Right = TypeIds.CharId("Rght"),
        Linked = TypeIds.CharId("Lnkd"), Identity = TypeIds.CharId("Idnt"), Color = TypeIds.CharId("Clr "), Type = TypeIds.CharId("Type"),
        Shape = TypeIds.CharId("Shp "), Red = TypeIds.CharId("Rd  "), Green = TypeIds.CharId("Grn "), Blue = TypeIds.CharId("Bl  "),
        Size = TypeIds.CharId("Sz  "), Channel = TypeIds.CharId("Chnl");

    public ActionDescriptor Execute(int eventId, ActionDescriptor? desc)
    {
        desc ??= new ActionDescriptor();
        var reply = new ActionDescriptor();
        var ev = TypeIds.ToCharId(eventId) is { Length: 4 } c ? c : TypeIds.ToStringId(eventId);
        if ((ExportPlugIn.Execute(app, ev, desc) ?? SaveForWeb.Execute(app, ev, desc) ?? Timeline.Execute(app, ev, desc)) is { } answered) return answered;
        switch (ev)
        {
            case PsWrapper.PluginGuid:
                return plugIn.Execute(desc);
            case "Opn " when desc.Find(SmartObjectKey)?.Value is true:
                reply.PutInteger(DocId, SmartObjects.OpenAsSmartObject(app, desc.GetPath(Null).FsName).Id);
                return reply;
            case "Opn ":
                reply.PutInteger(DocId, app.Open(desc.GetPath(Null)).Id);
                return reply;
            case "newPlacedLayer":
                SmartObjects.Convert(app.ActiveDocument, ActiveArtLayer());
                return reply;
            case "placedLayerEditContents":
                reply.PutInteger(DocId, SmartObjects.Edit(app, ActiveArtLayer()).Id);
                return reply;
            case "Plc ":
                SmartObjects.Place(app.ActiveDocument, desc.GetPath(Null).FsName);
                reply.PutInteger(LayerId, app.ActiveDocument.ActiveLayer!.Id);
                return reply;
            case "rasterizeLayer":
                foreach (var layer in Layers(desc).OfType<ArtLayer>())
                    layer.Rasterize();
                return reply;
            case "trim":
                Trim(app.ActiveDocument);
                return reply;
            case "Crop":
                CropDocument(app.ActiveDocument, desc);
                return reply;
            case "Grdn" when app.ActiveDocument is var doc && doc.ActiveLayer is ArtLayer { Smart: null } layer:
                // a gradient fills the selection, else the canvas
                layer.Cover(doc.SelectionRect ?? [0, 0, doc.WidthPx, doc.HeightPx]);
                return reply;
            case "setd" when desc.Find(Null)?.Value is ActionReference r && r.GetDesiredClass() == MoveTool && desc.Find(To)?.Value is ActionDescriptor options:
                if (options.Find(TransformControls)?.Value is bool show)
                    app.ShowTransformControls = show;
                return reply;
            case "setd" when desc.Find(To)?.Value is ActionDescriptor settings && settings.Find(PolicyRgb)?.Value is int policy:
                app.RgbPolicy = policy;
                return reply;
            case "Dplc" when desc.Find(Null)?.Value is ActionReference r && r.Parts.Any(p => p.Class == Layer):
                foreach (var layer in Layers(desc))
                    layer.Doc.ActiveLayer = desc.Find(To)?.Value is ActionReference to && to.GetDesiredClass() == Doc
                        ? layer.DuplicateTo(ResolveDocument(to), "PLACEATBEGINNING")
                        : layer.DuplicateTo(null, null);
                return reply;
            case "Mk  " when desc.Find(Null)?.Value is ActionReference r && r.GetDesiredClass() == Doc && desc.Find(Using)?.Value is ActionReference from:
                reply.PutInteger(DocId, DuplicateIntoNewDocument(ResolveLayer(from)).Id);
                return reply;
            case "Mk  " when desc.Find(Null)?.Value is ActionReference r && r.GetDesiredClass() == ContentLayer:
                MakeContentLayer(desc);
                return reply;
            case "save":
                Save(desc);
                return reply;
            case "getd":
                return Get(desc.GetReference(Null));
            case "slct" when desc.Find(Null)?.Value is ActionReference r && r.GetDesiredClass() == Channel:
                // the target channel (the composite: no single channel) or another one, as a layer mask
                ResolveDocument(r).SelectedChannel = r.Parts[0] is { Form: "ENUMERATED" } part && (int)part.Value! == Target ? -1 : 1;
                return reply;
            case "slct":
                foreach (var layer in Layers(desc))
                {
                    if (desc.Find(SelectionModifier)?.Value is int modifier && modifier == AddToSelection)
                        layer.Doc.AddToSelection(layer);
                    else
                        layer.Doc.ActiveLayer = layer;
                    if (desc.Find(TypeIds.CharId("MkVs"))?.Value is true)
                        layer.Visible = true;
                }
                return reply;
            case "selectNoLayers":
                app.ActiveDocument.ActiveLayer = null;
                return reply;
            case "Shw " or "Hd  ":
                foreach (var layer in Layers(desc))
                    layer.Visible = ev == "Shw ";
                return reply;
            case "Dlt ":
                foreach (var layer in Layers(desc))
                    layer.Remove();
                return reply;
            case "setd" when desc.Find(Null)?.Value is ActionReference target && target.Parts.Any(p => p.Class == Layer) && desc.Find(To)?.Value is ActionDescriptor values:
                foreach (var layer in Layers(desc))
                    if (Timeline.IsProtection(values)) Timeline.SetProtection(layer, values);
                    else Set(layer, values);
                return reply;
            case "Mk  " when desc.Find(Null)?.Value is ActionReference r && (r.GetDesiredClass() == LayerSection || r.GetDesiredClass() == Layer):
                Make(r.GetDesiredClass() == LayerSection, desc);
                return reply;
        }
        throw PhotoshopError.NotAvailable(ev.Trim());
    }

    /// <summary>The layers an event's `null` names: one reference, or a list of them.</summary>
    IEnumerable<Layer> Layers(ActionDescriptor desc) => desc.Find(Null)?.Value switch
    {
        ActionReference r => Named(r),
        ActionList l => l.Items.SelectMany(v => Named((ActionReference)v.Value!)).ToList(),
        _ => throw new PhotoshopError("Illegal argument - argument 2"),
    };

    /// <summary>The layers a reference names: each of its layers' parts, put one after another, names one (layers hidden,
    /// shown or selected together).</summary>
    List<Layer> Named(ActionReference r) => r.Parts.Count(p => p.Class == Layer) < 2 ? [ResolveLayer(r)]
        : r.Parts.Where(p => p.Class == Layer).Select(p =>
        {
            var one = new ActionReference();
            one.Parts.AddRange([p, .. r.Parts.Where(q => q.Class != Layer)]);
            return ResolveLayer(one);
        }).ToList();

    Document ResolveDocument(ActionReference r)
    {
        var part = r.Parts.FirstOrDefault(p => p.Class == Doc);
        return part?.Form switch
        {
            null or "ENUMERATED" => app.ActiveDocument,
            "IDENTIFIER" => app.AllDocuments.FirstOrDefault(d => d.Id == (int)part.Value!),
            "INDEX" => app.AllDocuments.ElementAtOrDefault((int)part.Value! - 1),
            "NAME" => app.AllDocuments.FirstOrDefault(d => d.Name == (string)part.Value!),
            _ => null,
        } ?? throw PhotoshopError.NoSuchElement();
    }

    Layer ResolveLayer(ActionReference r)
    {
        var part = r.Parts.FirstOrDefault(p => p.Class == Layer) ?? throw new PhotoshopError("Illegal argument - argument 1");
        var doc = ResolveDocument(r);
        return part.Form switch
        {
            "ENUMERATED" => doc.ActiveLayer,
            "IDENTIFIER" => doc.AllLayers().FirstOrDefault(l => l.Id == (int)part.Value!),
            "NAME" => doc.AllLayers().FirstOrDefault(l => l.Name == (string)part.Value!),
            "INDEX" => ItemIndexes(doc).FirstOrDefault(x => x.Index == (int)part.Value! + (HasBackground(doc) ? 1 : 0)).Layer,
            _ => null,
        } ?? throw PhotoshopError.NoSuchElement();
    }

    /// <summary>Layers by item index, counted from 1 at the bottom, a layer set's end counting as one item.
    /// An index put in a reference counts from 0 when the document has a background layer.</summary>
    static IEnumerable<(int Index, Layer Layer)> ItemIndexes(Document doc)
    {
        var items = new List<Layer?>();
        void Add(IEnumerable<Layer> content)
        {
            foreach (var l in content.Reverse())
            {
                if (l is LayerSet s)
                {
                    items.Add(null);
                    Add(s.Content);
                }
                items.Add(l);
            }
        }
        Add(doc.Content);
        return items.Select((l, i) => (i + 1, l!)).Where(x => x.Item2 is not null);
    }

    static bool HasBackground(Document doc) => doc.Content.LastOrDefault() is ArtLayer { IsBackgroundLayer: true };

    public ActionDescriptor Get(ActionReference r)
    {
        var property = r.Parts.FirstOrDefault()?.Form == "PROPERTY" ? (int?)r.GetProperty() : null;
        var target = property is null ? r : r.GetContainer();
        var cls = target.Parts.FirstOrDefault()?.Class;
        ActionDescriptor all;
        if (cls == Layer) all = Describe(ResolveLayer(target));
        else if (cls == Doc) all = Describe(ResolveDocument(target));
        else if (cls == App) all = DescribeApp();
        else if (cls == Channel) (all = new ActionDescriptor()).PutInteger(ItemIndex, ResolveDocument(target).SelectedChannel);
        else throw PhotoshopError.NotAvailable("Get");
        if (property is not { } key)
            return all;
        var one = new ActionDescriptor();
        if (all.Find(key) is { } v)
            one.Put(key, v);
        return one;
    }

    ActionDescriptor Describe(Layer layer)
    {
        var d = new ActionDescriptor();
        d.PutString(Name, layer.Name);
        d.PutBoolean(Visible, layer.Visible);
        d.PutInteger(LayerId, layer.Id);
        d.PutInteger(ItemIndex, ItemIndexes(layer.Doc).First(x => x.Layer == layer).Index);
        // as Photoshop answers them: 0-255
        d.PutInteger(Opacity, (int)Math.Round(layer.Opacity * 2.55));
        d.PutInteger(FillOpacity, (int)Math.Round(layer.FillOpacity * 2.55));
        // This is always false here, while Photoshop answers true for a layer clipped to the one
        // below it.
        d.PutBoolean(Group, false);
        d.PutBoolean(Background, layer is ArtLayer { IsBackgroundLayer: true });
        d.PutEnumerated(LayerSection, LayerSectionType, TypeIds.StringId(layer is LayerSet ? "layerSectionStart" : "layerSectionContent"));
        d.PutInteger(LayerKind, layer switch { LayerSet => 7, ArtLayer { Smart: not null } => 5, ArtLayer { FillColor: not null } => 4, _ => 1 });
        var bounds = Rectangle(layer.PixelBounds);
        d.PutObject(BoundsKey, BoundsKey, bounds);
        // These are the same bounds as above, while Photoshop leaves layer effects out of
        // boundsNoEffects, so the two differ for a layer that has effects.
        d.PutObject(BoundsNoEffects, BoundsKey, bounds);
        if (layer.Xmp.Length > 0)
            d.PutString(Xmp, layer.Xmp);
        if (layer is ArtLayer { Smart: { } so })
        {
            var smart = new ActionDescriptor();
            smart.PutString(DocId, so.DocumentId);
            smart.PutString(FileRef, so.FileName);
            // This is always false here, while Photoshop answers true for a linked smart object.
            smart.PutBoolean(Linked, false);
            d.PutObject(SmartObjectKey, SmartObjectKey, smart);
            var more = new ActionDescriptor();
            more.PutString(Identity, so.Id);
            more.PutString(DocId, so.DocumentId);
            var transform = new ActionList();
            foreach (var v in so.Transform)
                transform.PutDouble(v);
            more.PutList(NonAffineTransform, transform);
            more.PutList(TypeIds.StringId("transform"), transform);
            var size = new ActionDescriptor();
            size.PutDouble(Width, so.Width);
            size.PutDouble(Height, so.Height);
            more.PutObject(Size, TypeIds.CharId("Pnt "), size);
            // placed without a warp
            var warp = new ActionDescriptor();
            warp.PutEnumerated(TypeIds.StringId("warpStyle"), TypeIds.StringId("warpStyle"), TypeIds.StringId("warpNone"));
            more.PutObject(TypeIds.StringId("warp"), TypeIds.StringId("warp"), warp);
            d.PutObject(SmartObjectMore, SmartObjectMore, more);
        }
        d.PutObject(TypeIds.StringId("animationProtection"), TypeIds.StringId("animationProtection"), Timeline.ProtectionOf(layer));
        return d;
    }

    static ActionDescriptor Rectangle(double[] b)
    {
        var r = new ActionDescriptor();
        r.PutUnitDouble(Top, Pixels, b[1]);
        r.PutUnitDouble(Left, Pixels, b[0]);
        r.PutUnitDouble(Bottom, Pixels, b[3]);
        r.PutUnitDouble(Right, Pixels, b[2]);
        r.PutUnitDouble(Width, Pixels, b[2] - b[0]);
        r.PutUnitDouble(Height, Pixels, b[3] - b[1]);
        return r;
    }

    /// <summary>Mk Dcmn using a layer: a new document of the same canvas holding a copy of the layer (or set).</summary>
    Document DuplicateIntoNewDocument(Layer layer)
    {
        var source = layer.Doc;
        var doc = new Document(app, source.Name.Split('.')[0] + " copy", source.WidthPx, source.HeightPx, source.Resolution, source.Mode, source.BitsPerChannel);
        var copy = layer.CopyInto(doc, doc);
        doc.Content.Add(copy);
        app.AddDocument(doc);
        doc.ActiveLayer = copy;
        return doc;
    }

    ArtLayer ActiveArtLayer() =>
        app.ActiveDocument.ActiveLayer as ArtLayer ?? throw PhotoshopError.NotAvailable("Convert to Smart Object");

    /// <summary>trim: the canvas cut to what the layers cover.</summary>
    static void Trim(Document doc)
    {
        // The trim event's descriptor is not read here, so it cuts all four sides to the union of
        // the bounds of the non-background, non-empty art layers, while Photoshop's trim takes
        // from its descriptor what to trim by and which sides to cut.
        var covered = doc.AllLayers().OfType<ArtLayer>().Where(l => !l.IsBackgroundLayer && !l.IsEmpty).Select(l => l.PixelBounds).ToList();
        if (covered.Count == 0)
            return;
        doc.CropTo(covered.Min(b => b[0]), covered.Min(b => b[1]), covered.Max(b => b[2]), covered.Max(b => b[3]));
    }

    /// <summary>Crop: to the rectangle given (T), else to the selection.</summary>
    static void CropDocument(Document doc, ActionDescriptor desc)
    {
        if (desc.Find(To)?.Value is ActionDescriptor rect)
            doc.CropTo(rect.GetUnitDoubleValue(Left), rect.GetUnitDoubleValue(Top), rect.GetUnitDoubleValue(Right), rect.GetUnitDoubleValue(Bottom));
        else if (doc.SelectionRect is { } s)
            doc.CropTo(s[0], s[1], s[2], s[3]);
        else
            throw PhotoshopError.NotAvailable("Crop");
    }

    /// <summary>Mk contentLayer: a solid colour fill layer, covering its shape (a rectangle) or the whole canvas.</summary>
    void MakeContentLayer(ActionDescriptor desc)
    {
        var doc = app.ActiveDocument;
        var content = desc.Find(Using)?.Value as ActionDescriptor;
        var layer = new ArtLayer(doc, doc.ActiveContainer, content?.Find(Name)?.Value as string ?? "Color Fill " + doc.NextFillNumber())
        { Kind = JsEnum.Get("LayerKind", "SOLIDFILL") };
        var color = content?.Find(Type)?.Value is ActionDescriptor type && type.Find(Color)?.Value is ActionDescriptor rgb
            ? new[] { Red, Green, Blue }.Select(k => rgb.Find(k)?.Value is double v ? v : 0).ToArray() : [0.0, 0, 0];
        layer.FillColor = color;
        if (content?.Find(Shape)?.Value is ActionDescriptor shape)
            layer.Cover([shape.GetUnitDoubleValue(Left), shape.GetUnitDoubleValue(Top), shape.GetUnitDoubleValue(Right), shape.GetUnitDoubleValue(Bottom)]);
        else
            layer.Cover([0, 0, doc.WidthPx, doc.HeightPx]);
        doc.InsertOverActive(layer);
    }

    ActionDescriptor Describe(Document doc)
    {
        var d = new ActionDescriptor();
        d.PutString(Title, doc.Name);
        d.PutInteger(DocId, doc.Id);
        d.PutInteger(ItemIndex, app.AllDocuments.ToList().IndexOf(doc) + 1);
        d.PutUnitDouble(Width, Pixels, doc.WidthPx);
        d.PutUnitDouble(Height, Pixels, doc.HeightPx);
        d.PutUnitDouble(Resolution, Density, doc.Resolution);
        d.PutInteger(LayerCount, doc.AllLayers().Count(l => l is not ArtLayer { IsBackgroundLayer: true }));
        d.PutBoolean(HasBackgroundLayer, HasBackground(doc));
        // The zoom is always 100 percent here, while Photoshop answers the document window's
        // actual zoom.
        d.PutUnitDouble(Zoom, Percent, 100);
        if (doc.FullPath is { } path)
            d.PutPath(FileRef, new JsFile(path));
        return d;
    }

    ActionDescriptor DescribeApp()
    {
        var d = new ActionDescriptor();
        d.PutString(Name, app.Name);
        // colour settings: RGB colours not blended with gamma, as a new installation has them; the RGB policy set
        var colorSettings = new ActionDescriptor();
        colorSettings.PutBoolean(TypeIds.StringId("RGBBlendGamma"), false);
        colorSettings.PutEnumerated(PolicyRgb, TypeIds.StringId("policy"), app.RgbPolicy);
        d.PutObject(TypeIds.StringId("colorSettings"), TypeIds.StringId("colorSettings"), colorSettings);
        // the current tool, the move tool, with its options (Abbx: show transform controls)
        d.PutEnumerated(TypeIds.StringId("tool"), MoveTool, TypeIds.CharId("Mv  "));
        var options = new ActionDescriptor();
        options.PutBoolean(TransformControls, app.ShowTransformControls);
        d.PutObject(TypeIds.CharId("CrnT"), TypeIds.CharId("CrnT"), options);
        d.PutList(TypeIds.StringId("panelList"), Timeline.Panels(app));
        return d;
    }

    static readonly int MoveTool = TypeIds.StringId("moveTool"), TransformControls = TypeIds.CharId("Abbx"), PolicyRgb = TypeIds.StringId("policyRGB");

    void Set(Layer layer, ActionDescriptor values)
    {
        for (var i = 0; i < values.Count; i++)
        {
            var key = values.GetKey(i);
            // Only name, visibility, opacity, fill opacity and XMP metadata can be set here, and
            // any other key fails as not available, while Photoshop sets many more layer
            // properties through the same event.
            if (key == Name) layer.Name = values.GetString(key);
            else if (key == Visible) layer.Visible = values.GetBoolean(key);
            else if (key == Opacity) layer.Opacity = values.GetUnitDoubleValue(key);
            else if (key == FillOpacity) layer.FillOpacity = values.GetUnitDoubleValue(key);
            else if (key == Xmp) layer.Xmp = values.GetString(key);
            else throw PhotoshopError.NotAvailable("Set");
        }
    }

    /// <summary>Make: a layer set (from the target layer, or every selected layer when the target is the selection,
    /// which go into it) or a new layer, named by `using`.</summary>
    void Make(bool layerSet, ActionDescriptor desc)
    {
        var doc = app.ActiveDocument;
        var name = desc.Find(Using)?.Value is ActionDescriptor u && u.Find(Name)?.Value is string n ? n : null;
        var fromRef = desc.Find(TypeIds.CharId("From"))?.Value as ActionReference;
        var from = fromRef is null ? [] : fromRef.Parts.FirstOrDefault(p => p.Class == Layer)?.Form == "ENUMERATED" ? doc.SelectedLayers() : [ResolveLayer(fromRef)];
        var top = from.FirstOrDefault();
        var container = top?.Container ?? doc.ActiveLayer?.Container ?? doc;
        var at = top is null ? 0 : container.Content.IndexOf(top);
        Layer made = layerSet ? new LayerSet(doc, container, name ?? doc.NextGroupName()) : new ArtLayer(doc, container, name ?? doc.NextLayerName());
        container.Content.Insert(Math.Max(at, 0), made);
        if (made is LayerSet set)
            foreach (var layer in from)
            {
                layer.Container.Content.Remove(layer);
                layer.Container = set;
                set.Content.Add(layer);
            }
        doc.ActiveLayer = made;
    }

    /// <summary>save: the document (DocI, else the active one) as PNG, BMP or PSD into `In`; a copy unless saved as PSD.</summary>
    void Save(ActionDescriptor desc)
    {
        var doc = desc.Find(DocId)?.Value is int id ? app.AllDocuments.FirstOrDefault(d => d.Id == id) ?? throw PhotoshopError.NoSuchElement() : app.ActiveDocument;
        var format = desc.Find(As) is { Type: "OBJECTTYPE" } a ? TypeIds.ToCharId(a.Id) : "Pht3";
        var file = desc.Find(In) is not null ? desc.GetPath(In) : doc.FullName;
        doc.Write(file.FsName, format switch { "PNGF" => "png", "BMPF" => "bmp", _ => "psd" }, desc.Find(Copy)?.Value is true);
    }
}
