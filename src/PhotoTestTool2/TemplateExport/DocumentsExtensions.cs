/*
 * Filters a document collection into local or cloud documents using IsCloud. Both results are
 * lazy, so every enumeration reads the cloud flag again.
 */
using Photoshop;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.TemplateExport
{
    public static class DocumentsExtensions
    {
        /// <summary>
        /// OfType skips any item of the collection that is not a Document.
        /// </summary>
        public static IEnumerable<Document> LocalOnly(this Documents docs)
        {
            return docs.OfType<Document>().Where(x => !x.IsCloud());
        }

        public static IEnumerable<Document> CloudOnly(this Documents docs)
        {
            return docs.OfType<Document>().Where(x => x.IsCloud());
        }
    }
}
