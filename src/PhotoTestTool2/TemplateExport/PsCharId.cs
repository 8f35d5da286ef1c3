namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Photoshop four-character ids, named here so that code passes them as <c>nameof(PsCharId.X)</c>
    /// to <c>CharIDToTypeID</c>.
    /// </summary>
    public enum PsCharId
    {
        /// <summary>
        /// Member names must match the four-character ids exactly, because nameof passes them
        /// unchanged.
        /// </summary>
        Hrzn,
        Vrtc,
        Trgt,
    }
}
