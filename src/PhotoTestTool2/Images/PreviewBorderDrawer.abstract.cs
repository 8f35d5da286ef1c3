/*
 * Base for border-drawing transformers; it holds the non-null quadrangle region that subclasses
 * outline on an image.
 */
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Images
{
	public abstract class PreviewBorderDrawer<TImage> : IImageTransformer<TImage>
	{
		public Quadrangle Region { get; }

		public PreviewBorderDrawer(Quadrangle region)
		{
			this.Region = region ?? throw new ArgumentNullException(nameof(region));
		}

		public abstract TImage Transform(TImage imgToTransform);
	}
}
