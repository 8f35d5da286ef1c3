/*
 * Describes the load_image_mask method, which passes a single image layer to the worker as
 * image_mask, together with a fixed stretch layout and a fixed destination mask name. The layer
 * lives in an ImageLayerHolder that is kept bound to the method's user image. The
 * IImageLayerConsumer members report and update that layer, and GetRelatedMasks reports one local
 * mask.
 */
using System.Collections.Generic;
using System.IO;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods
{
    [Method("load_image_mask")]
    public class SQMethodLoadImageMask : SQMethodBase, IImageLayerConsumer, IMaskRelated
    {
        public const string MethodName = "load_image_mask";
        public const string DefaultMaskName = "load_image_mask";

        public override TemplateUserImageInfo UserImage
        {
            get => base.UserImage;
            set
            {
                // There is no same-instance check here, so every assignment is pushed to the
                // holder, even one that sets the current image again.
                base.UserImage = value;
                maskHolder.UserImage = UserImage;
            }
        }

        private readonly ImageLayerHolder maskHolder = new ImageLayerHolder();

        [WorkerMethodParameter("layout")]
        public string Layout { get; } = "stretch";


        public override SQMethodLoadImageMask Clone()
        {
            var result = (SQMethodLoadImageMask)base.Clone();
            // The clone's holder is written directly, so the clone uses the same mask layer as the
            // source.
            result.maskHolder.LayerInfo = maskHolder.LayerInfo;
            return result;
        }


        public TemplateImageLayerInfo ImageMaskInfo
        {
            get => maskHolder.LayerInfo;
            set => maskHolder.LayerInfo = value;
        }

        [WorkerMethodParameter("image_mask")]
        public string ImageMask => Path.GetFileName(maskHolder.LayerInfo?.LayerPngPath);

        [WorkerMethodParameter("dst_mask", false)]
        public string DstMaskName => DefaultMaskName;

        IEnumerable<ImageLayerConsumingInfo> IImageLayerConsumer.GetUsedImageLayers()
        {
            // Queries the holder with true and yields its result without filtering, so the
            // sequence always has exactly one item.
            yield return maskHolder.GetLayersConsumeInfo(true);
        }

        void IImageLayerConsumer.DropImageLayerUsage()
        {
            maskHolder.DropLayerInfoIfMissing();
        }

        void IImageLayerConsumer.RemapImageLayers(TemplateImageLayerInfo oldImage, TemplateImageLayerInfo newImage)
        {
            maskHolder.RemapImageLayer(oldImage, newImage);
        }

        public IEnumerable<RelatedMaskInfo> GetRelatedMasks()
        {
            // Reports a single LOCAL mask with usage Mask.
            yield return new RelatedMaskInfo(DynamicMaskKind.LOCAL, false, true, RelatedMaskUsage.Mask);
        }
    }
}
