/*
 * Carries the outcome of a PSD parse: a success flag plus reparse data per layer, keyed by an
 * integer.
 */
using System.Collections.Generic;
using static PhotoTestTool2.TemplateExport.TemplateParser;

namespace PhotoTestTool2.Core
{
    public class PSDParseResult
    {
        public bool Succeded;
        public readonly Dictionary<int, ReparseLayerInfo> ReparsedLayersInfo = new Dictionary<int, ReparseLayerInfo>();
    }
}
