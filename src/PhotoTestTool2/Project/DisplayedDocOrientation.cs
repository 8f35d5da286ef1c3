namespace PhotoTestTool2.Project
{
    /// <summary>
    /// Orientation chosen for a PSD document in the project dialogs.
    /// </summary>
    public enum DisplayedDocOrientation
    {
        NONE,
        VERTICAL,
        HORIZONTAL,
        SQUARE,
        STORIES,
        UNIVERSAL,

        /// <summary>
        /// Aliases share values: notoperated equals NONE and autodetect equals UNIVERSAL.
        /// </summary>
        notoperated = NONE,
        autodetect = UNIVERSAL,
    }
}
