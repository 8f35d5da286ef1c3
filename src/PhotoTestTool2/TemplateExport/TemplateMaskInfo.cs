/*
 * Represents the local mask of a user-image layer. Apart from its own LayerPngPath and
 * LayerPersistentId, every value is read through the wrapped TemplateUserImageInfo, so the mask
 * shares the image's id, parent, orientation and Photoshop layer. Only BaseName differs, giving an
 * export file such as "<prefix>_mask_3_v.png" beside the image's own, and LayerType reports
 * LOCAL_MASK.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class TemplateMaskInfo : TemplateLayerInfoBase
    {
        [DataMember] private TemplateUserImageInfo UserImage;

        public TemplateMaskInfo(TemplateUserImageInfo userImage)
        {
            UserImage = userImage;
        }

        [Browsable(false)]
        public bool UserImageEnabled => UserImage.Enabled;

        public override uint Id => UserImage.Id;

        public override TemplateOrientationInfo Parent => UserImage.Parent;

        protected override string BaseName => "mask";

        public override string Name => UserImage.Name;

        [Browsable(false)]
        public override PsBlendMode BlendMode => UserImage.BlendMode;

        public override LayerInfo LayerInfo => UserImage.LayerInfo;

        public override string LayerPath => UserImage.LayerPath;

        public override int PsLayerId => UserImage.PsLayerId;

        public override int PsLayerIndex => UserImage.PsLayerIndex;

        public override TemplateLayerType LayerType => TemplateLayerType.LOCAL_MASK;
    }
}
