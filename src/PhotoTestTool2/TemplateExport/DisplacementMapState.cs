using PhotoTestTool2.Localization;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Whether a user image has a displacement map (or a fixed ratio), as the property grid shows it.
    /// </summary>
    public enum DisplacementMapState
    {
        /// <summary>
        /// These are resource keys; the text shown comes from localization.
        /// </summary>
        [LocalizedDescription("DisplacementMapStateDisabled")]
        DISABLED,
        [LocalizedDescription("DisplacementMapStateEnabled")]
        ENABLED,
    }
}
