using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// The root of inserttemplate.xml: the compiled template the processing runs.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "INSERT_TEMPLATE_INFO", IsNullable = false, Namespace = "")]
    public class InsertTemplateInfo
    {
        [XmlElement("TEMPLATE")]
        public Template Template { get; set; }

        public InsertTemplateInfo()
        {
        }

        public InsertTemplateInfo(Template template)
        {
            Template = template;
        }
    }
}
