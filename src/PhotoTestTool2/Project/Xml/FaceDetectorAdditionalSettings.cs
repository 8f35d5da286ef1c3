/*
 * Holds extra face-detector settings written as XML attributes, compared field by field, copied
 * and asked whether they need the network.
 */
using System.Xml.Serialization;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.Project.Xml
{
    public class FaceDetectorAdditionalSettings : DetectorAdditionalSettings
    {
        [XmlAttribute("upload_mask")]
        public bool UploadMask { get; set; }
        /// <summary>
        /// These defaults apply to any attribute that is missing from the XML, because
        /// XmlSerializer constructs the object first and sets only the attributes it finds.
        /// </summary>
        [XmlAttribute("max_count")]
        public int MaxCount { get; set; } = 1;
        [XmlAttribute("is_sm_rotate")]
        public bool RotateCanvas { get; set; } = true;
        [XmlAttribute("is_sm_pyramide")]
        public bool Pyramide { get; set; } = true;

        public override bool SettingsEquals(DetectorAdditionalSettings other)
        {
            // Any other settings type, or null, compares as not equal.
            var otherSettings = other as FaceDetectorAdditionalSettings;
            if (otherSettings == null)
            {
                return false;
            }
            else 
            {
                return UploadMask == otherSettings.UploadMask
                    && MaxCount == otherSettings.MaxCount
                    && RotateCanvas == otherSettings.RotateCanvas
                    && Pyramide == otherSettings.Pyramide;
            }
        }

        public override FaceDetectorAdditionalSettings Clone()
        {
            // A memberwise copy is enough here, since every property is a bool or an int.
            return (FaceDetectorAdditionalSettings)MemberwiseClone();
        }


        public override bool NetworkRequired()
        {
            // The network is needed exactly when UploadMask is set.
            return UploadMask;
        }
    }
}
