namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Photoshop string ids, named here so that code passes them as <c>nameof(PsStringId.x)</c>
    /// to <c>StringIDToTypeID</c>: the smart object warp keys and the warp styles.
    /// </summary>
    public enum PsStringId
    {
        /// <summary>
        /// Member names must match Photoshop string ids exactly, including case, because nameof
        /// passes them unchanged.
        /// </summary>
        smartObjectMore,
        warp,
        quiltWarp,
        warpStyle,
        customEnvelopeWarp,
        meshPoints,
        uOrder,
        vOrder,
        warpCustom,
        warpNone,
        warpArc,
        warpArcLower,
        warpArcUpper,
        warpArch,
        warpBulge,
        warpShellLower,
        warpShellUpper,
        warpFlag,
        warpWave,
        warpFish,
        warpRise,
        warpFisheye,
        warpInflate,
        warpSqueeze,
        warpTwist,
    }
}
