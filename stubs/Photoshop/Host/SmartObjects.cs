// Stands in for Photoshop's smart objects: a layer converted into one (newPlacedLayer) or a file placed or
// opened as one keeps its contents as a file of their own (a PSB, or the placed file); editing the contents
// (placedLayerEditContents) opens that file as a document, and saving it puts the file back into the layer.
using SixLabors.ImageSharp;

namespace Photoshop.Host;

internal static class SmartObjects
{
    static string NewId() => Guid.NewGuid().ToString();

    /// <summary>newPlacedLayer: the layer's content moves into a document of its own (the layer's bounds, or the
    /// canvas when it is empty); the layer becomes the smart object placing it.</summary>
    public static void Convert(Document doc, ArtLayer layer)
    {
        if (layer.IsBackgroundLayer)
            throw PhotoshopError.NotAvailable("Convert to Smart Object");
        var b = layer.IsEmpty ? [0, 0, doc.WidthPx, doc.HeightPx] : layer.PixelBounds;
        var contents = new Document(doc.Parent, layer.Name + ".psb", b[2] - b[0], b[3] - b[1], doc.Resolution, doc.Mode, doc.BitsPerChannel);
        var inner = layer.CopyInto(contents, contents);
        inner.Offset(-b[0], -b[1]);
        contents.Content.Add(inner);
        layer.Smart = new SmartObject(NewId(), contents.Name, PsdFile.Psb(PsdLayers.Contents(contents)), SmartObject.Corners(b[0], b[1], b[2], b[3]), contents.WidthPx, contents.HeightPx);
        layer.FillColor = null;
        layer.Kind = JsEnum.Get("LayerKind", "SMARTOBJECT");
        (layer.Left, layer.Top, layer.Right, layer.Bottom) = (b[0], b[1], b[2], b[3]);
    }

    /// <summary>placedLayerEditContents: the contents open as a document from a file of their own.</summary>
    public static Document Edit(Application app, ArtLayer layer)
    {
        var so = layer.Smart ?? throw PhotoshopError.NotAvailable("Edit Contents");
        var path = Path.Combine(Path.GetTempPath(), "Photoshop Smart Objects", so.Id, so.FileName);
        if (app.AllDocuments.FirstOrDefault(d => d.FullPath == path) is { } open)
            return app.ActiveDocument = open;
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        if (so.Data.Length > 0)
            File.WriteAllBytes(path, so.Data);
        else
            new Document(app, so.FileName, so.Width, so.Height, layer.Doc.Resolution, layer.Doc.Mode, layer.Doc.BitsPerChannel).Write(path, "psd", true);
        var doc = app.Open(new JsFile(path));
        doc.EditedFrom = layer;
        return doc;
    }

    /// <summary>The contents saved: the layer keeps the new file; a changed canvas scales the placement about its centre.</summary>
    public static void Update(ArtLayer layer, byte[] data, double width, double height)
    {
        var so = layer.Smart!;
        var t = so.Transform;
        if (so.Width > 0 && so.Height > 0 && (width != so.Width || height != so.Height))
            t = so.Scaled(width / so.Width, height / so.Height, (t[0] + t[4]) / 2, (t[1] + t[5]) / 2);
        layer.Smart = so with { Data = data, Transform = t, Width = width, Height = height };
    }

    /// <summary>Plc: the file placed into the document as a smart object over the active layer, centred and
    /// scaled down to fit the canvas.</summary>
    public static ArtLayer Place(Document doc, string path) => Place(doc, path, File.ReadAllBytes(path));

    static ArtLayer Place(Document doc, string path, byte[] data)
    {
        var (width, height, _) = Size(data, path);
        var scale = Math.Min(1, Math.Min(doc.WidthPx / width, doc.HeightPx / height));
        var (w, h) = (width * scale, height * scale);
        var (left, top) = ((doc.WidthPx - w) / 2, (doc.HeightPx - h) / 2);
        var layer = new ArtLayer(doc, doc.ActiveContainer, Path.GetFileNameWithoutExtension(path))
        {
            Kind = JsEnum.Get("LayerKind", "SMARTOBJECT"),
            Smart = new SmartObject(NewId(), Path.GetFileName(path), data, SmartObject.Corners(left, top, left + w, top + h), width, height),
        };
        doc.InsertOverActive(layer);
        return layer;
    }

    /// <summary>Opn with smartObject: a document of the file's size holding the file as one smart object.</summary>
    public static Document OpenAsSmartObject(Application app, string path)
    {
        if (!File.Exists(path))
            throw new PhotoshopError($"File or folder does not exist: {path}");
        var data = File.ReadAllBytes(path);
        var (width, height, resolution) = Size(data, path);
        var doc = new Document(app, Path.GetFileName(path), width, height, resolution, JsEnum.Get("DocumentMode", "RGB"), JsEnum.Get("BitsPerChannelType", "EIGHT"));
        app.AddDocument(doc);
        Place(doc, path, data);
        return doc;
    }

    /// <summary>A file's size in pixels and its resolution: a PSD's own, 72 for an image of another kind.</summary>
    static (double Width, double Height, double Resolution) Size(byte[] data, string path)
    {
        if (PsdFile.IsPsd(data))
        {
            var header = PsdFile.ReadHeader(data, path);
            return (header.Width, header.Height, header.Resolution);
        }
        var info = Image.Identify(data);
        return (info.Width, info.Height, 72);
    }
}
