// Stands in for Photoshop's Save for Web export (the Export event using SaveForWeb), as the project's scripts
// send it: the active document written to `In` as PNG-24 or JPEG (Fmt), scaled by HScl/VScl percent. There
// are no pixels: the image is the document's blank white (or transparent, Trns), of the size asked for.
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Photoshop.Host;

internal static class SaveForWeb
{
    static readonly int Using = TypeIds.CharId("Usng"), In = TypeIds.CharId("In  "), Format = TypeIds.CharId("Fmt "),
        HorizontalScale = TypeIds.CharId("HScl"), VerticalScale = TypeIds.CharId("VScl"), Transparency = TypeIds.CharId("Trns");

    /// <summary>The answer to an Export event using SaveForWeb, else null.</summary>
    public static ActionDescriptor? Execute(Application app, string ev, ActionDescriptor? desc)
    {
        if (ev != "Expr" || desc?.Find(Using) is not { Type: "OBJECTTYPE" } used || TypeIds.ToStringId(used.Id) != "SaveForWeb")
            return null;
        var options = (ActionDescriptor)used.Value!;
        var doc = app.ActiveDocument;
        double Scale(int key) => options.Find(key) is not null ? options.GetUnitDoubleValue(key) / 100 : 1;
        var width = Math.Max(1, (int)Math.Round(doc.WidthPx * Scale(HorizontalScale)));
        var height = Math.Max(1, (int)Math.Round(doc.HeightPx * Scale(VerticalScale)));
        var path = options.GetPath(In).FsName;
        if (options.Find(Format) is { Type: "ENUMERATEDTYPE", Value: int format } && TypeIds.ToCharId(format) == "JPEG")
        {
            using var image = new Image<Rgb24>(width, height, new Rgb24(255, 255, 255));
            image.SaveAsJpeg(path);
        }
        else
            PsdFile.WriteBlankPng(path, width, height, options.Find(Transparency)?.Value is true, doc.Resolution);
        return new ActionDescriptor();
    }
}
