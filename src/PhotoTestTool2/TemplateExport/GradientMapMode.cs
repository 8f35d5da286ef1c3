namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// The gradient type of a Photoshop gradient map: solid (colour stops) or noise.
    /// </summary>
    public enum GradientMapMode
    {
        /// <summary>
        /// Only Solid can be fully or partly supported by the gradient map method.
        /// </summary>
        Solid,
        Noise,
    }
}
