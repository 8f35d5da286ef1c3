/*
 * Describes the local_mask method, whose only setting is a mask image layer picked in the grid and
 * kept in an ImageLayerHolder tied to the user image. Through ITransformable it turns into two
 * methods: a load_image_mask step with the same user image and layer, followed by a copy of the
 * user image's LOCAL mask control set to the MULTIPLY mix mode. It reports that layer and a LOCAL
 * mask through IImageLayerConsumer and IMaskRelated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods
{
    [Method("local_mask")]
    [LocalizedDisplayName("TemplateLayerUserImageLocalMask")]
    [LocalizedDescription("TemplateLayerUserImageLocalMaskDesc")]
    public class SQMethodLocalMask : SQMethodBase, IMaskRelated, IImageLayerConsumer, ITransformable
    {
        public const String MethodName = "local_mask";

        private readonly ImageLayerHolder maskImageHodHolder = new ImageLayerHolder();

        [LocalizedDisplayName("SQMethodFigureInsertionNote")]
        public string Note { get; } = StringResources.MethodLacalMaskNote;

        [LocalizedDisplayName("MethodColorsGenerateSourceMask")]
        [Editor("TestToolMac.CustomUI.MacImagePicker, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.CustomUI.ImagePicker, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [ImagePickerSettings(false)]
        [TypeConverter(typeof(ImagePickerTypeConverter))]
        public TemplateImageLayerInfo MaskImageInfo
        {
            get => maskImageHodHolder.LayerInfo;
            set => maskImageHodHolder.LayerInfo = value;
        }

        [Browsable(false)]
        [ProjectMethodParameter("PRJ_MaskImagePersistentId", false)]
        public ulong? MaskImagePersistentId
        {
            get => maskImageHodHolder.PersistentId;
            private set => maskImageHodHolder.PersistentId = value;
        }

        public override TemplateUserImageInfo UserImage
        {
            get => base.UserImage;
            set
            {
                base.UserImage = value;
                // Every assignment is forwarded to the holder, with no same-instance check.
                maskImageHodHolder.UserImage = value;
            }
        }

        public override SQMethodLocalMask Clone()
        {
            var result = (SQMethodLocalMask)base.Clone();
            result.MaskImageInfo = MaskImageInfo;
            return result;
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            yield return new RelatedMaskInfo(DynamicMaskKind.LOCAL, true, true, RelatedMaskUsage.Mask);
        }

        public IEnumerable<ImageLayerConsumingInfo> GetUsedImageLayers()
        {
            // The info is built here from the holder's id and layer, tagged with the LOCAL mask
            // type, so one item is yielded even when no layer is set.
            yield return new ImageLayerConsumingInfo(maskImageHodHolder.PersistentId, true, maskImageHodHolder.LayerInfo, new DynamicMaskType(DynamicMaskKind.LOCAL));
        }

        public void DropImageLayerUsage()
        {
            maskImageHodHolder.DropLayerInfoIfMissing();
        }

        public void RemapImageLayers(TemplateImageLayerInfo oldImage, TemplateImageLayerInfo newImage)
        {
            maskImageHodHolder.RemapImageLayer(oldImage, newImage);
        }

        /// <summary>
        /// Always reports false.
        /// </summary>
        bool ITransformable.Transformed => false;

        IEnumerable<SQMethodBase> ITransformable.TransformMethod()
        {
            // The control is cloned before MixMode is changed, so MULTIPLY is set on the clone
            // that is returned rather than on the control obtained from DetectionInfo. UserImage
            // and its DetectionInfo must be set, because both are dereferenced here.
            var matchingLocalMask = UserImage.DetectionInfo.GetMaskControlByKind(DynamicMaskKind.LOCAL).Clone();
            matchingLocalMask.MixMode = MaskMixMode.MULTIPLY;
            // The returned array puts the mask load step first and the mask control second.
            return new SQMethodBase[]
            {
                new SQMethodLoadImageMask()
                {
                    UserImage = UserImage,
                    ImageMaskInfo = MaskImageInfo
                },
                matchingLocalMask
            };
        }
    }
}
