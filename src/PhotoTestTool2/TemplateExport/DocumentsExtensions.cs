using Photoshop;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.TemplateExport
{
    public static class DocumentsExtensions
    {
        public static IEnumerable<Document> LocalOnly(this Documents docs)
        {
            var result = docs.OfType<Document>().Where(x => !x.IsCloud());
            return result;
        }

        public static IEnumerable<Document> CloudOnly(this Documents docs)
        {
            var result = docs.OfType<Document>().Where(x => x.IsCloud());
            return result;
        }
    }
}
