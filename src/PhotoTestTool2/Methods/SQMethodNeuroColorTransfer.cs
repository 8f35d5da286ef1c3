/*
 * Defines a blendable colour-transfer method that takes its style from an image layer the user
 * picks. That layer is kept in a private ImageLayerHolder, and the user image, the style layer
 * properties, Clone and the IImageLayerConsumer members all go through this holder. The chosen
 * Mask kind sets both the target mask name and which of the style layer's masks is read. The
 * worker-side path and mask names need UserImage and StyleImageInfo to be set before they are
 * read.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;
using System.ComponentModel;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(String.MethodNeuroColorTransfer))]
    [LocalizedDescription(nameof(String.MethodNeuroColorTransferDesc))]
    public class SQMethodNeuroColorTransfer : SQMethodBlendable, IMaskRelated, IImageLayerConsumer
    {
        public const string MethodName = "color_transfer";
        /// <summary>
        /// Sentinel for StyleImageIndex; GetUsedImageLayers reports the style layer only while the
        /// index equals this value.
        /// </summary>
        public const int StyleImageIndexUnset = -1;

        public override TemplateUserImageInfo? UserImage
        {
            get => base.UserImage;
            // The base stores the image first, and then it is passed to the style holder, so the
            // holder always sees the same user image as the method.
            set
            {
                base.UserImage = value;
                styleImageHodHolder.UserImage = value;
            }
        }

        [ProjectMethodParameter("PRJ_mask_name", false)]
        [LocalizedDisplayName(nameof(String.MethodNeuroColorTransferMask))]
        [LocalizedDescription(nameof(String.MethodNeuroColorTransferMaskDesc))]
        [TypeConverter(typeof(FriendlyFilteredEnumConverter))]
        [FriendlyFilteredEnumConverter.Filter(typeof(SQMethodNeuroColorTransfer), nameof(FilterMaskValues))]
        public DynamicMaskKind Mask { get; set; }

        /// <summary>
        /// Referenced by the Filter attribute on Mask, so the grid offers only skin, figure and
        /// hair.
        /// </summary>
        public static IEnumerable<Enum> FilterMaskValues()
        {
            return new List<DynamicMaskKind>() { DynamicMaskKind.SKIN, DynamicMaskKind.FIGURE, DynamicMaskKind.HAIR }.Cast<Enum>();
        }

        /// <summary>
        /// Sole store of the style layer state: StyleImageInfo, StyleImagePersistentId, Clone and
        /// the layer-consumer members all read or write through it.
        /// </summary>
        private readonly ImageLayerHolder styleImageHodHolder = new ImageLayerHolder();

        [Browsable(false)]
        [WorkerMethodParameter("src_mask", false)]
        public string TargetMaskName
        {
            get
            {
                // Built from the user image index and the current Mask; UserImage must be non-null
                // when this is read.
                return MaskDetection.GetDetectionMaskName(UserImage!.ImageIndex, new DynamicMaskType(Mask));
            }
        }

        [LocalizedDisplayName(nameof(String.MethodNeuroColorTransferStyleImageInfo))]
        [LocalizedDescription(nameof(String.MethodNeuroColorTransferStyleImageInfoDesc))]
        [Editor("TestToolMac.CustomUI.MacImagePicker, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.ImagePicker, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [ImagePickerSettings(false)]
        [TypeConverter(typeof(ImagePickerTypeConverter))]
        public TemplateImageLayerInfo? StyleImageInfo
        {
            get => styleImageHodHolder.LayerInfo;
            set => styleImageHodHolder.LayerInfo = value;
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_StyleImagePersistentId", false)]
        public ulong? StyleImagePersistentId
        {
            get => styleImageHodHolder.PersistentId;
            private set => styleImageHodHolder.PersistentId = value;
        }

        [Browsable(false)]
        [WorkerMethodParameter("style_number", false)]
        public int StyleImageIndex { get; } = StyleImageIndexUnset;

        [Browsable(false)]
        [WorkerMethodParameter("style_image", false)]
        public string StyleImagePath { get => Path.GetFileName(StyleImageInfo!.LayerPngPath); }

        [Browsable(false)]
        [WorkerMethodParameter("style_image_mask", false)]
        public string StyleImageMaskName { get => Path.GetFileName(StyleImageInfo!.Masks[new DynamicMaskType(Mask)]); }

        public SQMethodNeuroColorTransfer() : base()
        {
            // Defaults to hair, one of the three values the Mask filter allows.
            Mask = DynamicMaskKind.HAIR;
            StyleImageInfo = null;
        }


        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            return LangUtils.EnumerableFromItem(new RelatedMaskInfo(Mask, true, true, RelatedMaskUsage.All));
        }

        public override SQMethodNeuroColorTransfer Clone()
        {
            // The style layer is assigned on the clone through its own setter, which stores it in
            // the clone's holder.
            var result = (SQMethodNeuroColorTransfer)base.Clone();
            result.StyleImageInfo = StyleImageInfo;
            return result;
        }

        #region IImageLayerConsumer support

        IEnumerable<ImageLayerConsumingInfo> IImageLayerConsumer.GetUsedImageLayers()
        {
            // The holder builds the usage record for the current mask type; when it returns null
            // there is nothing to report and an empty array is returned.
            var info = styleImageHodHolder.GetLayersConsumeInfo(true, new DynamicMaskType(Mask));
            if (StyleImageIndex == StyleImageIndexUnset && info != null)
            {
                return new[] { info };
            }
            return Array.Empty<ImageLayerConsumingInfo>();
        }

        void IImageLayerConsumer.DropImageLayerUsage()
        {
            styleImageHodHolder.DropLayerInfoIfMissing();
        }

        void IImageLayerConsumer.RemapImageLayers(TemplateImageLayerInfo oldImage, TemplateImageLayerInfo newImage)
        {
            styleImageHodHolder.RemapImageLayer(oldImage, newImage);
        }

        #endregion IImageLayerConsumer support
    }
}
