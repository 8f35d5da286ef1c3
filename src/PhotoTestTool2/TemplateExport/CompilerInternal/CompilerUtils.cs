using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using PhotoTestTool2.Core;
using PhotoTestTool2.Methods;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    internal static class CompilerUtils
    {
        /// <summary>
        /// Each key maps to its elements in their original order. Keys with no elements never
        /// appear, and a null key from getKey makes ToDictionary throw.
        /// </summary>
        public static Dictionary<TKey, List<TElem>> GroupByAsDictionary<TKey, TElem>(this IEnumerable<TElem> layers, Func<TElem, TKey> getKey)
        {
            return layers.GroupBy(getKey).ToDictionary(x=>x.Key, x=>x.ToList());
        }

        /// <summary>
        /// The node gets the given frame index and the orientation from orientatinInfo. Its
        /// FilePath is the PNG of that orientation's background basis layer, so the image it
        /// inserts is that background.
        /// </summary>
        public static InsertImageNode MakeFakeLayer(int frameIndex, TemplateOrientationInfo orientatinInfo, string comment)
        {
            return new InsertImageNode(frameIndex, orientatinInfo.Orientation, comment){FilePath = orientatinInfo.BackgroundBasisLayer.LayerPngPath};
        }

        /// <summary>
        /// Returns null, not an empty string, for a null or empty list. Each name after the first
        /// is preceded by the operator clause of its own blend mode, and inverted masks get a
        /// leading "!". For masks A and B with B inverted, the result is "A", then B's operator
        /// clause, then "!B". The first mask's blend mode is never used.
        /// </summary>
        public static string GetDynamicMasksXmlAttributeString(List<DynamicMaskNode> DynamicMasks)
        {
            if (DynamicMasks == null || DynamicMasks.Count == 0)
                return null;
            StringBuilder sb = new StringBuilder(64);
            foreach (var dm in DynamicMasks)
            {
                if (sb.Length > 0)
                    sb.Append(DynamicMaskInfo.GetOperatorClause(dm.MaskBlendMode));
                if (dm.InvertMask)
                    sb.Append("!");
                sb.Append(dm.MaskName);
            }
            return sb.ToString();
        }
    }
}
