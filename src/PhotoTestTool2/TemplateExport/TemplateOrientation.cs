namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Orientation of a template document. The traditional orientations combine as flags
    /// (a new project may ask for several of them); Universal is one document for all of them.
    /// </summary>
    [Flags]
    public enum TemplateOrientation
    {
        // The other names come before the orientations' own, so that ToString (which, for a value with
        // several names, gives the last one declared) writes Vertical, Universal… ; 0 gives the first, Empty.
        Empty = 0,
        Unspecified = 0,
        Portrait = 1,
        Landscape = 2,
        // The main window's orientation switch maps its segments (labelled vertical, horizontal, square,
        // stories, universal) to Portrait, Landscape, Square, WideLandscape, TallPortrait
        WideLandscape = 8,
        Custom = 16,
        TallPortrait = 16,

        Vertical = 1,
        Horizontal = 2,
        /// <summary>
        /// Square is the only orientation with one name; every other value here is shared by two or
        /// more names.
        /// </summary>
        Square = 4,
        Stories = 8,
        /// <summary>
        /// Custom and TallPortrait are also 16, so they match every Universal switch arm and
        /// lookup.
        /// </summary>
        Universal = 16,
    }
}
