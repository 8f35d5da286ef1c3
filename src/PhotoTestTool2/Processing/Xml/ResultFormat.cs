namespace PhotoTestTool2.Processing.Xml
{
    /// <summary>
    /// Format of the processing result that an image process call asks for; None leaves it to the
    /// server (a still image).
    /// </summary>
    public enum ResultFormat
    {
        None,
        Jpeg,
        Jpeg16,
        Gif,
        Mp4,
        Mp4WithText,
    }
}
