global using LackingImagesStrategyKind = PhotoTestTool2.LackingImageRandomizationMode;
global using LackingImageRandomizationMode = PhotoTestTool2.LackingImageRandomizationMode;

namespace PhotoTestTool2
{
    /// <summary>
    /// How the pre-process fills the photos a template needs beyond those the user gave.
    /// </summary>
    public enum LackingImageRandomizationMode
    {
        Empty,
        LoopInOrder,
        LoopReverseOrder,
        Shuffle,

        /// <summary>
        /// These aliases equal Empty (0) and cannot be told apart at runtime. Formatting shows one
        /// name for all four.
        /// </summary>
        NONE = Empty,
        Skip = Empty,
        ErrorOnStart = Empty,
    }
}
