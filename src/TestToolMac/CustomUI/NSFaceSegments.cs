/*
 * Wraps a FaceSegments value in the generic CoreUI.NSEnumWrapper base.
 */
using PhotoTestTool2.TemplateExport;

namespace TestToolMac.CustomUI
{
    public class NSFaceSegments : CoreUI.NSEnumWrapper<FaceSegments>
    {
        public NSFaceSegments(FaceSegments maskPart) : base(maskPart)
        {
        }

        /// <summary>
        /// An explicit cast that builds a new wrapper on every conversion.
        /// </summary>
        public static explicit operator NSFaceSegments(FaceSegments faceSegments)
        {
            return new NSFaceSegments(faceSegments);
        }
    }
}
