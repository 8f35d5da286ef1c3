/*
 * Base for template layers tied to a Photoshop art layer. Both constructors set the parent and a
 * LayerInfo, either given or built from the layer, and FindPsLayer uses it to locate the layer in
 * a document.
 */
namespace PhotoTestTool2.TemplateExport;
using Photoshop;
using System.Runtime.Serialization;

[DataContract]
public abstract class TemplateArtLayerInfoBase : TemplateLayerInfoBase {
    public TemplateArtLayerInfoBase(TemplateOrientationInfo parent, uint id, LayerInfo layerInfo) : base(id) {
        this.parent = parent;
        this.layerInfo = layerInfo;
    }

    public TemplateArtLayerInfoBase(TemplateOrientationInfo parent, uint id, ArtLayer layer) : base(id) {
        this.parent = parent;
        this.layerInfo = new LayerInfo(layer);
    }
    
    public ArtLayer FindPsLayer(Document document) => LayerInfo.FindLayer(document);
}
