/*
 * Orders documents by pixel area (IntegerSize height times width), and orders
 * orientation-to-document pairs by their document's area; a null document sorts before any other.
 */
using System;
using System.Collections.Generic;

namespace PhotoTestTool2.TemplateExport.OrientationManager
{
    public class DocAreaComparer : IComparer<DocumentInfo>
    {
        #region IComparer<DocumentInfo> Members

        public int Compare(DocumentInfo x, DocumentInfo y)
        {
            if (ReferenceEquals(x, y)) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            // Widening to long before multiplying keeps the product from overflowing int, e.g.
            // 50000 x 50000 = 2,500,000,000.
            var area1 = (long)x.IntegerSize.Height * x.IntegerSize.Width;
            var area2 = (long)y.IntegerSize.Height * y.IntegerSize.Width;

            return area1.CompareTo(area2);
        }

        #endregion
    }

    public class DocEntryAreaComparer : IComparer<KeyValuePair<TemplateOrientation, DocumentInfo>>
    {
        private readonly DocAreaComparer docAreaComparer = new DocAreaComparer();

        #region IComparer<KeyValuePair<TemplateOrientation,DocumentInfo>> Members

        public int Compare(KeyValuePair<TemplateOrientation, DocumentInfo> x, KeyValuePair<TemplateOrientation, DocumentInfo> y)
        {
            return docAreaComparer.Compare(x.Value, y.Value);
        }

        #endregion
    }
}
