using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// The pre-process of the compiled template: the rules that pick and size the user photos, and how
    /// the photos a template needs beyond those given are filled.
    /// </summary>
    [Serializable]
    public class PreProcess
    {
        [XmlElement("IN_IMAGE")]
        public InImage[] Rules { get; set; }

        [XmlAttribute("lacking_images_strategy")]
        public LackingImageRandomizationMode LackingImagesStrategy { get; set; }
    }
}
