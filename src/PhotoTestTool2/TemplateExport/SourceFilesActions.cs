namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// What to do with the source PSD files after orientations are split or joined.
    /// </summary>
    public enum SourceFilesActions
    {
        DO_NOTHING,
        DELETE,
        RENAME,

        /// <summary>
        /// The aliases carry the same values, so Keep and DO_NOTHING compare equal.
        /// </summary>
        Keep = DO_NOTHING,
        Remove = DELETE,
        Rename = RENAME,
    }
}
