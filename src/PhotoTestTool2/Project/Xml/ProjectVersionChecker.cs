/*
 * Maps the same "project" root as ProjectData but reads only its integer "version" attribute. The
 * serializer skips the rest of the content, so a project file's version can be read without
 * mapping its other elements.
 */
using PhotoTestTool2.TemplateExport.Xml;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PhotoTestTool2.Project.Xml
{
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "project", IsNullable = false, Namespace = "")]
    public class ProjectVersionChecker
    {
        [System.Xml.Serialization.XmlAttributeAttribute("version")]
        public int Version;

        public static ProjectVersionChecker Parse(Stream stream)
        {
            var xmlR = XmlReader.Create(stream, XmlUtils.GetReaderSettings());
            System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(typeof(ProjectVersionChecker));

            return (ProjectVersionChecker)xmlSer.Deserialize(xmlR);
        }
    }
}
