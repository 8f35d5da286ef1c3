/*
 * Groups the settings for one processing run: result format, collage method and the test images.
 */
using PhotoTestTool2.Processing.Xml;

namespace PhotoTestTool2.Core
{
    public class ProcessingInfo<TImageModel>
    {
        public ResultFormat ResultFormat { get; set; }
        public CollageMethod collage;
        public TImageModel[] testImages;
    }
}
