namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Warp style of a smart object layer. 0 is no style (a custom warp); numbered as Photoshop
    /// numbers its warp styles, none first.
    /// </summary>
    public enum PsWarpStyle
    {
        psWarpNone = 1,
        psWarpArc = 2,
        psWarpArcLower = 3,
        psWarpArcUpper = 4,
        psWarpArch = 5,
        psWarpBulge = 6,
        psWarpShellLower = 7,
        psWarpShellUpper = 8,
        psWarpFlag = 9,
        psWarpWave = 10,
        psWarpFish = 11,
        psWarpRise = 12,
        psWarpFisheye = 13,
        psWarpInflate = 14,
        psWarpSqueeze = 15,
        psWarpTwist = 16,
    }
}
