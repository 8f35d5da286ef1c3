/*
 * Mutable record of one document structure validation finding, tied to a document, an orientation,
 * a layer and a frame.
 */
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2
{
	public class DocumentValidationInfo
	{
		public Document docInfo;
		public string orientationName;
		public string layerName;
		public DocumentStructureValidationResult result;
		public int frameIndex;
		public object data;
		/// <summary>
		/// Parsed again from orientationName on every read.
		/// </summary>
		public TemplateOrientation? orientation => TemplateOrientationExtensions.FromOrientationName(orientationName);
	}
}
