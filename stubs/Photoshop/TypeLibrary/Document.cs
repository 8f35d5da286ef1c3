// Stands in for Photoshop's type library (COM, namespace Photoshop): a document and what hangs from it
// (selection, paths, colour samplers, XMP metadata). Only the members the project calls; Photoshop.Impl's
// JSDocument, JSSelection, JSPathItem(s), JSColorSampler(s) and JSXmpMetadata implement them.
using System.Collections;
using System.Runtime.InteropServices;

namespace Photoshop
{
    public interface Document
    {
        Application Application { get; }
        dynamic Parent { get; }
        int id { get; }
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        double Width { get; }
        double Height { get; }
        double Resolution { get; }
        PsDocumentMode Mode { get; }
        PsBitsPerChannelType BitsPerChannel { get; set; }
        PsColorProfileType ColorProfileType { get; set; }
        string ColorProfileName { get; set; }
        bool Saved { get; }
        bool QuickMaskMode { get; set; }
        dynamic ActiveLayer { get; set; }
        ArtLayers ArtLayers { get; }
        LayerSets LayerSets { get; }
        Layers Layers { get; }
        Selection Selection { get; }
        PathItems PathItems { get; }
        ColorSamplers ColorSamplers { get; }
        XMPMetadata XMPMetadata { get; }
        void Close([Optional] object Saving);
        Document Duplicate([Optional] object Name, [Optional] object MergeLayersOnly);
        void Flatten();
        void ResizeImage([Optional] object Width, [Optional] object Height, [Optional] object Resolution,
            [Optional] object ResampleMethod, [Optional] object Amount);
        void Save();
        void SaveAs(string SaveIn, [Optional] object Options, [Optional] object AsCopy, [Optional] object ExtensionType);
    }

    public interface Selection
    {
        dynamic Bounds { get; }
        bool Solid { get; }
        void Deselect();
        void Fill(object FillType, [Optional] object Mode, [Optional] object Opacity, [Optional] object PreserveTransparency);
        void Select(object Region, [Optional] object Type, [Optional] object Feather, [Optional] object AntiAlias);
        void SelectAll();
    }

    public interface PathItems : IEnumerable
    {
        int Count { get; }
    }

    public interface PathItem
    {
        string Name { get; set; }
        void Deselect();
        void Select();
    }

    /// <summary>
    /// Empty here, unlike Photoshop's SubPathItems, SubPathItem, PathPoints and PathPoint, which
    /// carry a count, items, a sub path's points and each point's anchor and directions; against
    /// this stub these can only be enumerated.
    /// </summary>
    public interface SubPathItems : IEnumerable
    {
    }

    public interface SubPathItem
    {
    }

    public interface PathPoints : IEnumerable
    {
    }

    public interface PathPoint
    {
    }

    public interface ColorSamplers : IEnumerable
    {
        ColorSampler Add(object Position);
    }

    public interface ColorSampler
    {
        SolidColor Color { get; }
        void Delete();
    }

    public interface XMPMetadata
    {
        string RawData { get; set; }
    }
}
