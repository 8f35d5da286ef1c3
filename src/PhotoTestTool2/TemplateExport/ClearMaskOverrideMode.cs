namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// How the compiler treats the clear mask of frame regions (<see cref="CompilerSettings"/>).
    /// </summary>
    public enum ClearMaskOverrideMode
    {
        /// <summary>
        /// Default adds a clear mask to FRAME user images only in non-transparent projects; Clear
        /// adds it always.
        /// </summary>
        Default,
        Clear,
    }
}
