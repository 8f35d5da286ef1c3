namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Orientation of a template document. The traditional orientations combine as flags
    /// (a new project may ask for several of them); Universal is one document for all of them.
    /// </summary>
    [Flags]
    public enum TemplateOrientation
    {
        Empty = 0,
        Vertical = 1,
        Horizontal = 2,
        Square = 4,
        Stories = 8,
        Universal = 16,

        Unspecified = Empty,
        Custom = Universal,
        Portrait = Vertical,
        Landscape = Horizontal,
        TallPortrait = Stories,
        WideLandscape = Universal,
    }
}
