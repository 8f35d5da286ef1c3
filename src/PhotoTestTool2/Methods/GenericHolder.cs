/*
 * Tracks which template layer a method refers to, by a persistent layer id resolved against the
 * layers of the owning user image's parent. Setting PersistentId or UserImage looks the id up
 * again in the collection that GetLayerCollection supplies. When no layer matches,
 * LayerInfoMissing records that the reference dangles. Each subclass picks the collection: image
 * layers, face-warp meshes or user images. ImageLayerHolder adds helpers to report, drop or remap
 * the referenced image layer, and ImagePickerTypeConverter shows a layer's name for display.
 */
using System.ComponentModel;
using PhotoTestTool2.TemplateExport;
namespace PhotoTestTool2.Methods
{
    public class ImageLayerConsumingInfo(ulong? persistentId, bool required, TemplateImageLayerInfo layerInfo, params DynamicMaskType[] masks)
    {
        public ulong? PersistentId { get; } = persistentId;
        public bool Required { get; } = required;
        public TemplateImageLayerInfo LayerInfo { get; } = layerInfo;
        public DynamicMaskType[] Masks { get; } = masks;
    }
    public abstract class TemplateLayerHolder<T> where T : TemplateLayerInfoBase
    {
        /// <summary>
        /// Set when an id is assigned while no user image is attached; until LayerInfo is assigned
        /// again, reading LayerInfo throws.
        /// </summary>
        private bool possibleIncorrectClone = false;
        private T layerInfo = default;
        private TemplateUserImageInfo userImage;
        public ulong? PersistentId
        {
            get
            {
                return LayerInfo?.LayerPersistentId;
            }
            set
            {
                if (value.HasValue && UserImage != null)
                {
                    LayerInfo = GetLayerCollection().FirstOrDefault(x => x.LayerPersistentId == value);
                    // Must follow the assignment above, because the LayerInfo setter resets
                    // LayerInfoMissing to false.
                    LayerInfoMissing = LayerInfo == null;
                }
                else
                {
                    LayerInfo = null;
                    // With no user image, a non-null id cannot be resolved, so it is marked
                    // missing; assigning null marks nothing missing.
                    LayerInfoMissing = UserImage == null && value.HasValue;
                }
                if (value.HasValue && UserImage == null)
                {
                    possibleIncorrectClone = true;
                }
            }
        }
        public T LayerInfo
        {
            get
            {
                if (possibleIncorrectClone)
                {
                    throw new InvalidOperationException("Make sure that following overrides implemented:\n" +
                        "* SQMethodBase.Clone is overriden and updates LayerInfo manually after calling base.Clone.\n" +
                        "* UserImage is overriden and updates  ImageLayerHolder.UserImage after calling base");
                }
                return layerInfo;
            }
            set
            {
                layerInfo = value;
                LayerInfoMissing = false;
                possibleIncorrectClone = false;
            }
        }
        public bool LayerInfoMissing { get; private set; }
        public TemplateUserImageInfo UserImage
        {
            get => userImage;
            set
            {
                userImage = value;
                // Re-resolves the current layer's id against the new image's parent; e.g. if no
                // layer with id 7 exists there, LayerInfo becomes null and LayerInfoMissing true.
                PersistentId = PersistentId;
            }
        }
        protected abstract IEnumerable<T> GetLayerCollection();
    }
    public class ImageLayerHolder : TemplateLayerHolder<TemplateImageLayerInfo>
    {
        protected override IEnumerable<TemplateImageLayerInfo> GetLayerCollection() => UserImage.Parent.ImageLayers;
        public ImageLayerConsumingInfo GetLayersConsumeInfo(bool required, params DynamicMaskType[] masks)
        {
            // A holder with nothing selected returns null; a missing layer still yields an entry,
            // so consumers see the dangling reference.
            if (PersistentId != null || LayerInfoMissing)
            {
                return new(PersistentId, required, LayerInfo, masks);
            }
            else
            {
                return null;
            }
        }
        public bool DropLayerInfoIfMissing()
        {
            var ret = LayerInfoMissing;
            if (LayerInfoMissing)
            {
                // Going through the PersistentId setter with null clears LayerInfo and resets
                // LayerInfoMissing to false; the return value reports the state before clearing.
                PersistentId = null;
            }
            return ret;
        }
        public bool RemapImageLayer(TemplateImageLayerInfo oldImage, TemplateImageLayerInfo newImage)
        {
            // Compared with ==; on a match the LayerInfo setter also clears LayerInfoMissing.
            if (LayerInfo == oldImage)
            {
                LayerInfo = newImage;
                return true;
            }
            return false;
        }
    }
    public class TemplateFaceWarpLayerHolder : TemplateLayerHolder<TemplateFaceWarpMeshInfo>
    {
        protected override IEnumerable<TemplateFaceWarpMeshInfo> GetLayerCollection() => UserImage.Parent.FaceWarpMeshLayers;
    }
    public class UserImageHolder : TemplateLayerHolder<TemplateUserImageInfo>
    {
        protected override IEnumerable<TemplateUserImageInfo> GetLayerCollection() => UserImage.Parent.UserImages;
    }
    public class ImagePickerTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // A null value gives a null name, so both null and unnamed layers show the localized
            // placeholder.
            var name = ((TemplateLayerInfoBase)value)?.Name;
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }
            else
            {
                return Properties.StringResources.NotSelectedPlaceholder;
            }
        }
    }
}
