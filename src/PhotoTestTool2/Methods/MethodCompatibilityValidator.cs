/*
 * Applies the rules for which methods a user image may hold. CanAddMethod runs before one method
 * is added and throws with a localized message at the first rule it breaks.
 * ValidateMethodCompatibility checks a whole list and only returns whether it passes. The
 * layer-dependent rules read the layer collections of the user image's Parent.
 */
using PhotoTestTool2.Entities;
using static PhotoTestTool2.Entities.UserImage;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
namespace PhotoTestTool2.Methods
{
    public static class MethodCompatibilityValidator
    {
        public static void CanAddMethod(SQMethodBase methodToAdd, TemplateUserImageInfo userImage)
        {
            // Rasterization needs at least one sprite; the message names the parent's orientation
            // and the sprite layer type.
            if (methodToAdd is SQMethodRasterization && userImage.Parent.Sprites.Count == 0)
            {
                var orientationString = EnumExtensions.GetFriendlyName(userImage.Parent.Orientation);
                throw new(string.Format(
                    StringResources.MethodEditorNoImageLayersErrorFmt1,
                    orientationString,
                    StringResources.LayerTypeNameSprite,
                    StringResources.LayerTypeNameSprite));
            }
            // Inpainting is refused on user images whose type includes the FACE flag.
            if (methodToAdd is SQMethodInpaint && userImage.UserImageType.HasFlag(UserImageType.FACE))
            {
                throw new(string.Format(
                    StringResources.MethodEditorCantAddMethodFmt,
                    StringResources.MethodEditorInplaceFaceUnsupported));
            }
            // Local mask is always refused here, whatever the user image holds.
            if (methodToAdd is SQMethodLocalMask)
            {
                throw new(StringResources.MethodLacalMaskNote);
            }
            // Both of these methods need at least one image layer.
            if ((methodToAdd is SQMethodNeuroColorTransfer or SQMethodLoadImageMask) && userImage.Parent.ImageLayers.Count == 0)
            {
                var orientationString = EnumExtensions.GetFriendlyName(userImage.Parent.Orientation);
                throw new(string.Format(
                    StringResources.MethodEditorNoImageLayersErrorFmt1,
                    orientationString,
                    StringResources.ImageLayerName,
                    StringResources.ImageLayerName));
            }
            // Face warp needs at least one face-warp mesh layer.
            if (methodToAdd is SQMethodFaceWarp && userImage.Parent.FaceWarpMeshLayers.Count == 0)
            {
                var orientationString = EnumExtensions.GetFriendlyName(userImage.Parent.Orientation);
                throw new(string.Format(
                    StringResources.MethodEditorNoImageLayersErrorFmt1,
                    orientationString,
                    StringResources.LayerTypeNameFaceWarpMesh,
                    StringResources.LayerTypeNameFaceWarpMesh));
            }
        }
        public static bool ValidateMethodCompatibility(TemplateUserImageInfo userImage, bool ignoreDisabledMethods = true)
        {
            // Checks the image's own MethodsList.
            return ValidateMethodCompatibility(userImage.MethodsList, userImage, ignoreDisabledMethods);
        }
        public static bool ValidateMethodCompatibility(IEnumerable<SQMethodBase> methods, TemplateUserImageInfo userImage, bool ignoreDisabledMethods = true)
        {
            // Only enabled inpaint methods make a face image invalid; disabled ones pass.
            if (UserImage.IsFaceType(userImage.UserImageType) && methods.OfType<SQMethodInpaint>().Any(x => x.Enabled))
            {
                //invalid
                return false;
            }
            // A color transfer with no style source, meaning index -1 and no StyleImageInfo, fails
            // whether or not it is enabled.
            if (methods.OfType<SQMethodNeuroColorTransfer>().Any(colorTransfer => colorTransfer.StyleImageIndex == -1 && colorTransfer.StyleImageInfo == null))
            {
                return false;
            }
            // At most one local mask is allowed; e.g. a list with two returns false.
            if (methods.OfType<SQMethodLocalMask>().Count() > 1)
            {
                return false;
            }
            return true;
        }
    }
}
