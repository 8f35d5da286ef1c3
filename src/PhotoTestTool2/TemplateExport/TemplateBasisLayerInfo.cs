/*
 * Describes the basis layer of one template orientation; it has no art layer, and its name
 * combines "basis" with the orientation.
 */
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport;

using Photoshop;

[DataContract]
public class TemplateBasisLayerInfo : TemplateLayerInfoBase {
    public TemplateBasisLayerInfo(TemplateOrientationInfo parent) {
        this.parent = parent;
    }

    protected override string BaseName => "basis";
    public override TemplateLayerType LayerType => TemplateLayerType.BASIS;
    public override string Name => $"basis {Orientation}";
}
