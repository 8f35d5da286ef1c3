using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// A skin detection: besides the mask it may fill the holes of the skin mask, and upload the mask it
    /// modified.
    /// </summary>
    [Serializable]
    public class SkinDetection : Detection
    {
        [XmlAttribute("fill_holes")]
        public bool FillHoles { get; set; }

        [XmlAttribute("is_upload")]
        public bool UploadModifiedMask { get; set; }

        public SkinDetection()
        {
        }

        public SkinDetection(short imageIndex, DynamicMaskType maskType, bool ignoreDetectionErrors, int version,
            bool fillHoles, bool uploadModifiedMask) :
            base(imageIndex, maskType, ignoreDetectionErrors, version)
        {
            FillHoles = fillHoles;
            UploadModifiedMask = uploadModifiedMask;
        }
    }
}
