/*
 * Records a detector's mask kind, version and at most one detector-specific settings object for
 * XML storage. The serializer reads and writes the settings through AdditionalSettingsArray, a
 * zero-or-one-element wrapper whose XmlArrayItem attributes map each concrete settings subclass to
 * its own element name, while code uses the scalar AdditionalSettings. Concrete settings classes
 * derive from DetectorAdditionalSettings and supply value comparison, copying and a
 * network-requirement check.
 */
using System;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;

namespace PhotoTestTool2.Project.Xml
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class DetectorVersionElement
    {
        [XmlAttribute("mask_kind")]
        public DynamicMaskKind MaskKind { get; set; }

        [XmlAttribute("version")]
        public int Version { get; set; }

        [XmlArray("additional_settings")]
        [XmlArrayItem(typeof(SkinDetectorAdditionalSettings), ElementName = "skin_detector_additional_settings")]
        [XmlArrayItem(typeof(FaceDetectorAdditionalSettings), ElementName = "face_detector_additional_settings")]
        public DetectorAdditionalSettings[] AdditionalSettingsArray
        {
            get
            {
                // Without settings the array is null rather than empty; otherwise it holds just
                // the one settings object.
                if (AdditionalSettings == null)
                    return null;

                return new DetectorAdditionalSettings[1] { AdditionalSettings };
            }
            set
            {
                // A null array clears the settings and a one-element array takes its item; any
                // other length, including zero, throws.
                switch (value?.Length)
                {
                    case null:
                        AdditionalSettings = null;
                        break;
                    case 1:
                        AdditionalSettings = value[0];
                        break;
                    default:
                        throw new ArgumentException(
                            $"Null or single-element collection expected, but got {value.Length}-element collection.");
                }
            }
        }

        /// <summary>
        /// Hidden from the serializer so the settings are written only once, through the array
        /// wrapper.
        /// </summary>
        [XmlIgnore]
        public DetectorAdditionalSettings AdditionalSettings { get; set; }

        /// <summary>
        /// Required by XmlSerializer to create instances while reading.
        /// </summary>
        public DetectorVersionElement()
        {
        }

        public DetectorVersionElement(DynamicMaskKind maskKind, int version)
        {
            MaskKind = maskKind;
            Version = version;
        }

        /// <summary>
        /// Shows the mask kind's enum name followed by the version, so version 2 appears as the
        /// kind name then "v.2".
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return $"{MaskKind} v.{Version}";
        }
    }

    public abstract class DetectorAdditionalSettings
    {
        public abstract bool SettingsEquals(DetectorAdditionalSettings other);
        public abstract DetectorAdditionalSettings Clone();
        public abstract bool NetworkRequired();
    }

    public class SkinDetectorAdditionalSettings : DetectorAdditionalSettings
    {
        [XmlAttribute("fill_holes")]
        public bool FillHoles { get; set; }

        [XmlAttribute("upload_mask")]
        public bool UploadModifiedMask { get; set; }

        public override bool SettingsEquals(DetectorAdditionalSettings other)
        {
            // The pattern fails for null or for any other settings subclass, so both compare as
            // not equal.
            if (other is not SkinDetectorAdditionalSettings sdAdditional)
                return false;

            return FillHoles == sdAdditional.FillHoles
                && UploadModifiedMask == sdAdditional.UploadModifiedMask;
        }

        public override SkinDetectorAdditionalSettings Clone()
        {
            // A shallow copy is enough here because the class holds only bool properties.
            return (SkinDetectorAdditionalSettings) MemberwiseClone();
        }

        public override bool NetworkRequired()
        {
            // Network access is needed only when the modified mask is to be uploaded; filling
            // holes alone does not require it.
            return UploadModifiedMask;
        }
    }

}
