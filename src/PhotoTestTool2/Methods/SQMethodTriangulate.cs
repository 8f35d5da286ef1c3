/*
 * Describes the blendable triangulate method with two flags, "autosize" and "draw_borders". Both
 * default to true through property initializers and are stored without any check.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodTriangulate))]
    [LocalizedDescription(nameof(LocRes.MethodTriangulateDesc))]
    public class SQMethodTriangulate : SQMethodBlendable
    {
        public const string MethodName = "triangulate";

        [LocalizedDisplayName(nameof(LocRes.MethodTriangulateAutoSize))]
        [LocalizedDescription(nameof(LocRes.MethodTriangulateAutoSizeDesc))]
        [MethodParameter("autosize")]
        public bool AutoSize { get; set; } = true;

        [LocalizedDisplayName(nameof(LocRes.MethodTriangulateDrawBorders))]
        [LocalizedDescription(nameof(LocRes.MethodTriangulateDrawBordersDesc))]
        [MethodParameter("draw_borders")]
        public bool DrawBorders { get; set; } = true; // drawing borders
    }
}
