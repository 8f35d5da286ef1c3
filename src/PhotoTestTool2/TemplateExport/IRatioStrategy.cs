namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// How a user image's aspect ratio is found: left to the processing (auto), fixed by the smart object,
    /// or taken from the quadrangle of the layer.
    /// </summary>
    public interface IRatioStrategy
    {
        /// <summary>
        /// Called once per user image; each implementation is one of the ways listed above.
        /// </summary>
        Ratio.Ratio GetRatio(TemplateUserImageInfo userImage);
    }
}
