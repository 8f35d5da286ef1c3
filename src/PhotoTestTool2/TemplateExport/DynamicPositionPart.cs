namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Sources of a layer's effective dynamic position: its own dynamic position and the special face
    /// position of its face insertion; a caller names those it wants left out.
    /// </summary>
    [Flags]
    public enum DynamicPositionPart
    {
        /// <summary>
        /// Zero leaves nothing out; members are bit flags combined with OR.
        /// </summary>
        None = 0,
        DynamicPosition = 1,
        FaceSpecialPosition = 2,
    }
}
