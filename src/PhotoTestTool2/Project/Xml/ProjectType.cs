namespace PhotoTestTool2.Project.Xml
{
    /// <summary>
    /// Type of a template project.
    /// </summary>
    public enum ProjectType
    {
        FRAME,
        FACE,
        STICKER,
        FIGURE,
        FILTER,

        /// <summary>
        /// Aliases share the values above, so both spellings parse to one member and ToString may
        /// return either name.
        /// </summary>
        Frame = FRAME,
        Face = FACE,
        Sticker = STICKER,
        Figure = FIGURE,
        Filter = FILTER,
        Photo = FILTER,

        // The project dialogs also name types of their other product lines, which no project here has
        MassExport,
        Mosaic,
        ResizeTest2,
        Static,
        MultiDoc,
        InGameAndMenu,
    }
}
