/*
 * Provides a pass-through image transformer whose Transform returns its input unchanged; the
 * private constructor leaves the static Instance as the only instance for each image type.
 */
namespace PhotoTestTool2.Images
{
	public sealed class EmptyImageTransformer<TImage> : IImageTransformer<TImage>
	{
		private EmptyImageTransformer()
		{
		}

		public static readonly EmptyImageTransformer<TImage> Instance = new();

		public TImage Transform(TImage imgToTransform)
		{
			return imgToTransform;
		}
	}
}
