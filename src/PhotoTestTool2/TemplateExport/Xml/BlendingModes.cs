global using BlMode = PhotoTestTool2.TemplateExport.Xml.BlendingModes;

namespace PhotoTestTool2.TemplateExport.Xml
{
    /// <summary>
    /// Blending of an inserted layer in the compiled template: the Photoshop blend modes the template
    /// supports (TemplateParser maps them to and from PsBlendMode).
    /// </summary>
    public enum BlendingModes
    {
        /// <summary>
        /// Alias of NORMAL, not a separate mode: a stored NORMAL value cannot tell which of the two
        /// names was used.
        /// </summary>
        NORMAL,
        // darken group
        DARKEN,
        MULTIPLY,
        COLOR_BURN,
        LINEAR_BURN,
        // lighten group
        LIGHTEN,
        SCREEN,
        COLOR_DODGE,
        LINEAR_DODGE,
        // contrast
        OVERLAY,
        SOFT_LIGHT,
        HARD_LIGHT,
        VIVID_LIGHT,
        LINEAR_LIGHT,
        PIN_LIGHT,
        HARD_MIX,
        // inversion
        DIFFERENCE,
        EXCLUSION,
        SUBTRACT,
        DIVIDE,
        // color group
        HUE,
        SATURATION,
        COLOR,
        LUMINOSITY,

        /// <summary>The layer covers what lies under it (normal blending).</summary>
        FullCoverage = NORMAL,
    }
}
