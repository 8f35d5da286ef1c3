using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// The XML settings the project and template files are written and read with, and serialization of
    /// their data classes.
    /// </summary>
    public static class XmlUtils
    {
        /// <summary>Indented UTF-8 (without a byte order mark).</summary>
        public static XmlWriterSettings GetWriterSettings()
        {
            return new XmlWriterSettings
            {
                Indent = true,
                Encoding = new UTF8Encoding(false),
            };
        }

        public static XmlReaderSettings GetReaderSettings()
        {
            return new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreWhitespace = true,
                IgnoreProcessingInstructions = true,
            };
        }

        /// <summary>No namespace declarations: the files carry none.</summary>
        public static XmlSerializerNamespaces GetNamespaces()
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            return namespaces;
        }

        public static void Serialize<T>(Stream stream, T value)
        {
            using var writer = XmlWriter.Create(stream, GetWriterSettings());
            Serialize(writer, value);
        }

        public static void Serialize<T>(this TextWriter textWriter, T value)
        {
            using var writer = XmlWriter.Create(textWriter, GetWriterSettings());
            Serialize(writer, value);
        }

        private static void Serialize<T>(XmlWriter writer, T value)
        {
            new XmlSerializer(value?.GetType() ?? typeof(T)).Serialize(writer, value, GetNamespaces());
        }
    }
}
