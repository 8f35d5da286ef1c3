// Stands in for the part of Photoshop that turns a document's layers into a PSD's layer records and back:
// layer sets become a section divider ('lsct' 3, below their content) and a set record ('lsct' 1) above it,
// records go bottom first, a smart object's contents go into the file once each (by their id).
namespace Photoshop.Host;

internal static class PsdLayers
{
    static readonly (string Key, string Name)[] BlendKeys =
    [
        ("pass", "PASSTHROUGH"), ("norm", "NORMAL"), ("diss", "DISSOLVE"), ("dark", "DARKEN"), ("mul ", "MULTIPLY"),
        ("idiv", "COLORBURN"), ("lbrn", "LINEARBURN"), ("dkCl", "DARKERCOLOR"), ("lite", "LIGHTEN"), ("scrn", "SCREEN"),
        ("div ", "COLORDODGE"), ("lddg", "LINEARDODGE"), ("lgCl", "LIGHTERCOLOR"), ("over", "OVERLAY"), ("sLit", "SOFTLIGHT"),
        ("hLit", "HARDLIGHT"), ("vLit", "VIVIDLIGHT"), ("lLit", "LINEARLIGHT"), ("pLit", "PINLIGHT"), ("hMix", "HARDMIX"),
        ("diff", "DIFFERENCE"), ("smud", "EXCLUSION"), ("fsub", "SUBTRACT"), ("fdiv", "DIVIDE"), ("hue ", "HUE"),
        ("sat ", "SATURATION"), ("sat ", "SATURATIONBLEND"), ("colr", "COLORBLEND"), ("lum ", "LUMINOSITY"),
    ];

    static byte Byte(double percent) => (byte)Math.Round(Math.Clamp(percent, 0, 100) * 255 / 100);
    static double Percent(byte value) => Math.Round(value * 100 / 255.0);

    public static PsdFile.Contents Contents(Document doc)
    {
        var records = new List<PsdFile.Record>();
        var linked = new Dictionary<string, PsdFile.LinkedFile>();
        int? target = null;
        void Add(IEnumerable<Layer> content)
        {
            foreach (var layer in content.Reverse())
            {
                var rec = new PsdFile.Record
                {
                    Name = layer.Name, Id = layer.Id, Opacity = Byte(layer.Opacity), FillOpacity = Byte(layer.FillOpacity), Visible = layer.Visible,
                    BlendKey = BlendKeys.FirstOrDefault(b => b.Name == layer.BlendMode.Name, (Key: "norm", Name: "")).Key,
                    Xmp = layer.Xmp.Length > 0 ? layer.Xmp : null,
                };
                if (layer is LayerSet set)
                {
                    records.Add(new PsdFile.Record { Name = "</Layer group>", Section = 3, Id = 0 });
                    Add(set.Content);
                    // Every set record is written as section type 1, an open folder, whereas
                    // Photoshop writes type 2 for a collapsed group, so a collapsed state does not
                    // survive here; the reader below accepts either type as the end of a set.
                    rec.Section = 1;
                }
                else
                {
                    var art = (ArtLayer)layer;
                    var b = art.IsBackgroundLayer ? [0, 0, doc.WidthPx, doc.HeightPx] : art.PixelBounds;
                    (rec.Left, rec.Top, rec.Right, rec.Bottom) = ((int)Math.Round(b[0]), (int)Math.Round(b[1]), (int)Math.Round(b[2]), (int)Math.Round(b[3]));
                    rec.TransparencyLocked = art.TransparentPixelsLocked;
                    if (art.Smart is { } so)
                    {
                        (rec.SmartObjectId, rec.Transform) = (so.Id, so.Transform);
                        linked.TryAdd(so.Id, new PsdFile.LinkedFile(so.Id, so.FileName, so.Data));
                    }
                    if (art.FillColor is { } color)
                        (rec.ContentLayer, rec.Color) = (true, color);
                }
                if (layer == doc.ActiveLayer)
                    target = records.Count;
                records.Add(rec);
            }
        }
        Add(doc.Content);
        return new PsdFile.Contents(new PsdFile.Header((int)Math.Round(doc.WidthPx), (int)Math.Round(doc.HeightPx), doc.Resolution, doc.Mode, doc.BitsPerChannel, records.Count == 0),
            doc.XmpMetadata.RawData, records, linked.Values.ToList(), target, Timeline.ToResource(doc));
    }

    /// <summary>The document's layers from the records (bottom first): a divider opens a set, the set's record closes it.</summary>
    public static void Read(Document doc, PsdFile.Contents contents)
    {
        doc.SeeLayerId(contents.Records.Select(r => r.Id).DefaultIfEmpty(0).Max());
        var linked = contents.Linked.GroupBy(f => f.Id).ToDictionary(g => g.Key, g => g.First());
        var open = new Stack<ILayerContainer>();
        ILayerContainer current = doc;
        Layer? target = null;
        foreach (var (rec, i) in contents.Records.Select((r, i) => (r, i)))
        {
            if (rec.Section == 3)
            {
                var set = new LayerSet(doc, current, "");
                current.Content.Insert(0, set);
                open.Push(current);
                current = set;
                continue;
            }
            Layer layer;
            if (rec.Section is 1 or 2 && current is LayerSet closing)
            {
                layer = closing;
                current = open.Pop();
            }
            else
            {
                var art = new ArtLayer(doc, current, rec.Name)
                {
                    IsBackgroundLayer = i == 0 && current == doc && rec.Name == "Background",
                    TransparentPixelsLocked = rec.TransparencyLocked,
                };
                (art.Left, art.Top, art.Right, art.Bottom) = (rec.Left, rec.Top, rec.Right, rec.Bottom);
                if (rec.SmartObjectId is { } id)
                {
                    var file = linked.GetValueOrDefault(id);
                    var size = file is not null && PsdFile.IsPsd(file.Data) ? PsdFile.ReadHeader(file.Data, file.Name) : null;
                    art.Smart = new SmartObject(id, file?.Name ?? rec.Name + ".psb", file?.Data ?? [],
                        rec.Transform is { Length: 8 } t ? t : SmartObject.Corners(rec.Left, rec.Top, rec.Right, rec.Bottom),
                        size?.Width ?? rec.Right - rec.Left, size?.Height ?? rec.Bottom - rec.Top);
                    art.Kind = JsEnum.Get("LayerKind", "SMARTOBJECT");
                }
                if (rec.ContentLayer)
                {
                    art.FillColor = rec.Color ?? [0, 0, 0];
                    art.Kind = JsEnum.Get("LayerKind", "SOLIDFILL");
                }
                current.Content.Insert(0, art);
                layer = art;
            }
            layer.Name = rec.Name;
            if (rec.Id > 0)
                layer.Id = rec.Id;
            (layer.Opacity, layer.FillOpacity, layer.Visible) = (Percent(rec.Opacity), Percent(rec.FillOpacity), rec.Visible);
            layer.BlendMode = JsEnum.Get("BlendMode", BlendKeys.FirstOrDefault(b => b.Key == rec.BlendKey, (Key: "", Name: "NORMAL")).Name);
            layer.Xmp = rec.Xmp ?? "";
            if (i == contents.Target)
                target = layer;
        }
        if (target is not null)
            doc.ActiveLayer = target;
    }
}
