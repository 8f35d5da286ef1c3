/*
 * Orders layer infos and insert nodes by their layer index in the source PSD, so sorting either
 * kind gives the layered file's stack order. Both overloads treat the same reference as equal and
 * place null before any non-null item.
 */
using System;
using System.Collections.Generic;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    class LayerComparerByIndex : IComparer<TemplateLayerInfoBase>, IComparer<InsertImageNode>
    {
        public int Compare(TemplateLayerInfoBase x, TemplateLayerInfoBase y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            // Example: indexes 2 and 5 give a negative result, so index 2 sorts first.
            return x.PsLayerIndex.CompareTo(y.PsLayerIndex);
        }

        public int Compare(InsertImageNode x, InsertImageNode y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            return x.PSDIndex.CompareTo(y.PSDIndex);
        }
    }
}
