namespace PhotoTestTool2.Project.Xml
{
    /// <summary>
    /// Format of the result of an animated template.
    /// </summary>
    public enum AnimationResultType
    {
        /// <summary>
        /// Listed order fixes the underlying numbers: Gif is 0, Mp4 is 1.
        /// </summary>
        Gif,
        Mp4,
    }
}
