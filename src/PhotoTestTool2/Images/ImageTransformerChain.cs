/*
 * Composes image transformers into an ordered sequence, feeding each transformer's output into the
 * next one.
 */
namespace PhotoTestTool2.Images
{
	public class ImageTransformerChain<TImage> : IImageTransformer<TImage>
	{
		public ImageTransformerChain<TImage> Add(IImageTransformer<TImage> transformer)
		{
			ArgumentNullException.ThrowIfNull(transformer);
			this.chain.Add(transformer);
			return this;
		}

		/// <summary>
		/// An empty chain returns the input unchanged; for a chain [A, B], the result is B(A(img)).
		/// </summary>
		public TImage Transform(TImage imgToTransform)
		{
			TImage result = imgToTransform;
			foreach (var transformer in chain)
				result = transformer.Transform(result);
			return result;
		}

		/// <summary>
		/// Adds t1 before t2, so t1 runs first; a null argument throws.
		/// </summary>
		public static ImageTransformerChain<TImage> Create(IImageTransformer<TImage> t1, IImageTransformer<TImage> t2)
		{
			return new ImageTransformerChain<TImage>().Add(t1).Add(t2);
		}


		protected List<IImageTransformer<TImage>> chain = [];
	}
}
