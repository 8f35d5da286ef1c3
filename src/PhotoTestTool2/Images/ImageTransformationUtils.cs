/*
 * Builds the preview overlay transformer for a template layer, creating the drawers through a
 * factory that callers can replace.
 */
using PhotoTestTool2.Methods;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Images
{
	public static class ImageTransformationUtils
	{
		public interface ITransformerFactory
		{
			IImageTransformer<TImage> CreatePreviewBorderDrawer<TImage>(Quadrangle region);

			IImageTransformer<TImage> CreatePreviewFacePointsDrawer<TImage>(SQMethodFaceInsertion faceInsertion, int radius);
		}

		/// <summary>
		/// Returns null unless the layer is an enabled user-image layer. For such a layer, it
		/// returns a border drawer for the layer's region. When the layer has a face insertion, it
		/// returns a chain instead: the border drawer first, then a face-points drawer with radius
		/// 8.
		/// </summary>
		public static IImageTransformer<TImage>? CreateTransformer<TImage>(TemplateLayerInfoBase layerInfo)
		{
			IImageTransformer<TImage>? transformer = null;
			if (layerInfo is TemplateUserImageInfo userImage && userImage.Enabled)
			{
				transformer = Factory.CreatePreviewBorderDrawer<TImage>(userImage.Region);

				var faceInsertion = SQMethodFaceInsertion.FirstOrNull(userImage);
				if (faceInsertion != null)
				{
					var faceTransformer = Factory.CreatePreviewFacePointsDrawer<TImage>(faceInsertion, 8);
					transformer = ImageTransformerChain<TImage>.Create(transformer, faceTransformer);
				}
			}

			return transformer;
		}


		/// <summary>
		/// Settable, so another factory can replace the default TransformerFactory;
		/// CreateTransformer reads this property on every call.
		/// </summary>
		public static ITransformerFactory Factory { get; set; } = new TransformerFactory();
	}
}
