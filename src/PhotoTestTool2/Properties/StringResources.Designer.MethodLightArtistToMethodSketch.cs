/*
 * Exposes localized display text as static read-only string properties on the StringResources
 * partial class. Each getter passes a key literal identical to its own property name, together
 * with the shared resourceCulture, to ResourceManager.GetString and returns whatever comes back,
 * with no caching, fallback or null check of its own. ResourceManager and resourceCulture are
 * members of StringResources declared outside this file, so every property here relies on them
 * being initialized before the first read. Most keys come in pairs, a short name and a companion
 * ending in Desc that holds longer text, while a few option and category labels stand alone
 * without a Desc partner.
 */
namespace PhotoTestTool2.Properties {
    public partial class StringResources {

        /// <summary>
        /// Heading text for the MethodLightArtist group. The properties below that share this
        /// prefix followed by an underscore supply the label and Desc text for each of its
        /// settings. The getter stores nothing and calls GetString on every read, so if
        /// resourceCulture changes between two reads, the same property can return two different
        /// strings.
        /// </summary>
        public static string MethodLightArtist {
            get {
                // The key literal must match an entry name in the resource data exactly. Renaming
                // the property leaves this lookup untouched, but editing only the literal points
                // the getter at a different entry. The value GetString produces, null included, is
                // returned unchanged, so callers that concatenate or measure the text depend on
                // the entry being present.
                return ResourceManager.GetString("MethodLightArtist", resourceCulture);
            }
        }
        /// <summary>
        /// MethodLightArtist keys put an underscore between the group prefix and the setting name,
        /// while MethodLightOnPlastic and the groups after it join the two directly. Anyone
        /// searching the class or the resource data for a group's entries has to allow for both
        /// forms.
        /// </summary>
        public static string MethodLightArtist_AmbientIntensity {
            get {
                return ResourceManager.GetString("MethodLightArtist_AmbientIntensity", resourceCulture);
            }
        }
        public static string MethodLightArtist_AmbientIntensityDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_AmbientIntensityDesc", resourceCulture);
            }
        }
        /// <summary>
        /// The key uses the same spelling as the property name, AmientColor. The resource entry
        /// must be spelled that way too for the lookup to find it, so changing the spelling on one
        /// side alone breaks the match, whereas changing it in both places keeps the pair working.
        /// </summary>
        public static string MethodLightArtist_AmientColor {
            get {
                return ResourceManager.GetString("MethodLightArtist_AmientColor", resourceCulture);
            }
        }
        /// <summary>
        /// Desc partner of the MethodLightArtist_AmientColor label. It follows the same spelling in
        /// both the property name and the key, so the two stay aligned only if any later edit
        /// changes the label, its Desc, the resource entries and every caller together.
        /// </summary>
        public static string MethodLightArtist_AmientColorDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_AmientColorDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Landscape comes in two related settings, the plain Landscape key and LandscapeBitmap.
        /// Each has its own Desc, so this group has four separate keys, and editing one of them
        /// leaves the other three unchanged.
        /// </summary>
        public static string MethodLightArtist_Landscape {
            get {
                return ResourceManager.GetString("MethodLightArtist_Landscape", resourceCulture);
            }
        }
        public static string MethodLightArtist_LandscapeBitmap {
            get {
                return ResourceManager.GetString("MethodLightArtist_LandscapeBitmap", resourceCulture);
            }
        }
        public static string MethodLightArtist_LandscapeBitmapDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_LandscapeBitmapDesc", resourceCulture);
            }
        }
        /// <summary>
        /// LandscapeDesc is declared after LandscapeBitmapDesc even though it describes the shorter
        /// setting name. Declaration order has no effect on lookup, because each getter names its
        /// own key directly.
        /// </summary>
        public static string MethodLightArtist_LandscapeDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_LandscapeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Label and Desc for the Lights setting of the MethodLightArtist group. Like its siblings,
        /// it reads through the shared resourceCulture rather than taking a culture argument, so
        /// one culture setting governs every string in the class.
        /// </summary>
        public static string MethodLightArtist_Lights {
            get {
                return ResourceManager.GetString("MethodLightArtist_Lights", resourceCulture);
            }
        }
        public static string MethodLightArtist_LightsDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_LightsDesc", resourceCulture);
            }
        }
        /// <summary>
        /// ReflectBitmap and ReflectDiffuseToMirrorRatio are two separate settings sharing the
        /// Reflect prefix. Each has its own label and Desc key, which gives four entries that must
        /// all exist in the resource data for their getters to return text.
        /// </summary>
        public static string MethodLightArtist_ReflectBitmap {
            get {
                return ResourceManager.GetString("MethodLightArtist_ReflectBitmap", resourceCulture);
            }
        }
        public static string MethodLightArtist_ReflectBitmapDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_ReflectBitmapDesc", resourceCulture);
            }
        }
        public static string MethodLightArtist_ReflectDiffuseToMirrorRatio {
            get {
                return ResourceManager.GetString("MethodLightArtist_ReflectDiffuseToMirrorRatio", resourceCulture);
            }
        }
        public static string MethodLightArtist_ReflectDiffuseToMirrorRatioDesc {
            get {
                return ResourceManager.GetString("MethodLightArtist_ReflectDiffuseToMirrorRatioDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodLightArtistDesc has no underscore, so it is the group-level Desc that belongs with
        /// the MethodLightArtist heading rather than with any single setting. It sits after the
        /// underscore-named entries, but that position does not affect the lookup.
        /// </summary>
        public static string MethodLightArtistDesc {
            get {
                return ResourceManager.GetString("MethodLightArtistDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodLightOnPlastic group. Its setting keys join the prefix and the
        /// setting name without an underscore, for example MethodLightOnPlasticColor, followed by a
        /// matching Desc key.
        /// </summary>
        public static string MethodLightOnPlastic {
            get {
                return ResourceManager.GetString("MethodLightOnPlastic", resourceCulture);
            }
        }
        public static string MethodLightOnPlasticColor {
            get {
                return ResourceManager.GetString("MethodLightOnPlasticColor", resourceCulture);
            }
        }
        public static string MethodLightOnPlasticColorDesc {
            get {
                return ResourceManager.GetString("MethodLightOnPlasticColorDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Group-level Desc for MethodLightOnPlastic. It is declared between the Color entries and
        /// the Position entries, and that placement does not change which resource entry the getter
        /// reads.
        /// </summary>
        public static string MethodLightOnPlasticDesc {
            get {
                return ResourceManager.GetString("MethodLightOnPlasticDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Only one position Desc key exists in this group, while PositionX and PositionY below
        /// each have their own label key. Editing the text behind this key therefore changes a
        /// single string, and no separate X or Y description exists here to keep in step with it.
        /// </summary>
        public static string MethodLightOnPlasticPositionDesc {
            get {
                return ResourceManager.GetString("MethodLightOnPlasticPositionDesc", resourceCulture);
            }
        }
        public static string MethodLightOnPlasticPositionX {
            get {
                return ResourceManager.GetString("MethodLightOnPlasticPositionX", resourceCulture);
            }
        }
        public static string MethodLightOnPlasticPositionY {
            get {
                return ResourceManager.GetString("MethodLightOnPlasticPositionY", resourceCulture);
            }
        }
        /// <summary>
        /// MethodLuminosity follows a four-key form: a group heading, a group Desc, a label for its
        /// Value setting and that label's Desc. MethodSaturation further down uses the same form,
        /// so adding a setting to either group means adding both a label key and a Desc key.
        /// </summary>
        public static string MethodLuminosity {
            get {
                return ResourceManager.GetString("MethodLuminosity", resourceCulture);
            }
        }
        public static string MethodLuminosityDesc {
            get {
                return ResourceManager.GetString("MethodLuminosityDesc", resourceCulture);
            }
        }
        public static string MethodLuminosityValue {
            get {
                return ResourceManager.GetString("MethodLuminosityValue", resourceCulture);
            }
        }
        public static string MethodLuminosityValueDesc {
            get {
                return ResourceManager.GetString("MethodLuminosityValueDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodMakeup group. After the heading and group Desc come MultipleFaces
        /// and eight keys that begin with Use, and every one of those nine setting keys has its own
        /// Desc partner.
        /// </summary>
        public static string MethodMakeup {
            get {
                return ResourceManager.GetString("MethodMakeup", resourceCulture);
            }
        }
        public static string MethodMakeupDesc {
            get {
                return ResourceManager.GetString("MethodMakeupDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MultipleFaces is the only setting key in the MethodMakeup group without the Use prefix.
        /// Its key literal matches the property name exactly, like every other entry here.
        /// </summary>
        public static string MethodMakeupMultipleFaces {
            get {
                return ResourceManager.GetString("MethodMakeupMultipleFaces", resourceCulture);
            }
        }
        public static string MethodMakeupMultipleFacesDesc {
            get {
                return ResourceManager.GetString("MethodMakeupMultipleFacesDesc", resourceCulture);
            }
        }
        public static string MethodMakeupUseAutoRedEye {
            get {
                return ResourceManager.GetString("MethodMakeupUseAutoRedEye", resourceCulture);
            }
        }
        public static string MethodMakeupUseAutoRedEyeDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseAutoRedEyeDesc", resourceCulture);
            }
        }
        public static string MethodMakeupUseEyesEnhancement {
            get {
                return ResourceManager.GetString("MethodMakeupUseEyesEnhancement", resourceCulture);
            }
        }
        public static string MethodMakeupUseEyesEnhancementDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseEyesEnhancementDesc", resourceCulture);
            }
        }
        public static string MethodMakeupUseFlashHealing {
            get {
                return ResourceManager.GetString("MethodMakeupUseFlashHealing", resourceCulture);
            }
        }
        public static string MethodMakeupUseFlashHealingDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseFlashHealingDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodMakeupUsePortraitFilters is a different key from the MethodPortraitFilters group
        /// further down. The two resolve to separate resource entries, so editing the text of one
        /// does not change the other.
        /// </summary>
        public static string MethodMakeupUsePortraitFilters {
            get {
                return ResourceManager.GetString("MethodMakeupUsePortraitFilters", resourceCulture);
            }
        }
        public static string MethodMakeupUsePortraitFiltersDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUsePortraitFiltersDesc", resourceCulture);
            }
        }
        public static string MethodMakeupUseSkinColorCorrector {
            get {
                return ResourceManager.GetString("MethodMakeupUseSkinColorCorrector", resourceCulture);
            }
        }
        public static string MethodMakeupUseSkinColorCorrectorDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseSkinColorCorrectorDesc", resourceCulture);
            }
        }
        /// <summary>
        /// The key spells the setting SkinHeailng, exactly as in the property name, and its Desc
        /// below repeats that spelling. Because lookup is by literal string, the resource entries
        /// must keep this spelling unless the property names, key literals, entries and callers are
        /// all changed at the same time.
        /// </summary>
        public static string MethodMakeupUseSkinHeailng {
            get {
                return ResourceManager.GetString("MethodMakeupUseSkinHeailng", resourceCulture);
            }
        }
        public static string MethodMakeupUseSkinHeailngDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseSkinHeailngDesc", resourceCulture);
            }
        }
        public static string MethodMakeupUseTeethWhitening {
            get {
                return ResourceManager.GetString("MethodMakeupUseTeethWhitening", resourceCulture);
            }
        }
        public static string MethodMakeupUseTeethWhiteningDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseTeethWhiteningDesc", resourceCulture);
            }
        }
        public static string MethodMakeupUseWrinklesHealing {
            get {
                return ResourceManager.GetString("MethodMakeupUseWrinklesHealing", resourceCulture);
            }
        }
        public static string MethodMakeupUseWrinklesHealingDesc {
            get {
                return ResourceManager.GetString("MethodMakeupUseWrinklesHealingDesc", resourceCulture);
            }
        }
        /// <summary>
        /// The MethodMaskContour group holds four keys: a heading, a group Desc, a MaskType label
        /// and that label's Desc.
        /// </summary>
        public static string MethodMaskContour {
            get {
                return ResourceManager.GetString("MethodMaskContour", resourceCulture);
            }
        }
        public static string MethodMaskContourDesc {
            get {
                return ResourceManager.GetString("MethodMaskContourDesc", resourceCulture);
            }
        }
        public static string MethodMaskContourMaskType {
            get {
                return ResourceManager.GetString("MethodMaskContourMaskType", resourceCulture);
            }
        }
        public static string MethodMaskContourMaskTypeDesc {
            get {
                return ResourceManager.GetString("MethodMaskContourMaskTypeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodMasksControl group. The two Category keys that follow have no Desc
        /// partner in this class, so a caller that pairs labels with descriptions gets nothing
        /// extra for them from here.
        /// </summary>
        public static string MethodMasksControl {
            get {
                return ResourceManager.GetString("MethodMasksControl", resourceCulture);
            }
        }
        public static string MethodMasksControlCategoryBorderImprovements {
            get {
                return ResourceManager.GetString("MethodMasksControlCategoryBorderImprovements", resourceCulture);
            }
        }
        public static string MethodMasksControlCategoryErodeAndBlur {
            get {
                return ResourceManager.GetString("MethodMasksControlCategoryErodeAndBlur", resourceCulture);
            }
        }
        public static string MethodMasksControlDesc {
            get {
                return ResourceManager.GetString("MethodMasksControlDesc", resourceCulture);
            }
        }
        /// <summary>
        /// InvertMask is a standalone label with no Desc key declared in this class, unlike
        /// MaskBinarization, MixMode, SmoothBorder, SmoothMethod and SourceMaskUserImageIndex,
        /// which each have one.
        /// </summary>
        public static string MethodMasksControlInvertMask {
            get {
                return ResourceManager.GetString("MethodMasksControlInvertMask", resourceCulture);
            }
        }
        public static string MethodMasksControlMaskBinarization {
            get {
                return ResourceManager.GetString("MethodMasksControlMaskBinarization", resourceCulture);
            }
        }
        public static string MethodMasksControlMaskBinarizationDesc {
            get {
                return ResourceManager.GetString("MethodMasksControlMaskBinarizationDesc", resourceCulture);
            }
        }
        public static string MethodMasksControlMixMode {
            get {
                return ResourceManager.GetString("MethodMasksControlMixMode", resourceCulture);
            }
        }
        public static string MethodMasksControlMixModeDesc {
            get {
                return ResourceManager.GetString("MethodMasksControlMixModeDesc", resourceCulture);
            }
        }
        public static string MethodMasksControlSmoothBorder {
            get {
                return ResourceManager.GetString("MethodMasksControlSmoothBorder", resourceCulture);
            }
        }
        public static string MethodMasksControlSmoothBorderDesc {
            get {
                return ResourceManager.GetString("MethodMasksControlSmoothBorderDesc", resourceCulture);
            }
        }
        /// <summary>
        /// SmoothMethod and SmoothBorder are separate settings with their own label and Desc keys,
        /// so they resolve to four distinct resource entries.
        /// </summary>
        public static string MethodMasksControlSmoothMethod {
            get {
                return ResourceManager.GetString("MethodMasksControlSmoothMethod", resourceCulture);
            }
        }
        public static string MethodMasksControlSmoothMethodDesc {
            get {
                return ResourceManager.GetString("MethodMasksControlSmoothMethodDesc", resourceCulture);
            }
        }
        /// <summary>
        /// SourceMaskUserImageIndex has a label and a Desc. The Legend key just after it is a
        /// third, separate entry with a different prefix.
        /// </summary>
        public static string MethodMasksControlSourceMaskUserImageIndex {
            get {
                return ResourceManager.GetString("MethodMasksControlSourceMaskUserImageIndex", resourceCulture);
            }
        }
        public static string MethodMasksControlSourceMaskUserImageIndexDesc {
            get {
                return ResourceManager.GetString("MethodMasksControlSourceMaskUserImageIndexDesc", resourceCulture);
            }
        }
        /// <summary>
        /// This key begins with MethodMasks, not MethodMasksControl, even though it sits among the
        /// MasksControl entries. A search by the longer prefix misses it, and the resource entry
        /// must carry this exact shorter name.
        /// </summary>
        public static string MethodMasksMaskUserImageIndexLegend {
            get {
                return ResourceManager.GetString("MethodMasksMaskUserImageIndexLegend", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodMosaic group. It has seven settings with label and Desc pairs:
        /// Antialiasing, ColorAveraging, TileHeight, TileNeatness, TileSize, TileSpacing and
        /// TileSurface. TileType also has a Desc and is followed by three option labels.
        /// </summary>
        public static string MethodMosaic {
            get {
                return ResourceManager.GetString("MethodMosaic", resourceCulture);
            }
        }
        public static string MethodMosaicAntialiasing {
            get {
                return ResourceManager.GetString("MethodMosaicAntialiasing", resourceCulture);
            }
        }
        public static string MethodMosaicAntialiasingDesc {
            get {
                return ResourceManager.GetString("MethodMosaicAntialiasingDesc", resourceCulture);
            }
        }
        public static string MethodMosaicColorAveraging {
            get {
                return ResourceManager.GetString("MethodMosaicColorAveraging", resourceCulture);
            }
        }
        public static string MethodMosaicColorAveragingDesc {
            get {
                return ResourceManager.GetString("MethodMosaicColorAveragingDesc", resourceCulture);
            }
        }
        public static string MethodMosaicDesc {
            get {
                return ResourceManager.GetString("MethodMosaicDesc", resourceCulture);
            }
        }
        /// <summary>
        /// TileHeight and TileSize are distinct keys with their own descriptions, so changing the
        /// text for one leaves the other's label and Desc as they were.
        /// </summary>
        public static string MethodMosaicTileHeight {
            get {
                return ResourceManager.GetString("MethodMosaicTileHeight", resourceCulture);
            }
        }
        public static string MethodMosaicTileHeightDesc {
            get {
                return ResourceManager.GetString("MethodMosaicTileHeightDesc", resourceCulture);
            }
        }
        public static string MethodMosaicTileNeatness {
            get {
                return ResourceManager.GetString("MethodMosaicTileNeatness", resourceCulture);
            }
        }
        public static string MethodMosaicTileNeatnessDesc {
            get {
                return ResourceManager.GetString("MethodMosaicTileNeatnessDesc", resourceCulture);
            }
        }
        public static string MethodMosaicTileSize {
            get {
                return ResourceManager.GetString("MethodMosaicTileSize", resourceCulture);
            }
        }
        public static string MethodMosaicTileSizeDesc {
            get {
                return ResourceManager.GetString("MethodMosaicTileSizeDesc", resourceCulture);
            }
        }
        public static string MethodMosaicTileSpacing {
            get {
                return ResourceManager.GetString("MethodMosaicTileSpacing", resourceCulture);
            }
        }
        public static string MethodMosaicTileSpacingDesc {
            get {
                return ResourceManager.GetString("MethodMosaicTileSpacingDesc", resourceCulture);
            }
        }
        public static string MethodMosaicTileSurface {
            get {
                return ResourceManager.GetString("MethodMosaicTileSurface", resourceCulture);
            }
        }
        public static string MethodMosaicTileSurfaceDesc {
            get {
                return ResourceManager.GetString("MethodMosaicTileSurfaceDesc", resourceCulture);
            }
        }
        /// <summary>
        /// TileType has a label and a Desc. The three keys after its Desc, Hexagon, Octagon and
        /// Quadrangle, are option labels with no Desc of their own.
        /// </summary>
        public static string MethodMosaicTileType {
            get {
                return ResourceManager.GetString("MethodMosaicTileType", resourceCulture);
            }
        }
        public static string MethodMosaicTileTypeDesc {
            get {
                return ResourceManager.GetString("MethodMosaicTileTypeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// First of the three tile-type option labels. Each option is a separate resource entry, so
        /// adding a fourth option means adding a matching resource entry and a property that
        /// follows this same getter form.
        /// </summary>
        public static string MethodMosaicTileTypeHexagon {
            get {
                return ResourceManager.GetString("MethodMosaicTileTypeHexagon", resourceCulture);
            }
        }
        public static string MethodMosaicTileTypeOctagon {
            get {
                return ResourceManager.GetString("MethodMosaicTileTypeOctagon", resourceCulture);
            }
        }
        public static string MethodMosaicTileTypeQuadrangle {
            get {
                return ResourceManager.GetString("MethodMosaicTileTypeQuadrangle", resourceCulture);
            }
        }
        /// <summary>
        /// The MethodNeon group has a heading and a Desc plus two settings, Amount and BrushRadius,
        /// each with a label and a Desc, for six keys in total.
        /// </summary>
        public static string MethodNeon {
            get {
                return ResourceManager.GetString("MethodNeon", resourceCulture);
            }
        }
        public static string MethodNeonAmount {
            get {
                return ResourceManager.GetString("MethodNeonAmount", resourceCulture);
            }
        }
        public static string MethodNeonAmountDesc {
            get {
                return ResourceManager.GetString("MethodNeonAmountDesc", resourceCulture);
            }
        }
        public static string MethodNeonBrushRadius {
            get {
                return ResourceManager.GetString("MethodNeonBrushRadius", resourceCulture);
            }
        }
        public static string MethodNeonBrushRadiusDesc {
            get {
                return ResourceManager.GetString("MethodNeonBrushRadiusDesc", resourceCulture);
            }
        }
        public static string MethodNeonDesc {
            get {
                return ResourceManager.GetString("MethodNeonDesc", resourceCulture);
            }
        }
        /// <summary>
        /// The MethodNeuroColorTransfer group pairs its heading with a Desc and has two settings,
        /// Mask and StyleImageInfo, each with its own Desc.
        /// </summary>
        public static string MethodNeuroColorTransfer {
            get {
                return ResourceManager.GetString("MethodNeuroColorTransfer", resourceCulture);
            }
        }
        public static string MethodNeuroColorTransferDesc {
            get {
                return ResourceManager.GetString("MethodNeuroColorTransferDesc", resourceCulture);
            }
        }
        public static string MethodNeuroColorTransferMask {
            get {
                return ResourceManager.GetString("MethodNeuroColorTransferMask", resourceCulture);
            }
        }
        public static string MethodNeuroColorTransferMaskDesc {
            get {
                return ResourceManager.GetString("MethodNeuroColorTransferMaskDesc", resourceCulture);
            }
        }
        public static string MethodNeuroColorTransferStyleImageInfo {
            get {
                return ResourceManager.GetString("MethodNeuroColorTransferStyleImageInfo", resourceCulture);
            }
        }
        public static string MethodNeuroColorTransferStyleImageInfoDesc {
            get {
                return ResourceManager.GetString("MethodNeuroColorTransferStyleImageInfoDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodNeuroStylization group. NeuroEffect below has no Desc key here,
        /// while SkinOpcity and SkinPostprocessing each have one.
        /// </summary>
        public static string MethodNeuroStylization {
            get {
                return ResourceManager.GetString("MethodNeuroStylization", resourceCulture);
            }
        }
        public static string MethodNeuroStylizationDesc {
            get {
                return ResourceManager.GetString("MethodNeuroStylizationDesc", resourceCulture);
            }
        }
        public static string MethodNeuroStylizationNeuroEffect {
            get {
                return ResourceManager.GetString("MethodNeuroStylizationNeuroEffect", resourceCulture);
            }
        }
        /// <summary>
        /// The key uses the spelling SkinOpcity, the same as the property name, and its Desc
        /// repeats it. The resource data must match that literal for either getter to find its
        /// text.
        /// </summary>
        public static string MethodNeuroStylizationSkinOpcity {
            get {
                return ResourceManager.GetString("MethodNeuroStylizationSkinOpcity", resourceCulture);
            }
        }
        public static string MethodNeuroStylizationSkinOpcityDesc {
            get {
                return ResourceManager.GetString("MethodNeuroStylizationSkinOpcityDesc", resourceCulture);
            }
        }
        public static string MethodNeuroStylizationSkinPostprocessing {
            get {
                return ResourceManager.GetString("MethodNeuroStylizationSkinPostprocessing", resourceCulture);
            }
        }
        public static string MethodNeuroStylizationSkinPostprocessingDesc {
            get {
                return ResourceManager.GetString("MethodNeuroStylizationSkinPostprocessingDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodOilPaint has a heading and a Desc. MethodOilPaintNew, two entries below, is a
        /// separate label with no Desc in this class.
        /// </summary>
        public static string MethodOilPaint {
            get {
                return ResourceManager.GetString("MethodOilPaint", resourceCulture);
            }
        }
        public static string MethodOilPaintDesc {
            get {
                return ResourceManager.GetString("MethodOilPaintDesc", resourceCulture);
            }
        }
        /// <summary>
        /// OilPaintNew is a distinct key from OilPaint. Its getter reads a different resource
        /// entry, so the two texts can differ and must be maintained separately.
        /// </summary>
        public static string MethodOilPaintNew {
            get {
                return ResourceManager.GetString("MethodOilPaintNew", resourceCulture);
            }
        }
        /// <summary>
        /// MethodPencilPaint has only a heading and a Desc, with no setting keys declared in this
        /// class.
        /// </summary>
        public static string MethodPencilPaint {
            get {
                return ResourceManager.GetString("MethodPencilPaint", resourceCulture);
            }
        }
        public static string MethodPencilPaintDesc {
            get {
                return ResourceManager.GetString("MethodPencilPaintDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodPixelation group. It has four settings, CellHeight, CellWidth,
        /// PaletteSize and UsePercentValues, and each has a label and a Desc.
        /// </summary>
        public static string MethodPixelation {
            get {
                return ResourceManager.GetString("MethodPixelation", resourceCulture);
            }
        }
        public static string MethodPixelationCellHeight {
            get {
                return ResourceManager.GetString("MethodPixelationCellHeight", resourceCulture);
            }
        }
        public static string MethodPixelationCellHeightDesc {
            get {
                return ResourceManager.GetString("MethodPixelationCellHeightDesc", resourceCulture);
            }
        }
        public static string MethodPixelationCellWidth {
            get {
                return ResourceManager.GetString("MethodPixelationCellWidth", resourceCulture);
            }
        }
        public static string MethodPixelationCellWidthDesc {
            get {
                return ResourceManager.GetString("MethodPixelationCellWidthDesc", resourceCulture);
            }
        }
        public static string MethodPixelationDesc {
            get {
                return ResourceManager.GetString("MethodPixelationDesc", resourceCulture);
            }
        }
        public static string MethodPixelationPaletteSize {
            get {
                return ResourceManager.GetString("MethodPixelationPaletteSize", resourceCulture);
            }
        }
        public static string MethodPixelationPaletteSizeDesc {
            get {
                return ResourceManager.GetString("MethodPixelationPaletteSizeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// UsePercentValues has its own label and Desc, separate from the cell size keys above it.
        /// Editing its text does not affect the CellHeight or CellWidth entries.
        /// </summary>
        public static string MethodPixelationUsePercentValues {
            get {
                return ResourceManager.GetString("MethodPixelationUsePercentValues", resourceCulture);
            }
        }
        public static string MethodPixelationUsePercentValuesDesc {
            get {
                return ResourceManager.GetString("MethodPixelationUsePercentValuesDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodPointilism and MethodPointilism2 are separate keys, each with its own Desc. The
        /// numeral is part of the key literal, so the resource data needs four distinct entries for
        /// the pair.
        /// </summary>
        public static string MethodPointilism {
            get {
                return ResourceManager.GetString("MethodPointilism", resourceCulture);
            }
        }
        public static string MethodPointilism2 {
            get {
                return ResourceManager.GetString("MethodPointilism2", resourceCulture);
            }
        }
        public static string MethodPointilism2Desc {
            get {
                return ResourceManager.GetString("MethodPointilism2Desc", resourceCulture);
            }
        }
        public static string MethodPointilismDesc {
            get {
                return ResourceManager.GetString("MethodPointilismDesc", resourceCulture);
            }
        }
        /// <summary>
        /// The MethodPortraitFilters group has a heading and a Desc, plus three strength settings,
        /// Defocus, Diffusion and Glamour, each with a label and a Desc.
        /// </summary>
        public static string MethodPortraitFilters {
            get {
                return ResourceManager.GetString("MethodPortraitFilters", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersDefocusStrength {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersDefocusStrength", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersDefocusStrengthDesc {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersDefocusStrengthDesc", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersDesc {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersDesc", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersDiffusionStrength {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersDiffusionStrength", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersDiffusionStrengthDesc {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersDiffusionStrengthDesc", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersGlamourStrength {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersGlamourStrength", resourceCulture);
            }
        }
        public static string MethodPortraitFiltersGlamourStrengthDesc {
            get {
                return ResourceManager.GetString("MethodPortraitFiltersGlamourStrengthDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodRasterization group. Its settings are Blending, Position, Sprite,
        /// SpriteSize and UseRotation.
        /// </summary>
        public static string MethodRasterization {
            get {
                return ResourceManager.GetString("MethodRasterization", resourceCulture);
            }
        }
        public static string MethodRasterizationBlending {
            get {
                return ResourceManager.GetString("MethodRasterizationBlending", resourceCulture);
            }
        }
        public static string MethodRasterizationBlendingDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationBlendingDesc", resourceCulture);
            }
        }
        public static string MethodRasterizationPosition {
            get {
                return ResourceManager.GetString("MethodRasterizationPosition", resourceCulture);
            }
        }
        public static string MethodRasterizationPositionDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationPositionDesc", resourceCulture);
            }
        }
        public static string MethodRasterizationSprite {
            get {
                return ResourceManager.GetString("MethodRasterizationSprite", resourceCulture);
            }
        }
        public static string MethodRasterizationSpriteDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationSpriteDesc", resourceCulture);
            }
        }
        /// <summary>
        /// SpriteSize has three description keys instead of one: the usual Desc, then FeatureDesc
        /// and ValueDesc. They are separate resource entries, so a change to one does not reach the
        /// other two.
        /// </summary>
        public static string MethodRasterizationSpriteSize {
            get {
                return ResourceManager.GetString("MethodRasterizationSpriteSize", resourceCulture);
            }
        }
        public static string MethodRasterizationSpriteSizeDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationSpriteSizeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// FeatureDesc and ValueDesc both extend the SpriteSize name and resolve to distinct
        /// entries. Nothing in these getters ties them together beyond the shared prefix.
        /// </summary>
        public static string MethodRasterizationSpriteSizeFeatureDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationSpriteSizeFeatureDesc", resourceCulture);
            }
        }
        public static string MethodRasterizationSpriteSizeValueDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationSpriteSizeValueDesc", resourceCulture);
            }
        }
        public static string MethodRasterizationUseRotation {
            get {
                return ResourceManager.GetString("MethodRasterizationUseRotation", resourceCulture);
            }
        }
        public static string MethodRasterizationUseRotationDesc {
            get {
                return ResourceManager.GetString("MethodRasterizationUseRotationDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodRedOnGrey has just a heading and its Desc, and no setting keys are declared here.
        /// </summary>
        public static string MethodRedOnGrey {
            get {
                return ResourceManager.GetString("MethodRedOnGrey", resourceCulture);
            }
        }
        public static string MethodRedOnGreyDesc {
            get {
                return ResourceManager.GetString("MethodRedOnGreyDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodSaturation has the same four-key form as MethodLuminosity: heading, Desc, Value
        /// label and Value Desc. Keeping the two groups parallel means adding matching keys to both
        /// when a new setting is added.
        /// </summary>
        public static string MethodSaturation {
            get {
                return ResourceManager.GetString("MethodSaturation", resourceCulture);
            }
        }
        public static string MethodSaturationDesc {
            get {
                return ResourceManager.GetString("MethodSaturationDesc", resourceCulture);
            }
        }
        public static string MethodSaturationValue {
            get {
                return ResourceManager.GetString("MethodSaturationValue", resourceCulture);
            }
        }
        public static string MethodSaturationValueDesc {
            get {
                return ResourceManager.GetString("MethodSaturationValueDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodScribble has a heading and a Desc, plus one setting, Autosize, with its own label
        /// and Desc.
        /// </summary>
        public static string MethodScribble {
            get {
                return ResourceManager.GetString("MethodScribble", resourceCulture);
            }
        }
        public static string MethodScribbleAutosize {
            get {
                return ResourceManager.GetString("MethodScribbleAutosize", resourceCulture);
            }
        }
        public static string MethodScribbleAutosizeDesc {
            get {
                return ResourceManager.GetString("MethodScribbleAutosizeDesc", resourceCulture);
            }
        }
        public static string MethodScribbleDesc {
            get {
                return ResourceManager.GetString("MethodScribbleDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodSepia has only a heading and a Desc in this class.
        /// </summary>
        public static string MethodSepia {
            get {
                return ResourceManager.GetString("MethodSepia", resourceCulture);
            }
        }
        public static string MethodSepiaDesc {
            get {
                return ResourceManager.GetString("MethodSepiaDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodShadowHighlight group. It has four settings, HighlightFactor,
        /// HighlightRange, ShadowFactor and ShadowRange, and each has a label and a Desc, which
        /// makes ten keys including the heading and group Desc.
        /// </summary>
        public static string MethodShadowHighlight {
            get {
                return ResourceManager.GetString("MethodShadowHighlight", resourceCulture);
            }
        }
        public static string MethodShadowHighlightDesc {
            get {
                return ResourceManager.GetString("MethodShadowHighlightDesc", resourceCulture);
            }
        }
        public static string MethodShadowHighlightHighlightFactor {
            get {
                return ResourceManager.GetString("MethodShadowHighlightHighlightFactor", resourceCulture);
            }
        }
        public static string MethodShadowHighlightHighlightFactorDesc {
            get {
                return ResourceManager.GetString("MethodShadowHighlightHighlightFactorDesc", resourceCulture);
            }
        }
        public static string MethodShadowHighlightHighlightRange {
            get {
                return ResourceManager.GetString("MethodShadowHighlightHighlightRange", resourceCulture);
            }
        }
        public static string MethodShadowHighlightHighlightRangeDesc {
            get {
                return ResourceManager.GetString("MethodShadowHighlightHighlightRangeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// ShadowFactor and ShadowRange mirror the two Highlight settings above, so keeping the
        /// texts consistent means editing the matching pair when one side changes.
        /// </summary>
        public static string MethodShadowHighlightShadowFactor {
            get {
                return ResourceManager.GetString("MethodShadowHighlightShadowFactor", resourceCulture);
            }
        }
        public static string MethodShadowHighlightShadowFactorDesc {
            get {
                return ResourceManager.GetString("MethodShadowHighlightShadowFactorDesc", resourceCulture);
            }
        }
        public static string MethodShadowHighlightShadowRange {
            get {
                return ResourceManager.GetString("MethodShadowHighlightShadowRange", resourceCulture);
            }
        }
        public static string MethodShadowHighlightShadowRangeDesc {
            get {
                return ResourceManager.GetString("MethodShadowHighlightShadowRangeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// MethodSimplePaint, MethodSimplePaint2 and MethodSimplePaint3 are three separate keys,
        /// each with a Desc. The numeral belongs to the key, and the Desc for the unnumbered entry
        /// is declared after the numbered ones, which does not affect lookup.
        /// </summary>
        public static string MethodSimplePaint {
            get {
                return ResourceManager.GetString("MethodSimplePaint", resourceCulture);
            }
        }
        public static string MethodSimplePaint2 {
            get {
                return ResourceManager.GetString("MethodSimplePaint2", resourceCulture);
            }
        }
        public static string MethodSimplePaint2Desc {
            get {
                return ResourceManager.GetString("MethodSimplePaint2Desc", resourceCulture);
            }
        }
        public static string MethodSimplePaint3 {
            get {
                return ResourceManager.GetString("MethodSimplePaint3", resourceCulture);
            }
        }
        public static string MethodSimplePaint3Desc {
            get {
                return ResourceManager.GetString("MethodSimplePaint3Desc", resourceCulture);
            }
        }
        public static string MethodSimplePaintDesc {
            get {
                return ResourceManager.GetString("MethodSimplePaintDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Heading for the MethodSketch group. It has Color, Details and Strength settings with
        /// label and Desc pairs, plus a set of patch settings and patch styles, and two pencil type
        /// option labels.
        /// </summary>
        public static string MethodSketch {
            get {
                return ResourceManager.GetString("MethodSketch", resourceCulture);
            }
        }
        public static string MethodSketchColor {
            get {
                return ResourceManager.GetString("MethodSketchColor", resourceCulture);
            }
        }
        public static string MethodSketchColorDesc {
            get {
                return ResourceManager.GetString("MethodSketchColorDesc", resourceCulture);
            }
        }
        public static string MethodSketchDesc {
            get {
                return ResourceManager.GetString("MethodSketchDesc", resourceCulture);
            }
        }
        public static string MethodSketchDetails {
            get {
                return ResourceManager.GetString("MethodSketchDetails", resourceCulture);
            }
        }
        public static string MethodSketchDetailsDesc {
            get {
                return ResourceManager.GetString("MethodSketchDetailsDesc", resourceCulture);
            }
        }
        /// <summary>
        /// These patch style keys describe stroke and background combinations. Three of them are
        /// plain labels, and the one with a Desc suffix is its own entry.
        /// </summary>
        public static string MethodSketchPatchBlackStrokesBlurredBackground {
            get {
                return ResourceManager.GetString("MethodSketchPatchBlackStrokesBlurredBackground", resourceCulture);
            }
        }
        public static string MethodSketchPatchBlackStrokesBlurredColoredBackground {
            get {
                return ResourceManager.GetString("MethodSketchPatchBlackStrokesBlurredColoredBackground", resourceCulture);
            }
        }
        /// <summary>
        /// This style key carries a Desc suffix, while the other three patch style keys next to it
        /// do not. A caller must ask for this exact name, and the resource data must contain it
        /// under this name.
        /// </summary>
        public static string MethodSketchPatchBlackStrokesWhiteBackgroundDesc {
            get {
                return ResourceManager.GetString("MethodSketchPatchBlackStrokesWhiteBackgroundDesc", resourceCulture);
            }
        }
        public static string MethodSketchPatchColoredStrokesBlurredColoredBackground {
            get {
                return ResourceManager.GetString("MethodSketchPatchColoredStrokesBlurredColoredBackground", resourceCulture);
            }
        }
        /// <summary>
        /// DetailLevel, MaxRandAngle and Type are patch settings, and each has a label and a Desc.
        /// </summary>
        public static string MethodSketchPatchDetailLevel {
            get {
                return ResourceManager.GetString("MethodSketchPatchDetailLevel", resourceCulture);
            }
        }
        public static string MethodSketchPatchDetailLevelDesc {
            get {
                return ResourceManager.GetString("MethodSketchPatchDetailLevelDesc", resourceCulture);
            }
        }
        public static string MethodSketchPatchMaxRandAngle {
            get {
                return ResourceManager.GetString("MethodSketchPatchMaxRandAngle", resourceCulture);
            }
        }
        public static string MethodSketchPatchMaxRandAngleDesc {
            get {
                return ResourceManager.GetString("MethodSketchPatchMaxRandAngleDesc", resourceCulture);
            }
        }
        public static string MethodSketchPatchType {
            get {
                return ResourceManager.GetString("MethodSketchPatchType", resourceCulture);
            }
        }
        public static string MethodSketchPatchTypeDesc {
            get {
                return ResourceManager.GetString("MethodSketchPatchTypeDesc", resourceCulture);
            }
        }
        /// <summary>
        /// Solid and Strokes are two option labels with no Desc partner. Their keys use the
        /// SketchPencilType prefix rather than SketchPatch.
        /// </summary>
        public static string MethodSketchPencilTypeSolid {
            get {
                return ResourceManager.GetString("MethodSketchPencilTypeSolid", resourceCulture);
            }
        }
        public static string MethodSketchPencilTypeStrokes {
            get {
                return ResourceManager.GetString("MethodSketchPencilTypeStrokes", resourceCulture);
            }
        }
        /// <summary>
        /// Strength is the last Sketch setting, with a label and a Desc. A new property added after
        /// it would follow the same getter form: the key literal equals the property name and
        /// resourceCulture is passed through, so the new entry uses the same culture as every other
        /// string in the class.
        /// </summary>
        public static string MethodSketchStrength {
            get {
                return ResourceManager.GetString("MethodSketchStrength", resourceCulture);
            }
        }
        public static string MethodSketchStrengthDesc {
            get {
                return ResourceManager.GetString("MethodSketchStrengthDesc", resourceCulture);
            }
        }
    }
}
