/*
 * Maps each layer type to its display name from the Layers resources; this is what the read-only
 * LayerTypeName shows for every layer. A value without a case gives an empty string.
 */
using PhotoTestTool2.Entities;

namespace PhotoTestTool2.TemplateExport
{
    public static class TemplateLayerTypeExtensions
    {
        public static string GetName(this TemplateLayerType type)
        {
            return type switch
            {
                TemplateLayerType.GRAPHIC => Layers.GraphicLayerTypeName,
                TemplateLayerType.USER_IMAGE => Layers.UserImageLayerTypeName,
                TemplateLayerType.SPRITE => Layers.SpriteLayerTypeName,
                TemplateLayerType.LOCAL_MASK => Layers.MaskLayerTypeName,
                TemplateLayerType.DISPLACEMENT_MAP => Layers.DisplacementMapLayerTypeName,
                TemplateLayerType.IMAGE => Layers.ImageLayerTypeName,
                TemplateLayerType.FACE_WARP_MESH => Layers.FaceWarpMeshLayerTypeName,
                _ => string.Empty
            };
        }
    }
}
