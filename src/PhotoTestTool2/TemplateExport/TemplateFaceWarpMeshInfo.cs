/*
 * Describes a face warp mesh layer: an art-layer template entry built from a Photoshop layer,
 * shown in the debugger by its Id, Name and LayerPersistentId.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport;

using Photoshop;

[DebuggerDisplay("{" + nameof(GetDebuggerDisplay) + "(),nq}")]
[DataContract]
public class TemplateFaceWarpMeshInfo : TemplateArtLayerInfoBase {
    public TemplateFaceWarpMeshInfo(TemplateOrientationInfo parent, uint id, ArtLayer layer) : base(parent, id, layer) {
    }

    protected override string BaseName => "facewarpmesh";

    public override TemplateLayerType LayerType => TemplateLayerType.FACE_WARP_MESH;

    private string GetDebuggerDisplay() => $"Id={Id},Name={Name},PersId={LayerPersistentId}";
}
