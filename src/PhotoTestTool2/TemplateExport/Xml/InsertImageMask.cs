using System;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// The layer mask image of an inserted image in the compiled template (a file of the template).
    /// </summary>
    [Serializable]
    public class InsertImageMask
    {
        [XmlText]
        public string Filename = null;

        public InsertImageMask()
        {
        }

        public InsertImageMask(string filename)
        {
            Filename = filename;
        }
    }
}
