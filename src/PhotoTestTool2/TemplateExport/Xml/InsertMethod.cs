using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// A processing method as the compiled template and the project file keep it: its place in the
    /// layer's method list, its name and its serialized parameters.
    /// </summary>
    [Serializable]
    public class InsertMethod
    {
        [XmlAttribute("order")]
        public int Order { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("params")]
        public string Parameters { get; set; }

        public InsertMethod()
        {
        }

        public InsertMethod(int order, string name, string parameters)
        {
            Order = order;
            Name = name;
            Parameters = parameters;
        }

        public InsertMethod(InsertMethod other)
            : this(other.Order, other.Name, other.Parameters)
        {
        }
    }
}
