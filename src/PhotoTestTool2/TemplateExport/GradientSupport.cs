namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// How far a Photoshop gradient map can be reproduced by the gradient map method.
    /// </summary>
    public enum GradientSupport
    {
        FullSupport,
        PartiallySupported,
        Unsupported,

        /// <summary>
        /// These aliases share values with the full names, so a switch cannot list both.
        /// </summary>
        Full = FullSupport,
        Partial = PartiallySupported,
    }
}
