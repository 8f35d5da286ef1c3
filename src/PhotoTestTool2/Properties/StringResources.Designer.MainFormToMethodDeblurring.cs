/*
 * Each static read-only property returns one culture-specific text string by passing its key to
 * ResourceManager.GetString together with the shared resourceCulture value, and it returns the
 * result unchanged. The keys cover main-form view-model messages, zoom labels, mask blend-mode
 * descriptions, message-box titles, and names and descriptions for many image-processing methods
 * and their settings. No getter depends on another, and no call order is required. The only shared
 * inputs are the ResourceManager and resourceCulture members. Each read repeats the lookup, so
 * later reads follow whatever resourceCulture holds at that moment.
 */
namespace PhotoTestTool2.Properties {
    public partial class StringResources {
        
        /// <summary>
        /// There is no setter, so changing the text means editing the resource entry, not this
        /// code. The getter returns the looked-up string without formatting, trimming or a null
        /// check. A caller that uses the result must handle whatever value the lookup produces.
        /// </summary>
        public static string MainFormVMUnsupportedColorMode {
            get {
                // The key literal must match the resource entry name exactly. The compiler cannot
                // check a string key, so a typo or a renamed entry shows up only at run time when
                // this property is read. In every getter in this file the literal is identical to
                // the property name. Renaming the property and the literal together keeps that
                // true.
                return ResourceManager.GetString("MainFormVMUnsupportedColorMode", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property keeps no cached copy, and each read repeats the lookup with the current
        /// resourceCulture. A caller that stores the returned string keeps the old text after
        /// resourceCulture changes. A caller that reads the property again gets the text for the
        /// new culture.
        /// </summary>
        public static string MainFormVMUnsupportedTimelineType {
            get {
                return ResourceManager.GetString("MainFormVMUnsupportedTimelineType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Names ending in Fmt1 or Fmt2 are looked up exactly like the others. This getter does not
        /// call string.Format, so any placeholder in the stored text is still in the returned
        /// string until the caller fills it in.
        /// </summary>
        public static string MainFormVMUserPhotoIsGraphicLayerSmartObjectFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMUserPhotoIsGraphicLayerSmartObjectFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the stored text contains composite-format placeholders, the caller must supply enough
        /// arguments. When string.Format gets fewer arguments than the highest placeholder index
        /// needs, it throws FormatException at the call site. This getter plays no part in that
        /// check, so the resource text and the call site must be kept in step by hand.
        /// </summary>
        public static string MainFormVMUserPhotoLinkedSmartObjectFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMUserPhotoLinkedSmartObjectFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property and the next one differ only in their trailing digit, and they read two
        /// separate entries. Swapping one for the other at a call site still compiles, but it
        /// fetches different text.
        /// </summary>
        public static string MainFormVMUserPhotoRegionIsMissingFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMUserPhotoRegionIsMissingFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a separate entry from the Fmt1 key just above. Any placeholders it contains are
        /// resolved by the caller, exactly as for the other Fmt getters.
        /// </summary>
        public static string MainFormVMUserPhotoRegionIsMissingFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMUserPhotoRegionIsMissingFmt2", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter works like the others in the MainFormVM run: a fixed key, the shared
        /// culture, and no processing of the result. The whole MainFormVM run sits together only
        /// because its keys share that prefix and the file is sorted by key.
        /// </summary>
        public static string MainFormVMUserPhotoRegionNameCollisionFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMUserPhotoRegionNameCollisionFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMWrongFrameDisposeTypeFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMWrongFrameDisposeTypeFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// MainFormZoomAsMobileText and MainFormZoomAsMobileTooltipText share a stem but are two
        /// independent entries. Editing the text of one leaves the other unchanged, because nothing
        /// in the code links them except the shared name.
        /// </summary>
        public static string MainFormZoomAsMobileText {
            get {
                return ResourceManager.GetString("MainFormZoomAsMobileText", resourceCulture);
            }
        }
        
        public static string MainFormZoomAsMobileTooltipText {
            get {
                return ResourceManager.GetString("MainFormZoomAsMobileTooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no group prefix. Its position between the MainFormZoom keys and the
        /// MaskBlendMode keys comes from the case-insensitive alphabetical order alone.
        /// </summary>
        public static string ManageRasterizations {
            get {
                return ResourceManager.GetString("ManageRasterizations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Five MaskBlendModeEnum Desc getters follow, for MAX, MIN, MULTIPLY, PLUS and SUB, with
        /// the member part written in capitals inside the key. Each is a fixed property, and
        /// nothing here builds a key from an enum value at run time. A new member therefore needs
        /// both a new property and a new resource entry.
        /// </summary>
        public static string MaskBlendModeEnumMAXDesc {
            get {
                return ResourceManager.GetString("MaskBlendModeEnumMAXDesc", resourceCulture);
            }
        }
        
        public static string MaskBlendModeEnumMINDesc {
            get {
                return ResourceManager.GetString("MaskBlendModeEnumMINDesc", resourceCulture);
            }
        }
        
        public static string MaskBlendModeEnumMULTIPLYDesc {
            get {
                return ResourceManager.GetString("MaskBlendModeEnumMULTIPLYDesc", resourceCulture);
            }
        }
        
        public static string MaskBlendModeEnumPLUSDesc {
            get {
                return ResourceManager.GetString("MaskBlendModeEnumPLUSDesc", resourceCulture);
            }
        }
        
        public static string MaskBlendModeEnumSUBDesc {
            get {
                return ResourceManager.GetString("MaskBlendModeEnumSUBDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Seven MBTitle getters follow: Confirm, Error, Information, ReloadPSDQ, Save,
        /// SaveProjectQ and Warning. Each is an independent lookup, and none is derived from
        /// another. A wording change to one title does not carry over to the others.
        /// </summary>
        public static string MBTitleConfirm {
            get {
                return ResourceManager.GetString("MBTitleConfirm", resourceCulture);
            }
        }
        
        public static string MBTitleError {
            get {
                return ResourceManager.GetString("MBTitleError", resourceCulture);
            }
        }
        
        public static string MBTitleInformation {
            get {
                return ResourceManager.GetString("MBTitleInformation", resourceCulture);
            }
        }
        
        public static string MBTitleReloadPSDQ {
            get {
                return ResourceManager.GetString("MBTitleReloadPSDQ", resourceCulture);
            }
        }
        
        public static string MBTitleSave {
            get {
                return ResourceManager.GetString("MBTitleSave", resourceCulture);
            }
        }
        
        /// <summary>
        /// MBTitleSave is a prefix of MBTitleSaveProjectQ, but the two are distinct keys. A
        /// resource lookup by name matches the whole name, so the shorter key never returns the
        /// longer entry's text.
        /// </summary>
        public static string MBTitleSaveProjectQ {
            get {
                return ResourceManager.GetString("MBTitleSaveProjectQ", resourceCulture);
            }
        }
        
        public static string MBTitleWarning {
            get {
                return ResourceManager.GetString("MBTitleWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every key from here to the end starts with Method. Many come in pairs, where a name key
        /// is followed by the same name plus Desc, such as MethodAdaptiveCartoon and
        /// MethodAdaptiveCartoonDesc. The pairing exists only in the names. Nothing checks that
        /// both entries exist, so a half-added pair compiles and only shows up when the property is
        /// read.
        /// </summary>
        public static string MethodAdaptiveCartoon {
            get {
                return ResourceManager.GetString("MethodAdaptiveCartoon", resourceCulture);
            }
        }
        
        public static string MethodAdaptiveCartoonDesc {
            get {
                return ResourceManager.GetString("MethodAdaptiveCartoonDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodAdaptiveFilter and its Desc key follow the same pattern. They are independent of
        /// the MethodAdaptiveCartoon entries despite the shared Adaptive prefix.
        /// </summary>
        public static string MethodAdaptiveFilter {
            get {
                return ResourceManager.GetString("MethodAdaptiveFilter", resourceCulture);
            }
        }
        
        public static string MethodAdaptiveFilterDesc {
            get {
                return ResourceManager.GetString("MethodAdaptiveFilterDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodAdjustments is the stem for several settings: Contrast, Exposure, Gamut, Lightness
        /// and Saturation, each with its own Desc getter. The stem's own description,
        /// MethodAdjustmentsDesc, sorts between ContrastDesc and Exposure, not directly after the
        /// stem. Look for a group's description by name, not by its position next to the stem.
        /// </summary>
        public static string MethodAdjustments {
            get {
                return ResourceManager.GetString("MethodAdjustments", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsContrast {
            get {
                return ResourceManager.GetString("MethodAdjustmentsContrast", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsContrastDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsContrastDesc", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsDesc", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsExposure {
            get {
                return ResourceManager.GetString("MethodAdjustmentsExposure", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsExposureDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsExposureDesc", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsGamut {
            get {
                return ResourceManager.GetString("MethodAdjustmentsGamut", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsGamutDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsGamutDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodAdjustmentsHueDesc sorts before MethodAdjustmentsHueSaturationLuminosityUseHSV
        /// because "huedesc" compares lower than "huesat". The two share only the Hue prefix and
        /// read unrelated entries.
        /// </summary>
        public static string MethodAdjustmentsHueDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsHueDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// This long key must stay equal, character for character, to its resource entry. Its Desc
        /// partner directly below adds only the Desc suffix. Both literals must change together if
        /// the entry names change.
        /// </summary>
        public static string MethodAdjustmentsHueSaturationLuminosityUseHSV {
            get {
                return ResourceManager.GetString("MethodAdjustmentsHueSaturationLuminosityUseHSV", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsHueSaturationLuminosityUseHSVDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsHueSaturationLuminosityUseHSVDesc", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsLightness {
            get {
                return ResourceManager.GetString("MethodAdjustmentsLightness", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsLightnessDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsLightnessDesc", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsSaturation {
            get {
                return ResourceManager.GetString("MethodAdjustmentsSaturation", resourceCulture);
            }
        }
        
        public static string MethodAdjustmentsSaturationDesc {
            get {
                return ResourceManager.GetString("MethodAdjustmentsSaturationDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodAutoSaturation and MethodAutoSaturationStrength each pair with a Desc key, giving
        /// one name/description pair for the method and one for its setting. The same two-level
        /// pattern recurs below for Blur, Cartoon, ChalkCharcoal, ChannelShift, ColorDominance,
        /// ColorIsolation, ColorsGenerate, ColorTemperature and Deblurring.
        /// </summary>
        public static string MethodAutoSaturation {
            get {
                return ResourceManager.GetString("MethodAutoSaturation", resourceCulture);
            }
        }
        
        public static string MethodAutoSaturationDesc {
            get {
                return ResourceManager.GetString("MethodAutoSaturationDesc", resourceCulture);
            }
        }
        
        public static string MethodAutoSaturationStrength {
            get {
                return ResourceManager.GetString("MethodAutoSaturationStrength", resourceCulture);
            }
        }
        
        public static string MethodAutoSaturationStrengthDesc {
            get {
                return ResourceManager.GetString("MethodAutoSaturationStrengthDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBaseName and MethodBaseNameDesc form an ordinary pair. Despite the word Base, no
        /// getter here falls back to them when another key yields nothing. Each property reads only
        /// its own entry.
        /// </summary>
        public static string MethodBaseName {
            get {
                return ResourceManager.GetString("MethodBaseName", resourceCulture);
            }
        }
        
        public static string MethodBaseNameDesc {
            get {
                return ResourceManager.GetString("MethodBaseNameDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlendableOpacity is followed by MethodBlendableOpacityCategory rather than a Desc
        /// key. The Category suffix is just part of the literal, and this code treats it like any
        /// other name.
        /// </summary>
        public static string MethodBlendableOpacity {
            get {
                return ResourceManager.GetString("MethodBlendableOpacity", resourceCulture);
            }
        }
        
        public static string MethodBlendableOpacityCategory {
            get {
                return ResourceManager.GetString("MethodBlendableOpacityCategory", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlended, MethodBlendedOpacity and MethodBlendedOpacityDesc are separate from the
        /// Blendable entries above. Blendable and Blended differ right after "Blend", and no getter
        /// maps one onto the other.
        /// </summary>
        public static string MethodBlended {
            get {
                return ResourceManager.GetString("MethodBlended", resourceCulture);
            }
        }
        
        public static string MethodBlendedOpacity {
            get {
                return ResourceManager.GetString("MethodBlendedOpacity", resourceCulture);
            }
        }
        
        public static string MethodBlendedOpacityDesc {
            get {
                return ResourceManager.GetString("MethodBlendedOpacityDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlur and MethodBlurAdvanced are two stems that share Blur. In case-insensitive
        /// order, the whole MethodBlurAdvanced run falls between MethodBlur and MethodBlurDesc. As
        /// a result, the plain method's description appears many properties below its name.
        /// </summary>
        public static string MethodBlur {
            get {
                return ResourceManager.GetString("MethodBlur", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvanced {
            get {
                return ResourceManager.GetString("MethodBlurAdvanced", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedAngle {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedAngle", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedAngleDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedAngleDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four MethodBlurAdvancedBlur Desc getters, for Motion, Offset, Spin and Zoom, are
        /// separate fixed properties. Nothing here selects among them, so code that shows one per
        /// chosen option must map that option to the right property itself.
        /// </summary>
        public static string MethodBlurAdvancedBlurMotionDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedBlurMotionDesc", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedBlurOffsetDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedBlurOffsetDesc", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedBlurSpinDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedBlurSpinDesc", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedBlurZoomDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedBlurZoomDesc", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlurAdvancedIntensity and MethodBlurAdvancedMethod, each with a Desc, are settings
        /// under the MethodBlurAdvanced stem. Their keys repeat the full stem, so renaming the stem
        /// means updating every one of these literals.
        /// </summary>
        public static string MethodBlurAdvancedIntensity {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedIntensity", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedIntensityDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedIntensityDesc", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedMethod {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedMethod", resourceCulture);
            }
        }
        
        public static string MethodBlurAdvancedMethodDesc {
            get {
                return ResourceManager.GetString("MethodBlurAdvancedMethodDesc", resourceCulture);
            }
        }
        
        public static string MethodBlurDesc {
            get {
                return ResourceManager.GetString("MethodBlurDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlurRadius is a setting of the plain MethodBlur stem, not of MethodBlurAdvanced.
        /// The Advanced segment in the key is what separates the two groups' entries.
        /// </summary>
        public static string MethodBlurRadius {
            get {
                return ResourceManager.GetString("MethodBlurRadius", resourceCulture);
            }
        }
        
        public static string MethodBlurRadiusDesc {
            get {
                return ResourceManager.GetString("MethodBlurRadiusDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlurRadiusMultiplier and MethodBrushRadiusMultiplier further down differ only in
        /// Blur versus Brush. The literals must keep that one-word difference. A slip would quietly
        /// read the other setting's text, with no compile error.
        /// </summary>
        public static string MethodBlurRadiusMultiplier {
            get {
                return ResourceManager.GetString("MethodBlurRadiusMultiplier", resourceCulture);
            }
        }
        
        public static string MethodBlurRadiusMultiplierDesc {
            get {
                return ResourceManager.GetString("MethodBlurRadiusMultiplierDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodBlurUsePercentValues and MethodChannelShiftUsePercentValues share the ending
        /// UsePercentValues but are distinct keys, one per method. Editing one entry does not
        /// change the other, even if the two texts are meant to match.
        /// </summary>
        public static string MethodBlurUsePercentValues {
            get {
                return ResourceManager.GetString("MethodBlurUsePercentValues", resourceCulture);
            }
        }
        
        public static string MethodBlurUsePercentValuesDesc {
            get {
                return ResourceManager.GetString("MethodBlurUsePercentValuesDesc", resourceCulture);
            }
        }
        
        public static string MethodBrushRadiusMultiplier {
            get {
                return ResourceManager.GetString("MethodBrushRadiusMultiplier", resourceCulture);
            }
        }
        
        public static string MethodBrushRadiusMultiplierDesc {
            get {
                return ResourceManager.GetString("MethodBrushRadiusMultiplierDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cartoon is the largest stem here. MethodCartoon comes first, then settings from
        /// BilateralRad through UseMedianCut, each with a Desc key. MethodCartoonBilateralDesc and
        /// MethodCartoonDesc sit among them as well. Alphabetical order puts MethodCartoonDesc
        /// between ColorIntensityDesc and Displacement, not next to MethodCartoon.
        /// </summary>
        public static string MethodCartoon {
            get {
                return ResourceManager.GetString("MethodCartoon", resourceCulture);
            }
        }
        
        public static string MethodCartoonBilateralDesc {
            get {
                return ResourceManager.GetString("MethodCartoonBilateralDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonBilateralRad {
            get {
                return ResourceManager.GetString("MethodCartoonBilateralRad", resourceCulture);
            }
        }
        
        public static string MethodCartoonBilateralRadDesc {
            get {
                return ResourceManager.GetString("MethodCartoonBilateralRadDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonBilateralSearch {
            get {
                return ResourceManager.GetString("MethodCartoonBilateralSearch", resourceCulture);
            }
        }
        
        public static string MethodCartoonBilateralSearchDesc {
            get {
                return ResourceManager.GetString("MethodCartoonBilateralSearchDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonBorderBlur {
            get {
                return ResourceManager.GetString("MethodCartoonBorderBlur", resourceCulture);
            }
        }
        
        public static string MethodCartoonBorderBlurDesc {
            get {
                return ResourceManager.GetString("MethodCartoonBorderBlurDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonBorderDensity {
            get {
                return ResourceManager.GetString("MethodCartoonBorderDensity", resourceCulture);
            }
        }
        
        public static string MethodCartoonBorderDensityDesc {
            get {
                return ResourceManager.GetString("MethodCartoonBorderDensityDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonBorderWidth {
            get {
                return ResourceManager.GetString("MethodCartoonBorderWidth", resourceCulture);
            }
        }
        
        public static string MethodCartoonBorderWidthDesc {
            get {
                return ResourceManager.GetString("MethodCartoonBorderWidthDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonColorIntensity {
            get {
                return ResourceManager.GetString("MethodCartoonColorIntensity", resourceCulture);
            }
        }
        
        public static string MethodCartoonColorIntensityDesc {
            get {
                return ResourceManager.GetString("MethodCartoonColorIntensityDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonDesc {
            get {
                return ResourceManager.GetString("MethodCartoonDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonDisplacement {
            get {
                return ResourceManager.GetString("MethodCartoonDisplacement", resourceCulture);
            }
        }
        
        public static string MethodCartoonDisplacementDesc {
            get {
                return ResourceManager.GetString("MethodCartoonDisplacementDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodCartoonFillSolidColor and MethodCartoonTargetColor both end in Color but are
        /// unrelated keys. Each getter reads only its own literal.
        /// </summary>
        public static string MethodCartoonFillSolidColor {
            get {
                return ResourceManager.GetString("MethodCartoonFillSolidColor", resourceCulture);
            }
        }
        
        public static string MethodCartoonFillSolidColorDesc {
            get {
                return ResourceManager.GetString("MethodCartoonFillSolidColorDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonQuantLevels {
            get {
                return ResourceManager.GetString("MethodCartoonQuantLevels", resourceCulture);
            }
        }
        
        public static string MethodCartoonQuantLevelsDesc {
            get {
                return ResourceManager.GetString("MethodCartoonQuantLevelsDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonRadius {
            get {
                return ResourceManager.GetString("MethodCartoonRadius", resourceCulture);
            }
        }
        
        public static string MethodCartoonRadiusDesc {
            get {
                return ResourceManager.GetString("MethodCartoonRadiusDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonResizeTo {
            get {
                return ResourceManager.GetString("MethodCartoonResizeTo", resourceCulture);
            }
        }
        
        public static string MethodCartoonResizeToDesc {
            get {
                return ResourceManager.GetString("MethodCartoonResizeToDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonTargetColor {
            get {
                return ResourceManager.GetString("MethodCartoonTargetColor", resourceCulture);
            }
        }
        
        public static string MethodCartoonTargetColorDesc {
            get {
                return ResourceManager.GetString("MethodCartoonTargetColorDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two Use settings, UseAnisotropic and UseMedianCut, close the Cartoon run. Any new
        /// Cartoon setting whose name sorts later would go after UseMedianCutDesc.
        /// </summary>
        public static string MethodCartoonUseAnisotropic {
            get {
                return ResourceManager.GetString("MethodCartoonUseAnisotropic", resourceCulture);
            }
        }
        
        public static string MethodCartoonUseAnisotropicDesc {
            get {
                return ResourceManager.GetString("MethodCartoonUseAnisotropicDesc", resourceCulture);
            }
        }
        
        public static string MethodCartoonUseMedianCut {
            get {
                return ResourceManager.GetString("MethodCartoonUseMedianCut", resourceCulture);
            }
        }
        
        public static string MethodCartoonUseMedianCutDesc {
            get {
                return ResourceManager.GetString("MethodCartoonUseMedianCutDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodChalkCharcoal has four settings, ChalkArea, CharcoalArea, DrawBackground and
        /// DrawSketch, each with a Desc key. As in other groups, MethodChalkCharcoalDesc sorts
        /// among the settings, landing between CharcoalAreaDesc and DrawBackground.
        /// </summary>
        public static string MethodChalkCharcoal {
            get {
                return ResourceManager.GetString("MethodChalkCharcoal", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalChalkArea {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalChalkArea", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalChalkAreaDesc {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalChalkAreaDesc", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalCharcoalArea {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalCharcoalArea", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalCharcoalAreaDesc {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalCharcoalAreaDesc", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalDesc {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalDesc", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalDrawBackground {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalDrawBackground", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalDrawBackgroundDesc {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalDrawBackgroundDesc", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalDrawSketch {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalDrawSketch", resourceCulture);
            }
        }
        
        public static string MethodChalkCharcoalDrawSketchDesc {
            get {
                return ResourceManager.GetString("MethodChalkCharcoalDrawSketchDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodChannelShift has three settings, HorizontalOffset, UsePercentValues and
        /// VerticalOffset, each with a Desc key. The stem's Desc sorts first among them because
        /// "desc" compares lower than "horizontal".
        /// </summary>
        public static string MethodChannelShift {
            get {
                return ResourceManager.GetString("MethodChannelShift", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftDesc {
            get {
                return ResourceManager.GetString("MethodChannelShiftDesc", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftHorizontalOffset {
            get {
                return ResourceManager.GetString("MethodChannelShiftHorizontalOffset", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftHorizontalOffsetDesc {
            get {
                return ResourceManager.GetString("MethodChannelShiftHorizontalOffsetDesc", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftUsePercentValues {
            get {
                return ResourceManager.GetString("MethodChannelShiftUsePercentValues", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftUsePercentValuesDesc {
            get {
                return ResourceManager.GetString("MethodChannelShiftUsePercentValuesDesc", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftVerticalOffset {
            get {
                return ResourceManager.GetString("MethodChannelShiftVerticalOffset", resourceCulture);
            }
        }
        
        public static string MethodChannelShiftVerticalOffsetDesc {
            get {
                return ResourceManager.GetString("MethodChannelShiftVerticalOffsetDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three MethodCollectionEditor getters return editor text rather than method names.
        /// MethodCollectionEditorFilterHelpLink returns its stored string unchanged. Whatever a
        /// caller does with that value depends entirely on the entry's content, which this code
        /// does not inspect.
        /// </summary>
        public static string MethodCollectionEditorFilterHelpLink {
            get {
                return ResourceManager.GetString("MethodCollectionEditorFilterHelpLink", resourceCulture);
            }
        }
        
        public static string MethodCollectionEditorMBEditInactive {
            get {
                return ResourceManager.GetString("MethodCollectionEditorMBEditInactive", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key contains the MB segment also seen in the MBTitle keys. Sorting by the whole
        /// name still places it here, under MethodCollectionEditor, rather than beside the MBTitle
        /// entries.
        /// </summary>
        public static string MethodCollectionEditorMBFailed2AddFilterHelp {
            get {
                return ResourceManager.GetString("MethodCollectionEditorMBFailed2AddFilterHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodColorDominance has the settings FixedSaturation, Hue and HueInDegree, each with a
        /// Desc key. Hue is a prefix of HueInDegree, but the lookup matches whole names, so the
        /// shorter key never yields the longer key's text.
        /// </summary>
        public static string MethodColorDominance {
            get {
                return ResourceManager.GetString("MethodColorDominance", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceDesc {
            get {
                return ResourceManager.GetString("MethodColorDominanceDesc", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceFixedSaturation {
            get {
                return ResourceManager.GetString("MethodColorDominanceFixedSaturation", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceFixedSaturationDesc {
            get {
                return ResourceManager.GetString("MethodColorDominanceFixedSaturationDesc", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceHue {
            get {
                return ResourceManager.GetString("MethodColorDominanceHue", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceHueDesc {
            get {
                return ResourceManager.GetString("MethodColorDominanceHueDesc", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceHueInDegree {
            get {
                return ResourceManager.GetString("MethodColorDominanceHueInDegree", resourceCulture);
            }
        }
        
        public static string MethodColorDominanceHueInDegreeDesc {
            get {
                return ResourceManager.GetString("MethodColorDominanceHueInDegreeDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodColorIsolation has four settings, HslFilters, MaxSaturation, UseBlur and
        /// UseGeometry, each paired with a Desc key. The Isolation run comes before ColorsGenerate
        /// because "colori" sorts below "colors".
        /// </summary>
        public static string MethodColorIsolation {
            get {
                return ResourceManager.GetString("MethodColorIsolation", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationDesc {
            get {
                return ResourceManager.GetString("MethodColorIsolationDesc", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationHslFilters {
            get {
                return ResourceManager.GetString("MethodColorIsolationHslFilters", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationHslFiltersDesc {
            get {
                return ResourceManager.GetString("MethodColorIsolationHslFiltersDesc", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationMaxSaturation {
            get {
                return ResourceManager.GetString("MethodColorIsolationMaxSaturation", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationMaxSaturationDesc {
            get {
                return ResourceManager.GetString("MethodColorIsolationMaxSaturationDesc", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationUseBlur {
            get {
                return ResourceManager.GetString("MethodColorIsolationUseBlur", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationUseBlurDesc {
            get {
                return ResourceManager.GetString("MethodColorIsolationUseBlurDesc", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationUseGeometry {
            get {
                return ResourceManager.GetString("MethodColorIsolationUseGeometry", resourceCulture);
            }
        }
        
        public static string MethodColorIsolationUseGeometryDesc {
            get {
                return ResourceManager.GetString("MethodColorIsolationUseGeometryDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The plural Colors is part of this key. A literal written as MethodColorGenerate would
        /// read a different entry. The group holds the stem, its Desc, the ColorMeasureMethod
        /// setting pair and the SourceMask setting pair.
        /// </summary>
        public static string MethodColorsGenerate {
            get {
                return ResourceManager.GetString("MethodColorsGenerate", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateColorMeasureMethod {
            get {
                return ResourceManager.GetString("MethodColorsGenerateColorMeasureMethod", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateColorMeasureMethodDesc {
            get {
                return ResourceManager.GetString("MethodColorsGenerateColorMeasureMethodDesc", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateDesc {
            get {
                return ResourceManager.GetString("MethodColorsGenerateDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodColorsGenerateMeasureMedianMean, MethodColorsGenerateMeasureNaturalMax and
        /// MethodColorsGenerateNoFaceSegments stand alone, without Desc keys. They are read the
        /// same way as every other entry.
        /// </summary>
        public static string MethodColorsGenerateMeasureMedianMean {
            get {
                return ResourceManager.GetString("MethodColorsGenerateMeasureMedianMean", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateMeasureNaturalMax {
            get {
                return ResourceManager.GetString("MethodColorsGenerateMeasureNaturalMax", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateNoFaceSegments {
            get {
                return ResourceManager.GetString("MethodColorsGenerateNoFaceSegments", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateSourceMask {
            get {
                return ResourceManager.GetString("MethodColorsGenerateSourceMask", resourceCulture);
            }
        }
        
        public static string MethodColorsGenerateSourceMaskDesc {
            get {
                return ResourceManager.GetString("MethodColorsGenerateSourceMaskDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodColorTemperature has five settings, CorrectionType, PowBase, Temperature,
        /// TempValue and TintValue, each with a Desc key. The stem's Desc sorts between
        /// CorrectionTypeDesc and PowBase.
        /// </summary>
        public static string MethodColorTemperature {
            get {
                return ResourceManager.GetString("MethodColorTemperature", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureCorrectionType {
            get {
                return ResourceManager.GetString("MethodColorTemperatureCorrectionType", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureCorrectionTypeDesc {
            get {
                return ResourceManager.GetString("MethodColorTemperatureCorrectionTypeDesc", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureDesc {
            get {
                return ResourceManager.GetString("MethodColorTemperatureDesc", resourceCulture);
            }
        }
        
        public static string MethodColorTemperaturePowBase {
            get {
                return ResourceManager.GetString("MethodColorTemperaturePowBase", resourceCulture);
            }
        }
        
        public static string MethodColorTemperaturePowBaseDesc {
            get {
                return ResourceManager.GetString("MethodColorTemperaturePowBaseDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key follows the stem-plus-setting pattern, where the setting happens to be named
        /// Temperature. Trimming the repeated word would read the stem entry MethodColorTemperature
        /// instead.
        /// </summary>
        public static string MethodColorTemperatureTemperature {
            get {
                return ResourceManager.GetString("MethodColorTemperatureTemperature", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureTemperatureDesc {
            get {
                return ResourceManager.GetString("MethodColorTemperatureTemperatureDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// TempValue sorts after Temperature because "tempv" compares higher than "tempe".
        /// TintValue then follows because "ti" compares higher than "te".
        /// </summary>
        public static string MethodColorTemperatureTempValue {
            get {
                return ResourceManager.GetString("MethodColorTemperatureTempValue", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureTempValueDesc {
            get {
                return ResourceManager.GetString("MethodColorTemperatureTempValueDesc", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureTintValue {
            get {
                return ResourceManager.GetString("MethodColorTemperatureTintValue", resourceCulture);
            }
        }
        
        public static string MethodColorTemperatureTintValueDesc {
            get {
                return ResourceManager.GetString("MethodColorTemperatureTintValueDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodCompatibilityCheckErrorMessage, MethodCompatibilityStayInEditor and the validator
        /// key below are message strings rather than method names. They sit in this Method run only
        /// because their keys start with Method.
        /// </summary>
        public static string MethodCompatibilityCheckErrorMessage {
            get {
                return ResourceManager.GetString("MethodCompatibilityCheckErrorMessage", resourceCulture);
            }
        }
        
        public static string MethodCompatibilityStayInEditor {
            get {
                return ResourceManager.GetString("MethodCompatibilityStayInEditor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscores are part of the key. The resource entry name must contain them too,
        /// because the literal is passed to GetString exactly as written.
        /// </summary>
        public static string MethodCompatibilityValidator_CanAddMethod_OnlyOneLocalMaskAllowed {
            get {
                return ResourceManager.GetString("MethodCompatibilityValidator_CanAddMethod_OnlyOneLocalMaskAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodCreationFormCreateFilter sorts after the MethodCompatibility keys because "cr"
        /// compares higher than "co". Like them, it is form text read through the same lookup.
        /// </summary>
        public static string MethodCreationFormCreateFilter {
            get {
                return ResourceManager.GetString("MethodCreationFormCreateFilter", resourceCulture);
            }
        }
        
        /// <summary>
        /// This stem has an Alpha setting and three numbered radius settings, Radius1, Radius2 and
        /// Radius3, each with a Desc key. Nothing here indexes the radius keys by number, so each
        /// one is reached through its own property, and a further radius would need its own getter.
        /// </summary>
        public static string MethodDaveHill {
            get {
                return ResourceManager.GetString("MethodDaveHill", resourceCulture);
            }
        }
        
        public static string MethodDaveHillAlpha {
            get {
                return ResourceManager.GetString("MethodDaveHillAlpha", resourceCulture);
            }
        }
        
        public static string MethodDaveHillAlphaDesc {
            get {
                return ResourceManager.GetString("MethodDaveHillAlphaDesc", resourceCulture);
            }
        }
        
        public static string MethodDaveHillDesc {
            get {
                return ResourceManager.GetString("MethodDaveHillDesc", resourceCulture);
            }
        }
        
        public static string MethodDaveHillRadius1 {
            get {
                return ResourceManager.GetString("MethodDaveHillRadius1", resourceCulture);
            }
        }
        
        public static string MethodDaveHillRadius1Desc {
            get {
                return ResourceManager.GetString("MethodDaveHillRadius1Desc", resourceCulture);
            }
        }
        
        public static string MethodDaveHillRadius2 {
            get {
                return ResourceManager.GetString("MethodDaveHillRadius2", resourceCulture);
            }
        }
        
        public static string MethodDaveHillRadius2Desc {
            get {
                return ResourceManager.GetString("MethodDaveHillRadius2Desc", resourceCulture);
            }
        }
        
        public static string MethodDaveHillRadius3 {
            get {
                return ResourceManager.GetString("MethodDaveHillRadius3", resourceCulture);
            }
        }
        
        public static string MethodDaveHillRadius3Desc {
            get {
                return ResourceManager.GetString("MethodDaveHillRadius3Desc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Deblurring group closes the file. It holds MethodDeblurring and its Desc, two
        /// variant stems (Adaptive and Advanced) each with its own Desc, and the settings Radius,
        /// Strength and SuppressHalos, each with a Desc.
        /// </summary>
        public static string MethodDeblurring {
            get {
                return ResourceManager.GetString("MethodDeblurring", resourceCulture);
            }
        }
        
        public static string MethodDeblurringAdaptive {
            get {
                return ResourceManager.GetString("MethodDeblurringAdaptive", resourceCulture);
            }
        }
        
        public static string MethodDeblurringAdaptiveDesc {
            get {
                return ResourceManager.GetString("MethodDeblurringAdaptiveDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodDeblurringAdvanced and its Desc are separate from the MethodBlurAdvanced entries.
        /// The Deblurring stem keeps the two sets of keys apart, even though both names contain
        /// Advanced.
        /// </summary>
        public static string MethodDeblurringAdvanced {
            get {
                return ResourceManager.GetString("MethodDeblurringAdvanced", resourceCulture);
            }
        }
        
        public static string MethodDeblurringAdvancedDesc {
            get {
                return ResourceManager.GetString("MethodDeblurringAdvancedDesc", resourceCulture);
            }
        }
        
        public static string MethodDeblurringDesc {
            get {
                return ResourceManager.GetString("MethodDeblurringDesc", resourceCulture);
            }
        }
        
        public static string MethodDeblurringRadius {
            get {
                return ResourceManager.GetString("MethodDeblurringRadius", resourceCulture);
            }
        }
        
        public static string MethodDeblurringRadiusDesc {
            get {
                return ResourceManager.GetString("MethodDeblurringRadiusDesc", resourceCulture);
            }
        }
        
        public static string MethodDeblurringStrength {
            get {
                return ResourceManager.GetString("MethodDeblurringStrength", resourceCulture);
            }
        }
        
        public static string MethodDeblurringStrengthDesc {
            get {
                return ResourceManager.GetString("MethodDeblurringStrengthDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// MethodDeblurringSuppressHalos and its Desc are the last pair in this order. A new
        /// Deblurring setting whose name sorts later would be added after this point.
        /// </summary>
        public static string MethodDeblurringSuppressHalos {
            get {
                return ResourceManager.GetString("MethodDeblurringSuppressHalos", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this final getter is static and read-only, returns the lookup
        /// result unchanged, and reads resourceCulture on each access. It does not keep the value
        /// from an earlier read.
        /// </summary>
        public static string MethodDeblurringSuppressHalosDesc {
            get {
                return ResourceManager.GetString("MethodDeblurringSuppressHalosDesc", resourceCulture);
            }
        }
    }
}
