/*
 * Holds the XML shape of an image index attribute plus a list of detector kinds, each written as a
 * detector element.
 */
using System.Xml.Serialization;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project.Xml
{
    public class NoMetaSettingsXML
    {
        [XmlAttribute("image_index")]
        public int ImageIndex { get; set; }

        [XmlArray("no_meta_detectors")]
        [XmlArrayItem("detector")]
        public DynamicMaskKind[] NoMetaDetectors { get; set; }
    }
}
