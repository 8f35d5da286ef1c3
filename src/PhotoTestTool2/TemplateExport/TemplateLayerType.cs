namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Type of a template layer, as the parser recognises it in the PSD.
    /// </summary>
    public enum TemplateLayerType
    {
        BASIS,
        IMAGE,
        USER_IMAGE,
        GRAPHIC,
        SPRITE,
        LOCAL_MASK,
        DISPLACEMENT_MAP,
        FACE_WARP_MESH,

        /// <summary>
        /// Alias of USER_IMAGE; both names have the same value and compare equal.
        /// </summary>
        UserImage = USER_IMAGE,
    }
}
