// Stands in for Photoshop's type library (COM, namespace Photoshop): art layers, layer sets and their
// collections. Only the members the project calls; Photoshop.Impl's JSArtLayer, JSLayerSet (through
// JSArtLayerOrLayerSet), JSArtLayers, JSLayerSets and JSLayers implement them. VARIANTs are dynamic.
using System.Collections;
using System.Runtime.InteropServices;

namespace Photoshop
{
    /// <summary>
    /// Photoshop's ArtLayer also has filters such as ApplyGaussianBlur, adjustments and a TextItem,
    /// none of which this stub has, so code calling them won't compile against it.
    /// </summary>
    public interface ArtLayer
    {
        Application Application { get; }
        dynamic Parent { get; }
        int id { get; }
        string Name { get; set; }
        bool Visible { get; set; }
        double Opacity { get; set; }
        double FillOpacity { get; set; }
        PsBlendMode BlendMode { get; set; }
        PsLayerKind Kind { get; set; }
        bool IsBackgroundLayer { get; set; }
        bool AllLocked { get; set; }
        bool PositionLocked { get; set; }
        dynamic Bounds { get; }
        dynamic LinkedLayers { get; }
        void Delete();
        dynamic Duplicate([Optional] object RelativeObject, [Optional] object InsertionLocation);
        void Link(object With);
        ArtLayer Merge();
        void Move(object RelativeObject, PsElementPlacement InsertionLocation);
        void Rasterize(PsRasterizeType Target);
        void Resize([Optional] object Horizontal, [Optional] object Vertical, [Optional] object Anchor);
        void Translate([Optional] object DeltaX, [Optional] object DeltaY);
    }

    public interface LayerSet
    {
        Application Application { get; }
        dynamic Parent { get; }
        int id { get; }
        string Name { get; set; }
        bool Visible { get; set; }
        double Opacity { get; set; }
        PsBlendMode BlendMode { get; set; }
        bool AllLocked { get; set; }
        dynamic Bounds { get; }
        dynamic LinkedLayers { get; }
        ArtLayers ArtLayers { get; }
        LayerSets LayerSets { get; }
        Layers Layers { get; }
        void Delete();
        dynamic Duplicate([Optional] object RelativeObject, [Optional] object InsertionLocation);
        void Link(object With);
        ArtLayer Merge();
        void Move(object RelativeObject, PsElementPlacement InsertionLocation);
        void Resize([Optional] object Horizontal, [Optional] object Vertical, [Optional] object Anchor);
        void Translate([Optional] object DeltaX, [Optional] object DeltaY);
    }

    public interface ArtLayers : IEnumerable
    {
        dynamic Parent { get; }
        int Count { get; }
        ArtLayer this[object ItemKey] { get; }
        ArtLayer Add();
    }

    public interface LayerSets : IEnumerable
    {
        dynamic Parent { get; }
        int Count { get; }
        LayerSet this[object ItemKey] { get; }
        LayerSet Add();
    }

    /// <summary>
    /// Photoshop's Layers also has RemoveAll; in this stub it can only be counted, enumerated and
    /// indexed.
    /// </summary>
    public interface Layers : IEnumerable
    {
        dynamic Parent { get; }
        int Count { get; }
        dynamic this[object ItemKey] { get; }
    }
}
