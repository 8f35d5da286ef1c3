using PhotoTestTool2.Localization;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Kind of a dynamic mask: what the detector finds on the user photo (or where the mask comes from).
    /// </summary>
    public enum DynamicMaskKind
    {
        NONE,
        [LocalizedDescription("FaceMaskDescription")]
        FACE,
        [LocalizedDescription("FaceSegmentsMaskDescription")]
        FACE_SEGMENTS,
        FACE_REFINED,
        SPECIAL_FACE,
        [LocalizedDescription("HeadMaskDescription")]
        HEAD,
        [LocalizedDescription("HairMaskDescription")]
        HAIR,
        [LocalizedDescription("EyesMaskDescription")]
        EYES,
        [LocalizedDescription("LipsMaskDescription")]
        LIPS,
        [LocalizedDescription("GlassesMaskDescription")]
        GLASSES,
        [LocalizedDescription("SkinMaskDescription")]
        SKIN,
        [LocalizedDescription("FigureMaskDescription")]
        FIGURE,
        [LocalizedDescription("DressMaskDescription")]
        DRESS,
        [LocalizedDescription("SkyMaskDescription")]
        SKY,
        [LocalizedDescription("SketchNeuroMaskDescription")]
        SKETCH_NEURO,
        SKELETON,
        ANIMAL,
        [LocalizedDescription("StickerMaskDescription")]
        STICKER,
        [LocalizedDescription("UserPhotoMaskDescription")]
        USERPHOTO,
        [LocalizedDescription("LocalMaskDescription")]
        LOCAL,

        /// <summary>
        /// New kinds go above this line: a member declared after the aliases would take the value
        /// after USERPHOTO and equal LOCAL. The aliases repeat values, so Enum.GetValues yields
        /// duplicates and Enum.Parse accepts these names.
        /// </summary>
        None = NONE,
        // Enum.GetName may give this name for the value: it carries the description too
        [LocalizedDescription("FaceMaskDescription")]
        Face = FACE,
        Nones = FACE_SEGMENTS,
        GLASS = GLASSES,
        Glasses = GLASSES,
        StickerNo = STICKER,
        PhotoStickerNo = LOCAL,
        NMUserphoto = USERPHOTO,
    }
}
