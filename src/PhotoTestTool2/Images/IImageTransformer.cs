/*
 * Generic contract that turns one image of type TImage into another of the same type.
 */
namespace PhotoTestTool2.Images;

public interface IImageTransformer<TImage>
{
    TImage Transform(TImage imgToTransform);
}
