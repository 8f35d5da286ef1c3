/*
 * Describes the blendable vintage method, whose only parameter picks one of five palettes and
 * defaults to DREAMY_RETRO.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [LocalizedDisplayName(nameof(LocRes.MethodVintage))]
    [LocalizedDescription(nameof(LocRes.MethodVintageDesc))]
    public class SQMethodVintage : SQMethodBlendable
    {
        public const string MethodName = "vintage";

        public enum PALETTE_TYPE
        {
            BRONZE_SEPIA,
            DREAMY_RETRO,
            DARK_GOLDEN,
            GREENER_DARK_GOLDEN,
            DARK_YELLOW_RED,
        };

        [MethodParameter("palette_type", true)]
        [LocalizedDescription(nameof(LocRes.MethodVintagePaletteTypeDesc))]
        [LocalizedDisplayName(nameof(LocRes.MethodVintagePaletteType))]
        public PALETTE_TYPE PaletteType { get; set; } = PALETTE_TYPE.DREAMY_RETRO;
    }
}
