/*
 * Each static property fetches one string from ResourceManager under a key identical to its own
 * name, passes resourceCulture with it, and returns the result unchanged. The getters hold no
 * state of their own and share only those two class members, so no call order is needed. Each read
 * does a fresh lookup, so the text follows whatever resourceCulture holds at the moment of the
 * read, not when the class was first used. Ordering the properties alphabetically by key has no
 * effect at runtime.
 */
namespace PhotoTestTool2.Properties {
    public partial class StringResources {
        
        /// <summary>
        /// Sets the pattern every getter below follows: a get-only static property whose key
        /// literal exactly matches the property name. The value is not cached, so code that reads
        /// the same property many times in a loop repeats the lookup each time and may store it in
        /// a local. Renaming the property alone leaves lookup working, but changing the key literal
        /// also requires the resource entry to carry the new key.
        /// </summary>
        public static string MethodSketchType {
            get {
                return ResourceManager.GetString("MethodSketchType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each Desc key is a resource entry separate from its base key, so the two texts are
        /// looked up, edited and localized on their own; a change to MethodSketchType does not
        /// touch MethodSketchTypeDesc.
        /// </summary>
        public static string MethodSketchTypeDesc {
            get {
                return ResourceManager.GetString("MethodSketchTypeDesc", resourceCulture);
            }
        }
        
        public static string MethodSkinHealing {
            get {
                return ResourceManager.GetString("MethodSkinHealing", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingDesc {
            get {
                return ResourceManager.GetString("MethodSkinHealingDesc", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingFlashHealing {
            get {
                return ResourceManager.GetString("MethodSkinHealingFlashHealing", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingFlashHealingDesc {
            get {
                return ResourceManager.GetString("MethodSkinHealingFlashHealingDesc", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingPimplesHealing {
            get {
                return ResourceManager.GetString("MethodSkinHealingPimplesHealing", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingPimplesHealingDesc {
            get {
                return ResourceManager.GetString("MethodSkinHealingPimplesHealingDesc", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingSkinSmoothing {
            get {
                return ResourceManager.GetString("MethodSkinHealingSkinSmoothing", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingSkinSmoothingDesc {
            get {
                return ResourceManager.GetString("MethodSkinHealingSkinSmoothingDesc", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingWrinklesHealing {
            get {
                return ResourceManager.GetString("MethodSkinHealingWrinklesHealing", resourceCulture);
            }
        }
        
        public static string MethodSkinHealingWrinklesHealingDesc {
            get {
                return ResourceManager.GetString("MethodSkinHealingWrinklesHealingDesc", resourceCulture);
            }
        }
        
        public static string MethodSplitToning {
            get {
                return ResourceManager.GetString("MethodSplitToning", resourceCulture);
            }
        }
        
        public static string MethodSplitToningBalance {
            get {
                return ResourceManager.GetString("MethodSplitToningBalance", resourceCulture);
            }
        }
        
        public static string MethodSplitToningBalanceDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningBalanceDesc", resourceCulture);
            }
        }
        
        public static string MethodSplitToningDesaturate {
            get {
                return ResourceManager.GetString("MethodSplitToningDesaturate", resourceCulture);
            }
        }
        
        public static string MethodSplitToningDesaturateDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningDesaturateDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// This sits after the Desaturate entries because the keys are sorted by character: "Desa"
        /// comes before "Desc" since 'a' precedes 'c'. Where a new getter goes in this list changes
        /// nothing; only the key string decides which entry is returned.
        /// </summary>
        public static string MethodSplitToningDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningDesc", resourceCulture);
            }
        }
        
        public static string MethodSplitToningHighlightHue {
            get {
                return ResourceManager.GetString("MethodSplitToningHighlightHue", resourceCulture);
            }
        }
        
        public static string MethodSplitToningHighlightHueDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningHighlightHueDesc", resourceCulture);
            }
        }
        
        public static string MethodSplitToningHighlightSaturation {
            get {
                return ResourceManager.GetString("MethodSplitToningHighlightSaturation", resourceCulture);
            }
        }
        
        public static string MethodSplitToningHighlightSaturationDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningHighlightSaturationDesc", resourceCulture);
            }
        }
        
        public static string MethodSplitToningShadowHue {
            get {
                return ResourceManager.GetString("MethodSplitToningShadowHue", resourceCulture);
            }
        }
        
        public static string MethodSplitToningShadowHueDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningShadowHueDesc", resourceCulture);
            }
        }
        
        public static string MethodSplitToningShadowSaturation {
            get {
                return ResourceManager.GetString("MethodSplitToningShadowSaturation", resourceCulture);
            }
        }
        
        public static string MethodSplitToningShadowSaturationDesc {
            get {
                return ResourceManager.GetString("MethodSplitToningShadowSaturationDesc", resourceCulture);
            }
        }
        
        public static string MethodSunnyColors {
            get {
                return ResourceManager.GetString("MethodSunnyColors", resourceCulture);
            }
        }
        
        public static string MethodSunnyColorsDesc {
            get {
                return ResourceManager.GetString("MethodSunnyColorsDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same character ordering puts MethodTriangulateAutoSize and its Desc ahead of
        /// MethodTriangulateDesc, because 'A' precedes 'D'.
        /// </summary>
        public static string MethodTriangulate {
            get {
                return ResourceManager.GetString("MethodTriangulate", resourceCulture);
            }
        }
        
        public static string MethodTriangulateAutoSize {
            get {
                return ResourceManager.GetString("MethodTriangulateAutoSize", resourceCulture);
            }
        }
        
        public static string MethodTriangulateAutoSizeDesc {
            get {
                return ResourceManager.GetString("MethodTriangulateAutoSizeDesc", resourceCulture);
            }
        }
        
        public static string MethodTriangulateDesc {
            get {
                return ResourceManager.GetString("MethodTriangulateDesc", resourceCulture);
            }
        }
        
        public static string MethodTriangulateDrawBorders {
            get {
                return ResourceManager.GetString("MethodTriangulateDrawBorders", resourceCulture);
            }
        }
        
        public static string MethodTriangulateDrawBordersDesc {
            get {
                return ResourceManager.GetString("MethodTriangulateDrawBordersDesc", resourceCulture);
            }
        }
        
        public static string MethodUnderWater {
            get {
                return ResourceManager.GetString("MethodUnderWater", resourceCulture);
            }
        }
        
        public static string MethodUnderWaterDesc {
            get {
                return ResourceManager.GetString("MethodUnderWaterDesc", resourceCulture);
            }
        }
        
        public static string MethodVanGog {
            get {
                return ResourceManager.GetString("MethodVanGog", resourceCulture);
            }
        }
        
        public static string MethodVanGogDesc {
            get {
                return ResourceManager.GetString("MethodVanGogDesc", resourceCulture);
            }
        }
        
        public static string MethodVintage {
            get {
                return ResourceManager.GetString("MethodVintage", resourceCulture);
            }
        }
        
        public static string MethodVintageDesc {
            get {
                return ResourceManager.GetString("MethodVintageDesc", resourceCulture);
            }
        }
        
        public static string MethodVintagePaletteType {
            get {
                return ResourceManager.GetString("MethodVintagePaletteType", resourceCulture);
            }
        }
        
        public static string MethodVintagePaletteTypeDesc {
            get {
                return ResourceManager.GetString("MethodVintagePaletteTypeDesc", resourceCulture);
            }
        }
        
        public static string MethodWarm {
            get {
                return ResourceManager.GetString("MethodWarm", resourceCulture);
            }
        }
        
        public static string MethodWarmDesc {
            get {
                return ResourceManager.GetString("MethodWarmDesc", resourceCulture);
            }
        }
        
        public static string MethodWarmStrength {
            get {
                return ResourceManager.GetString("MethodWarmStrength", resourceCulture);
            }
        }
        
        public static string MethodWarmStrengthDesc {
            get {
                return ResourceManager.GetString("MethodWarmStrengthDesc", resourceCulture);
            }
        }
        
        public static string MigrationReportGeneratorProjectPathHeader {
            get {
                return ResourceManager.GetString("MigrationReportGeneratorProjectPathHeader", resourceCulture);
            }
        }
        
        public static string MigrationReportGeneratorReportHeader {
            get {
                return ResourceManager.GetString("MigrationReportGeneratorReportHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// Underscores in this and the following keys are part of the key text itself. The literal
        /// must keep them exactly, since the lookup compares the whole string.
        /// </summary>
        public static string MigrationService_CheckProjectVersion_UseOldTool {
            get {
                return ResourceManager.GetString("MigrationService_CheckProjectVersion_UseOldTool", resourceCulture);
            }
        }
        
        public static string MigrationService_DisableOriginalImageAttr_ReportMessage {
            get {
                return ResourceManager.GetString("MigrationService_DisableOriginalImageAttr_ReportMessage", resourceCulture);
            }
        }
        
        public static string MigrationService_MigrateColorsGenerateModes_ModeWasChangedFmt {
            get {
                return ResourceManager.GetString("MigrationService_MigrateColorsGenerateModes_ModeWasChangedFmt", resourceCulture);
            }
        }
        
        public static string MigrationService_MigrateColorsGenerateModes_ModeWasMinorChangedFmt {
            get {
                return ResourceManager.GetString("MigrationService_MigrateColorsGenerateModes_ModeWasMinorChangedFmt", resourceCulture);
            }
        }
        
        public static string MigrationService_MigrateFigureDetectorVersion_WarningText {
            get {
                return ResourceManager.GetString("MigrationService_MigrateFigureDetectorVersion_WarningText", resourceCulture);
            }
        }
        
        public static string MigrationService_MigrateLightArtistReflection_WarningText {
            get {
                return ResourceManager.GetString("MigrationService_MigrateLightArtistReflection_WarningText", resourceCulture);
            }
        }
        
        public static string MigrationService_RemoveFigureV3_ReportMsg {
            get {
                return ResourceManager.GetString("MigrationService_RemoveFigureV3_ReportMsg", resourceCulture);
            }
        }
        
        public static string MigrationService_RemoveMasksSmoothSides_ReportMsg {
            get {
                return ResourceManager.GetString("MigrationService_RemoveMasksSmoothSides_ReportMsg", resourceCulture);
            }
        }
        
        public static string MigrationService_RemoveOldFaceInsertion_FinalMsg {
            get {
                return ResourceManager.GetString("MigrationService_RemoveOldFaceInsertion_FinalMsg", resourceCulture);
            }
        }
        
        public static string MigrationService_RemoveOldFaceInsertion_MainMsgFmt {
            get {
                return ResourceManager.GetString("MigrationService_RemoveOldFaceInsertion_MainMsgFmt", resourceCulture);
            }
        }
        
        public static string MigrationServiceDotsMethodParametersWarning {
            get {
                return ResourceManager.GetString("MigrationServiceDotsMethodParametersWarning", resourceCulture);
            }
        }
        
        public static string MigrationServiceMigrationWarningMessageFmt {
            get {
                return ResourceManager.GetString("MigrationServiceMigrationWarningMessageFmt", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonAddTooltip {
            get {
                return ResourceManager.GetString("MultiPhotoButtonAddTooltip", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonClose {
            get {
                return ResourceManager.GetString("MultiPhotoButtonClose", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonExport {
            get {
                return ResourceManager.GetString("MultiPhotoButtonExport", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonRandom {
            get {
                return ResourceManager.GetString("MultiPhotoButtonRandom", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonRandomTooltip {
            get {
                return ResourceManager.GetString("MultiPhotoButtonRandomTooltip", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonRemoveTooltip {
            get {
                return ResourceManager.GetString("MultiPhotoButtonRemoveTooltip", resourceCulture);
            }
        }
        
        public static string MultiPhotoButtonStartTooltip {
            get {
                return ResourceManager.GetString("MultiPhotoButtonStartTooltip", resourceCulture);
            }
        }
        
        public static string MultiPhotoCheckFilter {
            get {
                return ResourceManager.GetString("MultiPhotoCheckFilter", resourceCulture);
            }
        }
        
        public static string MultiPhotoFormMBMissingImage {
            get {
                return ResourceManager.GetString("MultiPhotoFormMBMissingImage", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key and MultiPhotoFormProcssingErrorFmt1 further down are two distinct entries with
        /// different spellings. Each getter reads only its own key, so editing one text leaves the
        /// other unchanged.
        /// </summary>
        public static string MultiPhotoFormMBProcessingErrorFmt1 {
            get {
                return ResourceManager.GetString("MultiPhotoFormMBProcessingErrorFmt1", resourceCulture);
            }
        }
        
        public static string MultiPhotoFormPreprocessWarning {
            get {
                return ResourceManager.GetString("MultiPhotoFormPreprocessWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling "Procssing" because it must match the stored entry.
        /// Correcting it only in this literal would make the getter look up a key that the resource
        /// entry does not have.
        /// </summary>
        public static string MultiPhotoFormProcssingErrorFmt1 {
            get {
                return ResourceManager.GetString("MultiPhotoFormProcssingErrorFmt1", resourceCulture);
            }
        }
        
        public static string MultiPhotoFormUploadErrorFmt1 {
            get {
                return ResourceManager.GetString("MultiPhotoFormUploadErrorFmt1", resourceCulture);
            }
        }
        
        public static string MultiPhotoImageViewTextFmt3 {
            get {
                return ResourceManager.GetString("MultiPhotoImageViewTextFmt3", resourceCulture);
            }
        }
        
        public static string MultiPhotoLabelAvailablePhotos {
            get {
                return ResourceManager.GetString("MultiPhotoLabelAvailablePhotos", resourceCulture);
            }
        }
        
        public static string MultiPhotoLabelLimit {
            get {
                return ResourceManager.GetString("MultiPhotoLabelLimit", resourceCulture);
            }
        }
        
        public static string MultiPhotoLabelResults {
            get {
                return ResourceManager.GetString("MultiPhotoLabelResults", resourceCulture);
            }
        }
        
        public static string MultiPhotoLabelSelectedPhotos {
            get {
                return ResourceManager.GetString("MultiPhotoLabelSelectedPhotos", resourceCulture);
            }
        }
        
        public static string MultiPhotoTitle {
            get {
                return ResourceManager.GetString("MultiPhotoTitle", resourceCulture);
            }
        }
        
        public static string MultiPhotoUsedPhotosFmt2 {
            get {
                return ResourceManager.GetString("MultiPhotoUsedPhotosFmt2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Muti" spelling is part of both this key and the next one, and the literals must
        /// match the stored entries exactly. A rename has to change the property, the literal and
        /// the resource entry together.
        /// </summary>
        public static string MutiPhotoFormCommonsShowPreprocessWarningHelpMsg {
            get {
                return ResourceManager.GetString("MutiPhotoFormCommonsShowPreprocessWarningHelpMsg", resourceCulture);
            }
        }
        
        public static string MutiPhotoFormCommonsShowPreprocessWarningHelpMsgUrl {
            get {
                return ResourceManager.GetString("MutiPhotoFormCommonsShowPreprocessWarningHelpMsgUrl", resourceCulture);
            }
        }
        
        public static string NewProjectDlgTitle {
            get {
                return ResourceManager.GetString("NewProjectDlgTitle", resourceCulture);
            }
        }
        
        public static string NewPsdPathContainsForbiddenSymbols {
            get {
                return ResourceManager.GetString("NewPsdPathContainsForbiddenSymbols", resourceCulture);
            }
        }
        
        public static string NewVersionAvailableToolstripMenuText {
            get {
                return ResourceManager.GetString("NewVersionAvailableToolstripMenuText", resourceCulture);
            }
        }
        
        public static string NoMetaSettingsEditorFormDeselectAllButtonText {
            get {
                return ResourceManager.GetString("NoMetaSettingsEditorFormDeselectAllButtonText", resourceCulture);
            }
        }
        
        public static string NoMetaSettingsEditorFormSelectAllButtonText {
            get {
                return ResourceManager.GetString("NoMetaSettingsEditorFormSelectAllButtonText", resourceCulture);
            }
        }
        
        public static string NoMetaSettingsEditorFormTitle {
            get {
                return ResourceManager.GetString("NoMetaSettingsEditorFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// NotSelectedPlaceholder and OrientationFormNotSelected are separate keys, so they can
        /// hold different texts even where they look alike. Changing one does not change the other.
        /// </summary>
        public static string NotSelectedPlaceholder {
            get {
                return ResourceManager.GetString("NotSelectedPlaceholder", resourceCulture);
            }
        }
        
        public static string ObjectsFilterForm_LocalizeComponent_All {
            get {
                return ResourceManager.GetString("ObjectsFilterForm_LocalizeComponent_All", resourceCulture);
            }
        }
        
        public static string ObjectsFilterForm_LocalizeComponent_ObjectsFilter {
            get {
                return ResourceManager.GetString("ObjectsFilterForm_LocalizeComponent_ObjectsFilter", resourceCulture);
            }
        }
        
        public static string ObjectsFilterForm_LocalizeComponent_OnlyWithSpecifiedNumber {
            get {
                return ResourceManager.GetString("ObjectsFilterForm_LocalizeComponent_OnlyWithSpecifiedNumber", resourceCulture);
            }
        }
        
        public static string ObjectsFilterForm_LocalizeComponent_ProcessObjectsWithNumbers {
            get {
                return ResourceManager.GetString("ObjectsFilterForm_LocalizeComponent_ProcessObjectsWithNumbers", resourceCulture);
            }
        }
        
        public static string ObjectsFilterForm_LocalizeComponent_StopProcessingIfSpecifiedObjectNotFound {
            get {
                return ResourceManager.GetString("ObjectsFilterForm_LocalizeComponent_StopProcessingIfSpecifiedObjectNotFound", resourceCulture);
            }
        }
        
        public static string ObjectsFilterFormAnimalType {
            get {
                return ResourceManager.GetString("ObjectsFilterFormAnimalType", resourceCulture);
            }
        }
        
        public static string OneOrMoreErrorsOccured {
            get {
                return ResourceManager.GetString("OneOrMoreErrorsOccured", resourceCulture);
            }
        }
        
        public static string OpenCorrectedCantOpenFile {
            get {
                return ResourceManager.GetString("OpenCorrectedCantOpenFile", resourceCulture);
            }
        }
        
        public static string OpenCorrectedFileNotFound {
            get {
                return ResourceManager.GetString("OpenCorrectedFileNotFound", resourceCulture);
            }
        }
        
        public static string OpenCorrectedLnkWarningFmt {
            get {
                return ResourceManager.GetString("OpenCorrectedLnkWarningFmt", resourceCulture);
            }
        }
        
        public static string OpenCorrectedNotPathError {
            get {
                return ResourceManager.GetString("OpenCorrectedNotPathError", resourceCulture);
            }
        }
        
        public static string OpenProject {
            get {
                return ResourceManager.GetString("OpenProject", resourceCulture);
            }
        }
        
        public static string OrientationFormButtonChoosePath {
            get {
                return ResourceManager.GetString("OrientationFormButtonChoosePath", resourceCulture);
            }
        }
        
        public static string OrientationFormCheckNewDoc {
            get {
                return ResourceManager.GetString("OrientationFormCheckNewDoc", resourceCulture);
            }
        }
        
        public static string OrientationFormLabelChange {
            get {
                return ResourceManager.GetString("OrientationFormLabelChange", resourceCulture);
            }
        }
        
        public static string OrientationFormLabelCopy {
            get {
                return ResourceManager.GetString("OrientationFormLabelCopy", resourceCulture);
            }
        }
        
        public static string OrientationFormLabelEnterName {
            get {
                return ResourceManager.GetString("OrientationFormLabelEnterName", resourceCulture);
            }
        }
        
        public static string OrientationFormLabelPasteAs {
            get {
                return ResourceManager.GetString("OrientationFormLabelPasteAs", resourceCulture);
            }
        }
        
        /// <summary>
        /// "Owerwrite" is kept verbatim in the key for the same reason: the literal has to match
        /// the resource entry character for character.
        /// </summary>
        public static string OrientationFormMBCantOwerwriteProjectPSD {
            get {
                return ResourceManager.GetString("OrientationFormMBCantOwerwriteProjectPSD", resourceCulture);
            }
        }
        
        public static string OrientationFormMBOverwriteFmt1 {
            get {
                return ResourceManager.GetString("OrientationFormMBOverwriteFmt1", resourceCulture);
            }
        }
        
        public static string OrientationFormNotSelected {
            get {
                return ResourceManager.GetString("OrientationFormNotSelected", resourceCulture);
            }
        }
        
        public static string OrientationFormRadioAsCopy {
            get {
                return ResourceManager.GetString("OrientationFormRadioAsCopy", resourceCulture);
            }
        }
        
        public static string OrientationFormTitle {
            get {
                return ResourceManager.GetString("OrientationFormTitle", resourceCulture);
            }
        }
        
        public static string OrientationManagerExFailed2FindSetFmt1 {
            get {
                return ResourceManager.GetString("OrientationManagerExFailed2FindSetFmt1", resourceCulture);
            }
        }
        
        public static string OrientationManagerExFailed2MoveFmt2 {
            get {
                return ResourceManager.GetString("OrientationManagerExFailed2MoveFmt2", resourceCulture);
            }
        }
        
        public static string OrientationManagerExNoDocFmt1 {
            get {
                return ResourceManager.GetString("OrientationManagerExNoDocFmt1", resourceCulture);
            }
        }
        
        public static string OrientationManagerExNoTemplateDataFmt1 {
            get {
                return ResourceManager.GetString("OrientationManagerExNoTemplateDataFmt1", resourceCulture);
            }
        }
        
        public static string OrientationManagerExPSDChangedFmt2 {
            get {
                return ResourceManager.GetString("OrientationManagerExPSDChangedFmt2", resourceCulture);
            }
        }
        
        public static string OrientationManagerExPSDChangedSuffix {
            get {
                return ResourceManager.GetString("OrientationManagerExPSDChangedSuffix", resourceCulture);
            }
        }
        
        public static string OrientationManagerExPSDSizeChangedFmt1 {
            get {
                return ResourceManager.GetString("OrientationManagerExPSDSizeChangedFmt1", resourceCulture);
            }
        }
        
        public static string OrientationManagerExUnable2FindSetFmt1 {
            get {
                return ResourceManager.GetString("OrientationManagerExUnable2FindSetFmt1", resourceCulture);
            }
        }
        
        public static string OrientationManagerExUnable2PasteNewDoc {
            get {
                return ResourceManager.GetString("OrientationManagerExUnable2PasteNewDoc", resourceCulture);
            }
        }
        
        public static string OrientationNameHorizontal {
            get {
                return ResourceManager.GetString("OrientationNameHorizontal", resourceCulture);
            }
        }
        
        public static string OrientationNameSquare {
            get {
                return ResourceManager.GetString("OrientationNameSquare", resourceCulture);
            }
        }
        
        public static string OrientationNameStories {
            get {
                return ResourceManager.GetString("OrientationNameStories", resourceCulture);
            }
        }
        
        public static string OrientationNameUniversal {
            get {
                return ResourceManager.GetString("OrientationNameUniversal", resourceCulture);
            }
        }
        
        public static string OrientationNameVertical {
            get {
                return ResourceManager.GetString("OrientationNameVertical", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationAnimationNote {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationAnimationNote", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationBackupNote {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationBackupNote", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationCantMigrateList {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationCantMigrateList", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationCheckRecomendations {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationCheckRecomendations", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationCropPerformedMessage {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationCropPerformedMessage", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationFailedToMigrateWarningText {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationFailedToMigrateWarningText", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationSeeDetailsMsg {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationSeeDetailsMsg", resourceCulture);
            }
        }
        
        public static string OutOfCanvasStickersMigrationStickersWasMigratedIntro {
            get {
                return ResourceManager.GetString("OutOfCanvasStickersMigrationStickersWasMigratedIntro", resourceCulture);
            }
        }
        
        /// <summary>
        /// The lowercase 't' in "Paralleltask" is part of the key, so the literal must keep that
        /// casing to match its stored entry.
        /// </summary>
        public static string ParalleltaskExKeyAlreadyExists {
            get {
                return ResourceManager.GetString("ParalleltaskExKeyAlreadyExists", resourceCulture);
            }
        }
        
        public static string ParseExFailed2DeleteTmpLayerFmt2 {
            get {
                return ResourceManager.GetString("ParseExFailed2DeleteTmpLayerFmt2", resourceCulture);
            }
        }
        
        public static string ParseExPhotoshopErrorFmt1 {
            get {
                return ResourceManager.GetString("ParseExPhotoshopErrorFmt1", resourceCulture);
            }
        }
        
        public static string ParserErrNoDocFoundFmt1 {
            get {
                return ResourceManager.GetString("ParserErrNoDocFoundFmt1", resourceCulture);
            }
        }
        
        public static string ParserExEvenRanges {
            get {
                return ResourceManager.GetString("ParserExEvenRanges", resourceCulture);
            }
        }
        
        public static string ParserExFaceBadProportions {
            get {
                return ResourceManager.GetString("ParserExFaceBadProportions", resourceCulture);
            }
        }
        
        public static string ParserExFaceNotSM {
            get {
                return ResourceManager.GetString("ParserExFaceNotSM", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseCloudLinkedLayer {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseCloudLinkedLayer", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseDMFmt2 {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseDMFmt2", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseGeneralFmt2 {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseGeneralFmt2", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseSmartFilterFmt2 {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseSmartFilterFmt2", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseUFRegionFmt2 {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseUFRegionFmt2", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseUPRegionFmt2 {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseUPRegionFmt2", resourceCulture);
            }
        }
        
        public static string ParserExFailed2ParseWrongDocModeFmt2 {
            get {
                return ResourceManager.GetString("ParserExFailed2ParseWrongDocModeFmt2", resourceCulture);
            }
        }
        
        public static string ParserExMissingDocFmt1 {
            get {
                return ResourceManager.GetString("ParserExMissingDocFmt1", resourceCulture);
            }
        }
        
        public static string ParserExMissingLayerSetFmt2 {
            get {
                return ResourceManager.GetString("ParserExMissingLayerSetFmt2", resourceCulture);
            }
        }
        
        public static string ParserExNestedNotPSDFmt1 {
            get {
                return ResourceManager.GetString("ParserExNestedNotPSDFmt1", resourceCulture);
            }
        }
        
        public static string ParserExNoUserPhotosFmt1 {
            get {
                return ResourceManager.GetString("ParserExNoUserPhotosFmt1", resourceCulture);
            }
        }
        
        public static string ParserExOrientationSetDupFmt1 {
            get {
                return ResourceManager.GetString("ParserExOrientationSetDupFmt1", resourceCulture);
            }
        }
        
        public static string ParserExReloadPSDSuffix {
            get {
                return ResourceManager.GetString("ParserExReloadPSDSuffix", resourceCulture);
            }
        }
        
        public static string ParserExReparseLayerFailed {
            get {
                return ResourceManager.GetString("ParserExReparseLayerFailed", resourceCulture);
            }
        }
        
        public static string ParserExSmartFilterCanvasSize {
            get {
                return ResourceManager.GetString("ParserExSmartFilterCanvasSize", resourceCulture);
            }
        }
        
        public static string ParserExUnsupportedBlendModeFmt1 {
            get {
                return ResourceManager.GetString("ParserExUnsupportedBlendModeFmt1", resourceCulture);
            }
        }
        
        public static string ParserExWrongContourFmt1 {
            get {
                return ResourceManager.GetString("ParserExWrongContourFmt1", resourceCulture);
            }
        }
        
        public static string ParserExWrongFacePointColorFmt3 {
            get {
                return ResourceManager.GetString("ParserExWrongFacePointColorFmt3", resourceCulture);
            }
        }
        
        public static string PathContainsForbiddenSymbols {
            get {
                return ResourceManager.GetString("PathContainsForbiddenSymbols", resourceCulture);
            }
        }
        
        public static string PhotoshopAlreadyLocked {
            get {
                return ResourceManager.GetString("PhotoshopAlreadyLocked", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_btnOk_Click_Invalid_object_msg_fmt {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_btnOk_Click_Invalid_object_msg_fmt", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing underscore belongs to the key. Dropping it from the literal alone would
        /// make this getter look up a different key, and the same applies to the other keys below
        /// that end in an underscore.
        /// </summary>
        public static string PreprocessRulesEditor_LocalizeComponent_Copy_photo_by_index_ {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Copy_photo_by_index_", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_CropAlign {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_CropAlign", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_CropMarginBottom {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_CropMarginBottom", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_CropMarginLeft {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_CropMarginLeft", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_CropMarginRight {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_CropMarginRight", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_CropMarginTop {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_CropMarginTop", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_CropToMask {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_CropToMask", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Do_not_change_size {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Do_not_change_size", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Extract_original_photo_from_meta {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Extract_original_photo_from_meta", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_GroupCropMarginsText {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_GroupCropMarginsText", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Height_ {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Height_", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Index {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Index", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Load_from_shared_resources_ {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Load_from_shared_resources_", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Load_from_URL_ {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Load_from_URL_", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Maximum_size {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Maximum_size", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last getter in this part of the class and follows the same uncached lookup
        /// by name as every property above.
        /// </summary>
        public static string PreprocessRulesEditor_LocalizeComponent_Minimum_size {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Minimum_size", resourceCulture);
            }
        }
    }
}
