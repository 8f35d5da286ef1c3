namespace PhotoTestTool2
{
    /// <summary>
    /// How Photoshop interpolates the colours between the stops of a gradient.
    /// </summary>
    public enum InterpolationMethod
    {
        /// <summary>
        /// Values are implicit, Perceptual = 0 up to Stroke = 4, so reordering changes any stored
        /// numbers.
        /// </summary>
        Perceptual,
        Linear,
        Classic,
        Smooth,
        Stroke,
    }
}
