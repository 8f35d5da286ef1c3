namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Photoshop's colour management policy for documents of a colour mode (Color Settings: RGB, CMYK, Gray):
    /// off, preserve the embedded profile, or convert to the working space.
    /// </summary>
    public enum ColorManagementPolicy
    {
        /// <summary>
        /// Members take the values 0, 1 and 2 in declaration order.
        /// </summary>
        OFF,
        PRESERVE,
        CONVERT,
    }
}
