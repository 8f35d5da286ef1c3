/*
 * Immutable compiler options; the only one is how clear masks are overridden for frame regions,
 * which defaults to Default.
 */
namespace PhotoTestTool2.TemplateExport
{
    public record CompilerSettings(
        ClearMaskOverrideMode OverrideClearMaskForFrameRegions = ClearMaskOverrideMode.Default
    ) { }
}
