/*
 * Gives clipboard implementations a shared way to turn method lists into XML text and back, while
 * subclasses do the clipboard access, the format check and the paste. Serialize packs the methods
 * into a MethodList and writes it with XmlSerializer. Deserialize reads the same shape and
 * rebuilds each method through MethodFactory, bound to the given user image.
 */
using System.Text;
using System.Xml;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using System.Xml.Serialization;
namespace PhotoTestTool2.Methods
{
    public abstract class ClipboardWorkerBase : IClipboardWorker
    {
        /// <summary>
        /// Format name available to subclasses for tagging clipboard data.
        /// </summary>
        protected const string FORMAT_NAME = "text/phototesttool2-methods-clipboardmethodslist";
        public void CopyToClipboard(SQMethodBase method)
        {
            // Wraps the single method in a one-element collection so both overloads share one
            // serialization path.
            CopyToClipboard([method]);
        }
        public abstract void CopyToClipboard(IEnumerable<SQMethodBase> methods);
        public abstract bool IsPresentedInClipboard();
        public abstract List<SQMethodBase> PasteFromClipboard(TemplateUserImageInfo userImage);
        protected string Serialize(IEnumerable<SQMethodBase> methods)
        {
            MethodList list = new();
            foreach (var method in methods)
            {
                list.AddMethod(method);
            }
            // An empty input yields an empty string instead of an XML document with no methods.
            if (list.Count == 0)
            {
                return string.Empty;
            }
            // The initial capacity is only an estimate of 16 characters per method; the builder
            // grows as needed.
            using var stringWriter = new StringWriter(new StringBuilder(list.Count * 16));
            using var writer = XmlWriter.Create(stringWriter, XmlUtils.GetWriterSettings());
            // Create Xml Serializer.
            XmlSerializer xmlSer = new XmlSerializer(typeof(MethodList));
            xmlSer.Serialize(writer, list, XmlUtils.GetNamespaces());
            return stringWriter.ToString();
        }
        protected List<SQMethodBase> Deserialize(string xmlString, TemplateUserImageInfo userImage)
        {
            using var stringReader = new StringReader(xmlString);
            using var reader = XmlReader.Create(stringReader, XmlUtils.GetReaderSettings());
            XmlSerializer xmlSer = new XmlSerializer(typeof(MethodList));
            var methodList = (MethodList)xmlSer.Deserialize(reader);
            var numMethods = methodList.Count;
            var result = new List<SQMethodBase>(numMethods);
            for (int i = 0; i < numMethods; i++)
            {
                var item = methodList.GetAt(i);
                // Methods are recreated from their name and parameter data rather than used as
                // deserialized, so each new instance is tied to the paste target's user image.
                result.Add(MethodFactory.Create(item.Name, item.Parameters, userImage));
            }
            return result;
        }
    }
}
