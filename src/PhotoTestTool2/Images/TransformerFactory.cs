/*
 * Default factory that creates the ImageSharp-based border and face-point drawers. Each method
 * casts the drawer to IImageTransformer<TImage>, so any TImage other than ImageSharp's Image
 * throws InvalidCastException.
 */
using PhotoTestTool2.Images;
using PhotoTestTool2.Methods;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Images
{
	public class TransformerFactory : ImageTransformationUtils.ITransformerFactory
	{
		public IImageTransformer<TImage> CreatePreviewBorderDrawer<TImage>(Quadrangle region)
		{
			return (IImageTransformer<TImage>) new PreviewBorderDrawer(region);
		}

		public IImageTransformer<TImage> CreatePreviewFacePointsDrawer<TImage>(SQMethodFaceInsertion faceInsertion, int radius)
		{
			return (IImageTransformer<TImage>) new PreviewFacePointsDrawer(faceInsertion, radius);
		}
	}
}
