/*
 * Serves a fixed set of localized text entries as read-only static string properties. Each
 * property looks up its value by key at the moment it is read. Every getter passes a string
 * literal key and the class-wide resourceCulture to ResourceManager.GetString, so every property
 * here shares that manager and culture with the other declarations of this partial class. Nothing
 * is cached, formatted or checked in these getters. The caller receives whatever the lookup yields
 * for the culture in effect, which can be null.
 */
namespace PhotoTestTool2.Properties {
    public partial class StringResources {
        
        /// <summary>
        /// A read is a fresh lookup in the resource manager each time, not a field access. Code
        /// that needs the same text many times in a loop can read it once into a local and reuse
        /// it; the result is the same as long as resourceCulture is not changed in between.
        /// </summary>
        public static string MainFormMBOpenNoPSD {
            get {
                // For a specific culture such as fr-CA, GetString tries fr-CA, then fr, then the
                // neutral resources, and returns the first match. If resourceCulture is null, the
                // current UI culture of the calling thread is used instead. If no level holds the
                // key, the result is null, and the key is compared case-sensitively, so the
                // literal must match the resource entry exactly.
                return ResourceManager.GetString("MainFormMBOpenNoPSD", resourceCulture);
            }
        }
        
        /// <summary>
        /// A message and a title are separate keys with separate lookups. In a given culture, one
        /// can resolve to translated text while the other falls back to the neutral entry, or to
        /// null if its key is absent.
        /// </summary>
        public static string MainFormMBOpenNoPSDTitle {
            get {
                return ResourceManager.GetString("MainFormMBOpenNoPSDTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the stored template untouched, with its placeholders unfilled. Any
        /// string.Format call, and the number of arguments it supplies, belongs to the caller. If
        /// the template names an index beyond the supplied arguments, a FormatException is thrown
        /// at that call and not here.
        /// </summary>
        public static string MainFormMBOrientationInsertionErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBOrientationInsertionErrorFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the string literal drives the lookup; the property identifier plays no part at
        /// runtime. Renaming this property with a refactoring tool leaves the lookup unchanged, but
        /// editing the literal without renaming the resource entry makes every read return null.
        /// </summary>
        public static string MainFormMBOrientationInsertionReparse {
            get {
                return ResourceManager.GetString("MainFormMBOrientationInsertionReparse", resourceCulture);
            }
        }
        
        public static string MainFormMBOrientationJoinDifSizes {
            get {
                return ResourceManager.GetString("MainFormMBOrientationJoinDifSizes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Given a template holding {0} and the call string.Format(template, "x"), the placeholder
        /// is replaced by x. Calling it with no argument throws FormatException. Extra arguments
        /// beyond the highest index in the template are ignored without error.
        /// </summary>
        public static string MainFormMBOrientationJoinErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBOrientationJoinErrorFmt1", resourceCulture);
            }
        }
        
        public static string MainFormMBOrientationJoinPathTitle {
            get {
                return ResourceManager.GetString("MainFormMBOrientationJoinPathTitle", resourceCulture);
            }
        }
        
        public static string MainFormMBOrientationJoinReparse {
            get {
                return ResourceManager.GetString("MainFormMBOrientationJoinReparse", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the entry stored under this key is not a string, such as an image or a stream,
        /// GetString throws InvalidOperationException instead of converting it. The same holds for
        /// every getter in this class.
        /// </summary>
        public static string MainFormMBOrientationSplitErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBOrientationSplitErrorFmt1", resourceCulture);
            }
        }
        
        public static string MainFormMBOrientationSplitReparse {
            get {
                return ResourceManager.GetString("MainFormMBOrientationSplitReparse", resourceCulture);
            }
        }
        
        public static string MainFormMBParsePSDDone {
            get {
                return ResourceManager.GetString("MainFormMBParsePSDDone", resourceCulture);
            }
        }
        
        /// <summary>
        /// When no resource set can be found even for the neutral culture, GetString throws
        /// MissingManifestResourceException instead of returning null. That failure affects every
        /// property in this class at once, not only this key.
        /// </summary>
        public static string MainFormMBPartialResparseFramesChanged {
            get {
                return ResourceManager.GetString("MainFormMBPartialResparseFramesChanged", resourceCulture);
            }
        }
        
        public static string MainFormMBPhotoshopVersionError {
            get {
                return ResourceManager.GetString("MainFormMBPhotoshopVersionError", resourceCulture);
            }
        }
        
        public static string MainFormMBPhotoUploadErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBPhotoUploadErrorFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// For a template with {0} and {1}, passing two arguments fills both. Passing only one
        /// throws FormatException because index 1 has no value. The getter itself cannot detect
        /// this, since it never inspects the text.
        /// </summary>
        public static string MainFormMBProcessingErrorFmt2 {
            get {
                return ResourceManager.GetString("MainFormMBProcessingErrorFmt2", resourceCulture);
            }
        }
        
        public static string MainFormMBProjectOpenErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBProjectOpenErrorFmt1", resourceCulture);
            }
        }
        
        public static string MainFormMBProjectSaveErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBProjectSaveErrorFmt1", resourceCulture);
            }
        }
        
        public static string MainFormMBProjectUnsavedChanges {
            get {
                return ResourceManager.GetString("MainFormMBProjectUnsavedChanges", resourceCulture);
            }
        }
        
        public static string MainFormMBProjectVersionUpgrade {
            get {
                return ResourceManager.GetString("MainFormMBProjectVersionUpgrade", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter and the next are independent keys. Reading one never triggers a lookup of
        /// the other, and each can be missing or present on its own in any culture.
        /// </summary>
        public static string MainFormMBPSBusy {
            get {
                return ResourceManager.GetString("MainFormMBPSBusy", resourceCulture);
            }
        }
        
        public static string MainFormMBPSBusyPlaybackMode {
            get {
                return ResourceManager.GetString("MainFormMBPSBusyPlaybackMode", resourceCulture);
            }
        }
        
        public static string MainFormMBPSClosed {
            get {
                return ResourceManager.GetString("MainFormMBPSClosed", resourceCulture);
            }
        }
        
        /// <summary>
        /// A null result does not fail in every use. Joined with +, null becomes empty text, so a
        /// missing entry can vanish from a combined message without any error. Member access such
        /// as .Length, or passing it as the format argument of string.Format, throws instead.
        /// </summary>
        public static string MainFormMBPSDSaveFooter {
            get {
                return ResourceManager.GetString("MainFormMBPSDSaveFooter", resourceCulture);
            }
        }
        
        public static string MainFormMBPSDSaveHeader {
            get {
                return ResourceManager.GetString("MainFormMBPSDSaveHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned reference may be shared by repeated reads within one culture. Strings are
        /// immutable, so callers cannot alter the stored resource through the value they receive.
        /// </summary>
        public static string MainFormMBPSTitle {
            get {
                return ResourceManager.GetString("MainFormMBPSTitle", resourceCulture);
            }
        }
        
        public static string MainFormMBReloadPSDFirst {
            get {
                return ResourceManager.GetString("MainFormMBReloadPSDFirst", resourceCulture);
            }
        }
        
        public static string MainFormMBReparseBeforeJoin {
            get {
                return ResourceManager.GetString("MainFormMBReparseBeforeJoin", resourceCulture);
            }
        }
        
        public static string MainFormMBReparseBeforeNewOrinetation {
            get {
                return ResourceManager.GetString("MainFormMBReparseBeforeNewOrinetation", resourceCulture);
            }
        }
        
        public static string MainFormMBReparseBeforeSplit {
            get {
                return ResourceManager.GetString("MainFormMBReparseBeforeSplit", resourceCulture);
            }
        }
        
        public static string MainFormMBSelectTestPhotoFirst {
            get {
                return ResourceManager.GetString("MainFormMBSelectTestPhotoFirst", resourceCulture);
            }
        }
        
        public static string MainFormMBSplitErrorMultipleDocs {
            get {
                return ResourceManager.GetString("MainFormMBSplitErrorMultipleDocs", resourceCulture);
            }
        }
        
        public static string MainFormMBSplitErrorSingleOrientation {
            get {
                return ResourceManager.GetString("MainFormMBSplitErrorSingleOrientation", resourceCulture);
            }
        }
        
        public static string MainFormMBSubsizeSizeWarning {
            get {
                return ResourceManager.GetString("MainFormMBSubsizeSizeWarning", resourceCulture);
            }
        }
        
        public static string MainFormMBTaskErrorsHeader {
            get {
                return ResourceManager.GetString("MainFormMBTaskErrorsHeader", resourceCulture);
            }
        }
        
        public static string MainFormMBTaskErrorTitleFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBTaskErrorTitleFmt1", resourceCulture);
            }
        }
        
        public static string MainFormMBTemplateUploadErrorFmt1 {
            get {
                return ResourceManager.GetString("MainFormMBTemplateUploadErrorFmt1", resourceCulture);
            }
        }
        
        public static string MainFormMBWorkerPathIsInvalidFmt {
            get {
                return ResourceManager.GetString("MainFormMBWorkerPathIsInvalidFmt", resourceCulture);
            }
        }
        
        /// <summary>
        /// Changing the language means changing resourceCulture, the thread's UI culture, or both.
        /// Only properties read after that change reflect it, so text set on menus before the
        /// change keeps its earlier value.
        /// </summary>
        public static string MainFormMenuChangeNeedRestartText {
            get {
                return ResourceManager.GetString("MainFormMenuChangeNeedRestartText", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemAbout {
            get {
                return ResourceManager.GetString("MainFormMenuItemAbout", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemCreateProject {
            get {
                return ResourceManager.GetString("MainFormMenuItemCreateProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// No property here has a setter. Text can only be changed by editing the resource entries
        /// or by switching the culture used for lookup. The class offers no per-key override.
        /// </summary>
        public static string MainFormMenuItemDependenciesScheme {
            get {
                return ResourceManager.GetString("MainFormMenuItemDependenciesScheme", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemDisableDM {
            get {
                return ResourceManager.GetString("MainFormMenuItemDisableDM", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemDisableFixedRatio {
            get {
                return ResourceManager.GetString("MainFormMenuItemDisableFixedRatio", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemDownloadAdditionalPhotos {
            get {
                return ResourceManager.GetString("MainFormMenuItemDownloadAdditionalPhotos", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemDupFrame {
            get {
                return ResourceManager.GetString("MainFormMenuItemDupFrame", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemDynamicPosition {
            get {
                return ResourceManager.GetString("MainFormMenuItemDynamicPosition", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemEditFilters {
            get {
                return ResourceManager.GetString("MainFormMenuItemEditFilters", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemEditProject {
            get {
                return ResourceManager.GetString("MainFormMenuItemEditProject", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemEnableDistortion4AL {
            get {
                return ResourceManager.GetString("MainFormMenuItemEnableDistortion4AL", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemEnableDM {
            get {
                return ResourceManager.GetString("MainFormMenuItemEnableDM", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemEnableFixedRatio {
            get {
                return ResourceManager.GetString("MainFormMenuItemEnableFixedRatio", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemExportAsZip {
            get {
                return ResourceManager.GetString("MainFormMenuItemExportAsZip", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemExportAsZipWithPreview {
            get {
                return ResourceManager.GetString("MainFormMenuItemExportAsZipWithPreview", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is long but is still compared as a whole. A different suffix produces a separate
        /// resource entry, so this key and the shorter ones that share its start resolve
        /// independently.
        /// </summary>
        public static string MainFormMenuItemExportAsZipWithPreviewFileDialogTitle {
            get {
                return ResourceManager.GetString("MainFormMenuItemExportAsZipWithPreviewFileDialogTitle", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemExportAsZipWithPreviewFromFile {
            get {
                return ResourceManager.GetString("MainFormMenuItemExportAsZipWithPreviewFromFile", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemExportAsZipWithPreviewFromFileInvalidImage {
            get {
                return ResourceManager.GetString("MainFormMenuItemExportAsZipWithPreviewFromFileInvalidImage", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemExportAsZipWithPreviewUseStubs {
            get {
                return ResourceManager.GetString("MainFormMenuItemExportAsZipWithPreviewUseStubs", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemFaceRegion {
            get {
                return ResourceManager.GetString("MainFormMenuItemFaceRegion", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemFigureRegion {
            get {
                return ResourceManager.GetString("MainFormMenuItemFigureRegion", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemFigureRegionCanvasSize {
            get {
                return ResourceManager.GetString("MainFormMenuItemFigureRegionCanvasSize", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemFigureRegionCropped {
            get {
                return ResourceManager.GetString("MainFormMenuItemFigureRegionCropped", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemFile {
            get {
                return ResourceManager.GetString("MainFormMenuItemFile", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemFrameRegion {
            get {
                return ResourceManager.GetString("MainFormMenuItemFrameRegion", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemGraphicLayer {
            get {
                return ResourceManager.GetString("MainFormMenuItemGraphicLayer", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemHelp {
            get {
                return ResourceManager.GetString("MainFormMenuItemHelp", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemInsert {
            get {
                return ResourceManager.GetString("MainFormMenuItemInsert", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemJoin {
            get {
                return ResourceManager.GetString("MainFormMenuItemJoin", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemLayer {
            get {
                return ResourceManager.GetString("MainFormMenuItemLayer", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemOpenOnlineHelp {
            get {
                return ResourceManager.GetString("MainFormMenuItemOpenOnlineHelp", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemOpenProject {
            get {
                return ResourceManager.GetString("MainFormMenuItemOpenProject", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemProcessMultiplePhotos {
            get {
                return ResourceManager.GetString("MainFormMenuItemProcessMultiplePhotos", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemQuit {
            get {
                return ResourceManager.GetString("MainFormMenuItemQuit", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemReloadLayer {
            get {
                return ResourceManager.GetString("MainFormMenuItemReloadLayer", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemReloadLayerInAllFrames {
            get {
                return ResourceManager.GetString("MainFormMenuItemReloadLayerInAllFrames", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemReloadLayerInCurrentFrame {
            get {
                return ResourceManager.GetString("MainFormMenuItemReloadLayerInCurrentFrame", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemSaveAsProject {
            get {
                return ResourceManager.GetString("MainFormMenuItemSaveAsProject", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemSaveProject {
            get {
                return ResourceManager.GetString("MainFormMenuItemSaveProject", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemSettings {
            get {
                return ResourceManager.GetString("MainFormMenuItemSettings", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemSplitOrientation {
            get {
                return ResourceManager.GetString("MainFormMenuItemSplitOrientation", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemSticker {
            get {
                return ResourceManager.GetString("MainFormMenuItemSticker", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemTemplate {
            get {
                return ResourceManager.GetString("MainFormMenuItemTemplate", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemTemplateOrientation {
            get {
                return ResourceManager.GetString("MainFormMenuItemTemplateOrientation", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemTweenFrames {
            get {
                return ResourceManager.GetString("MainFormMenuItemTweenFrames", resourceCulture);
            }
        }
        
        public static string MainFormMenuItemUseLocalProcessing {
            get {
                return ResourceManager.GetString("MainFormMenuItemUseLocalProcessing", resourceCulture);
            }
        }
        
        public static string MainFormMenuLangChangeNeedRestartText {
            get {
                return ResourceManager.GetString("MainFormMenuLangChangeNeedRestartText", resourceCulture);
            }
        }
        
        public static string MainFormMenuLangChangeNeedRestartTitle {
            get {
                return ResourceManager.GetString("MainFormMenuLangChangeNeedRestartTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with every getter here, the returned text is not interpreted. Whatever placeholders
        /// it holds are filled only where the caller formats it.
        /// </summary>
        public static string MainFormMenuLangFtm1 {
            get {
                return ResourceManager.GetString("MainFormMenuLangFtm1", resourceCulture);
            }
        }
        
        public static string MainFormMenuSettingsEdit {
            get {
                return ResourceManager.GetString("MainFormMenuSettingsEdit", resourceCulture);
            }
        }
        
        public static string MainFormMultiPhotoHelp {
            get {
                return ResourceManager.GetString("MainFormMultiPhotoHelp", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is plain resource text and can differ per culture like any other entry.
        /// Parsing it into a link, and handling a null or malformed value, is left to the code that
        /// reads it.
        /// </summary>
        public static string MainFormMultiPhotoHelpLink {
            get {
                return ResourceManager.GetString("MainFormMultiPhotoHelpLink", resourceCulture);
            }
        }
        
        public static string MainFormMultipleUserPhotosAreNotSupportedInFilterProjects {
            get {
                return ResourceManager.GetString("MainFormMultipleUserPhotosAreNotSupportedInFilterProjects", resourceCulture);
            }
        }
        
        public static string MainFormNoLayersPSD {
            get {
                return ResourceManager.GetString("MainFormNoLayersPSD", resourceCulture);
            }
        }
        
        public static string MainFormOrientationHorizontal {
            get {
                return ResourceManager.GetString("MainFormOrientationHorizontal", resourceCulture);
            }
        }
        
        public static string MainFormOrientationSquare {
            get {
                return ResourceManager.GetString("MainFormOrientationSquare", resourceCulture);
            }
        }
        
        public static string MainFormOrientationStories {
            get {
                return ResourceManager.GetString("MainFormOrientationStories", resourceCulture);
            }
        }
        
        public static string MainFormOrientationUniversal {
            get {
                return ResourceManager.GetString("MainFormOrientationUniversal", resourceCulture);
            }
        }
        
        public static string MainFormOrientationVertical {
            get {
                return ResourceManager.GetString("MainFormOrientationVertical", resourceCulture);
            }
        }
        
        public static string MainFormOriginalSize {
            get {
                return ResourceManager.GetString("MainFormOriginalSize", resourceCulture);
            }
        }
        
        public static string MainFormParsePSD {
            get {
                return ResourceManager.GetString("MainFormParsePSD", resourceCulture);
            }
        }
        
        public static string MainFormPlayVideoButtonText {
            get {
                return ResourceManager.GetString("MainFormPlayVideoButtonText", resourceCulture);
            }
        }
        
        public static string MainFormRecentFilesClear {
            get {
                return ResourceManager.GetString("MainFormRecentFilesClear", resourceCulture);
            }
        }
        
        public static string MainFormReloadCurrentFrameMenuItem {
            get {
                return ResourceManager.GetString("MainFormReloadCurrentFrameMenuItem", resourceCulture);
            }
        }
        
        public static string MainFormReloadFrameNoAnimation {
            get {
                return ResourceManager.GetString("MainFormReloadFrameNoAnimation", resourceCulture);
            }
        }
        
        public static string MainFormReloadFramesDelaysMenuItem {
            get {
                return ResourceManager.GetString("MainFormReloadFramesDelaysMenuItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// When the resolved entry is an empty string, that empty string is returned as is. It is
        /// distinct from null, which the lookup returns only when the key exists in no culture
        /// level.
        /// </summary>
        public static string MainFormResultPreviewStub {
            get {
                return ResourceManager.GetString("MainFormResultPreviewStub", resourceCulture);
            }
        }
        
        public static string MainFormSaveAsOverwritePSDsFmt1 {
            get {
                return ResourceManager.GetString("MainFormSaveAsOverwritePSDsFmt1", resourceCulture);
            }
        }
        
        public static string MainFormSelectedLayerProps {
            get {
                return ResourceManager.GetString("MainFormSelectedLayerProps", resourceCulture);
            }
        }
        
        public static string MainFormShowLayers {
            get {
                return ResourceManager.GetString("MainFormShowLayers", resourceCulture);
            }
        }
        
        public static string MainFormShowLayersAndTestPhotos {
            get {
                return ResourceManager.GetString("MainFormShowLayersAndTestPhotos", resourceCulture);
            }
        }
        
        public static string MainFormShowPreviousResult {
            get {
                return ResourceManager.GetString("MainFormShowPreviousResult", resourceCulture);
            }
        }
        
        public static string MainFormShowResult {
            get {
                return ResourceManager.GetString("MainFormShowResult", resourceCulture);
            }
        }
        
        public static string MainFormShowTestPhotos {
            get {
                return ResourceManager.GetString("MainFormShowTestPhotos", resourceCulture);
            }
        }
        
        public static string MainFormSplashStatusFinalPreparations {
            get {
                return ResourceManager.GetString("MainFormSplashStatusFinalPreparations", resourceCulture);
            }
        }
        
        public static string MainFormSplashStatusMainWindow {
            get {
                return ResourceManager.GetString("MainFormSplashStatusMainWindow", resourceCulture);
            }
        }
        
        public static string MainFormSplashStatusPhotoshop {
            get {
                return ResourceManager.GetString("MainFormSplashStatusPhotoshop", resourceCulture);
            }
        }
        
        public static string MainFormSplashStatusPhotoshopComponents {
            get {
                return ResourceManager.GetString("MainFormSplashStatusPhotoshopComponents", resourceCulture);
            }
        }
        
        public static string MainFormSplashStatusProject {
            get {
                return ResourceManager.GetString("MainFormSplashStatusProject", resourceCulture);
            }
        }
        
        public static string MainFormSplashStatusTestPhotos {
            get {
                return ResourceManager.GetString("MainFormSplashStatusTestPhotos", resourceCulture);
            }
        }
        
        public static string MainFormSubsize {
            get {
                return ResourceManager.GetString("MainFormSubsize", resourceCulture);
            }
        }
        
        public static string MainFormTitleProductName {
            get {
                return ResourceManager.GetString("MainFormTitleProductName", resourceCulture);
            }
        }
        
        public static string MainFormTooFewFrameToTween {
            get {
                return ResourceManager.GetString("MainFormTooFewFrameToTween", resourceCulture);
            }
        }
        
        public static string MainFormTweenNoPropertiesSelectedToAnimate {
            get {
                return ResourceManager.GetString("MainFormTweenNoPropertiesSelectedToAnimate", resourceCulture);
            }
        }
        
        public static string MainFormUntitled {
            get {
                return ResourceManager.GetString("MainFormUntitled", resourceCulture);
            }
        }
        
        public static string MainFormUnusedStickersFmt1 {
            get {
                return ResourceManager.GetString("MainFormUnusedStickersFmt1", resourceCulture);
            }
        }
        
        public static string MainFormUnusedStickersRename {
            get {
                return ResourceManager.GetString("MainFormUnusedStickersRename", resourceCulture);
            }
        }
        
        public static string MainFormValidationCloudDocumentNotSupported {
            get {
                return ResourceManager.GetString("MainFormValidationCloudDocumentNotSupported", resourceCulture);
            }
        }
        
        public static string MainFormValidationDistortionInFilterOrStickerProject {
            get {
                return ResourceManager.GetString("MainFormValidationDistortionInFilterOrStickerProject", resourceCulture);
            }
        }
        
        public static string MainFormValidationLocalTimeCheckErrorMessage {
            get {
                return ResourceManager.GetString("MainFormValidationLocalTimeCheckErrorMessage", resourceCulture);
            }
        }
        
        public static string MainFormValidationWrongLocalTimeMessage {
            get {
                return ResourceManager.GetString("MainFormValidationWrongLocalTimeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys in this block and the similarly named keys further down differ in their literal
        /// text. Each is therefore its own resource entry, with its own translations and its own
        /// fallback, and editing one leaves the other untouched.
        /// </summary>
        public static string MainFormVIInvalidMaximumIndex {
            get {
                return ResourceManager.GetString("MainFormVIInvalidMaximumIndex", resourceCulture);
            }
        }
        
        public static string MainFormVIInvalidSeriesOfIndices {
            get {
                return ResourceManager.GetString("MainFormVIInvalidSeriesOfIndices", resourceCulture);
            }
        }
        
        public static string MainFormVIMissingIndices {
            get {
                return ResourceManager.GetString("MainFormVIMissingIndices", resourceCulture);
            }
        }
        
        public static string MainFormVIMissingZeroIndex {
            get {
                return ResourceManager.GetString("MainFormVIMissingZeroIndex", resourceCulture);
            }
        }
        
        public static string MainFormVMAnimationNotSupported {
            get {
                return ResourceManager.GetString("MainFormVMAnimationNotSupported", resourceCulture);
            }
        }
        
        public static string MainFormVMAutoResizeMinValueIsTooHigh {
            get {
                return ResourceManager.GetString("MainFormVMAutoResizeMinValueIsTooHigh", resourceCulture);
            }
        }
        
        public static string MainFormVMBlendChangeFailed {
            get {
                return ResourceManager.GetString("MainFormVMBlendChangeFailed", resourceCulture);
            }
        }
        
        public static string MainFormVMColorBlendWithGamaEnabled {
            get {
                return ResourceManager.GetString("MainFormVMColorBlendWithGamaEnabled", resourceCulture);
            }
        }
        
        public static string MainFormVMDocumentNotFoundFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMDocumentNotFoundFmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMDynamicMaskWithDisabledSource {
            get {
                return ResourceManager.GetString("MainFormVMDynamicMaskWithDisabledSource", resourceCulture);
            }
        }
        
        /// <summary>
        /// For a two-placeholder template, the caller must supply arguments in index order. The
        /// text itself may reorder {1} before {0} in some languages, so the argument order at the
        /// call site must follow the indices and not the position of the placeholders in the text.
        /// </summary>
        public static string MainFormVMFaceWarpMeshNameCollisionFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMFaceWarpMeshNameCollisionFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMFaceWarpMeshWarpFmt {
            get {
                return ResourceManager.GetString("MainFormVMFaceWarpMeshWarpFmt", resourceCulture);
            }
        }
        
        public static string MainFormVMFramesCountDiffers {
            get {
                return ResourceManager.GetString("MainFormVMFramesCountDiffers", resourceCulture);
            }
        }
        
        public static string MainFormVMFramesDelayDiffers {
            get {
                return ResourceManager.GetString("MainFormVMFramesDelayDiffers", resourceCulture);
            }
        }
        
        public static string MainFormVMFramesZeroDelay1Fmt1 {
            get {
                return ResourceManager.GetString("MainFormVMFramesZeroDelay1Fmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMIMissingDynamicMaskSourceIndex {
            get {
                return ResourceManager.GetString("MainFormVMIMissingDynamicMaskSourceIndex", resourceCulture);
            }
        }
        
        public static string MainFormVMInvalidMaximumIndex {
            get {
                return ResourceManager.GetString("MainFormVMInvalidMaximumIndex", resourceCulture);
            }
        }
        
        public static string MainFormVMInvalidSeriesOfIndices {
            get {
                return ResourceManager.GetString("MainFormVMInvalidSeriesOfIndices", resourceCulture);
            }
        }
        
        public static string MainFormVMLayerNotFoundFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMLayerNotFoundFmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMLayerRenameProposalFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMLayerRenameProposalFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMLayerSetNotFoundFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMLayerSetNotFoundFmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMLayerSetRenameProposalFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMLayerSetRenameProposalFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMLinkedSpritesFromDifferentOrientations {
            get {
                return ResourceManager.GetString("MainFormVMLinkedSpritesFromDifferentOrientations", resourceCulture);
            }
        }
        
        public static string MainFormVMMainGroupHasBlending {
            get {
                return ResourceManager.GetString("MainFormVMMainGroupHasBlending", resourceCulture);
            }
        }
        
        public static string MainFormVMMainGroupHasFillOpacity {
            get {
                return ResourceManager.GetString("MainFormVMMainGroupHasFillOpacity", resourceCulture);
            }
        }
        
        public static string MainFormVMMainGroupHasOpacity {
            get {
                return ResourceManager.GetString("MainFormVMMainGroupHasOpacity", resourceCulture);
            }
        }
        
        public static string MainFormVMMainGroupIsMissingFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMMainGroupIsMissingFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMMainGroupTooLowResolution {
            get {
                return ResourceManager.GetString("MainFormVMMainGroupTooLowResolution", resourceCulture);
            }
        }
        
        public static string MainFormVMMBOrientationTitleFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMMBOrientationTitleFmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMMissingDynamicMaskSourceIndex {
            get {
                return ResourceManager.GetString("MainFormVMMissingDynamicMaskSourceIndex", resourceCulture);
            }
        }
        
        public static string MainFormVMMissingIndices {
            get {
                return ResourceManager.GetString("MainFormVMMissingIndices", resourceCulture);
            }
        }
        
        public static string MainFormVMMissingZeroIndex {
            get {
                return ResourceManager.GetString("MainFormVMMissingZeroIndex", resourceCulture);
            }
        }
        
        /// <summary>
        /// Given a template using {0}, {1} and {2}, string.Format needs at least three arguments.
        /// With only two, index 2 has no value and FormatException is thrown. The getter returns
        /// the template the same way regardless.
        /// </summary>
        public static string MainFormVMNoEnabledUserPhotoRegionFmt3 {
            get {
                return ResourceManager.GetString("MainFormVMNoEnabledUserPhotoRegionFmt3", resourceCulture);
            }
        }
        
        public static string MainFormVMOneFrameAnimationIsNotSupported {
            get {
                return ResourceManager.GetString("MainFormVMOneFrameAnimationIsNotSupported", resourceCulture);
            }
        }
        
        public static string MainFormVMPlugInCommunicationIssue {
            get {
                return ResourceManager.GetString("MainFormVMPlugInCommunicationIssue", resourceCulture);
            }
        }
        
        public static string MainFormVMPlugInIsNotInstalled {
            get {
                return ResourceManager.GetString("MainFormVMPlugInIsNotInstalled", resourceCulture);
            }
        }
        
        public static string MainFormVMPlugInVersionTooHigh {
            get {
                return ResourceManager.GetString("MainFormVMPlugInVersionTooHigh", resourceCulture);
            }
        }
        
        public static string MainFormVMPlugInVersionTooLow {
            get {
                return ResourceManager.GetString("MainFormVMPlugInVersionTooLow", resourceCulture);
            }
        }
        
        public static string MainFormVMQuickMaskAutoDisable {
            get {
                return ResourceManager.GetString("MainFormVMQuickMaskAutoDisable", resourceCulture);
            }
        }
        
        public static string MainFormVMQuickMaskEnabled {
            get {
                return ResourceManager.GetString("MainFormVMQuickMaskEnabled", resourceCulture);
            }
        }
        
        public static string MainFormVMSmartFilterMaskIsForbidden {
            get {
                return ResourceManager.GetString("MainFormVMSmartFilterMaskIsForbidden", resourceCulture);
            }
        }
        
        public static string MainFormVMSomePSDAnimationNotEnabled {
            get {
                return ResourceManager.GetString("MainFormVMSomePSDAnimationNotEnabled", resourceCulture);
            }
        }
        
        public static string MainFormVMSubgroupNameCollisionFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMSubgroupNameCollisionFmt2", resourceCulture);
            }
        }
        
        /// <summary>
        /// A read with resourceCulture set to de-DE, where only the neutral entry exists, returns
        /// the neutral text. That read neither throws nor returns null.
        /// </summary>
        public static string MainFormVMTimelineTypeDiffers {
            get {
                return ResourceManager.GetString("MainFormVMTimelineTypeDiffers", resourceCulture);
            }
        }
        
        public static string MainFormVMUnequalFaceWarpMeshesCount {
            get {
                return ResourceManager.GetString("MainFormVMUnequalFaceWarpMeshesCount", resourceCulture);
            }
        }
        
        public static string MainFormVMUnequalLayersCount {
            get {
                return ResourceManager.GetString("MainFormVMUnequalLayersCount", resourceCulture);
            }
        }
        
        public static string MainFormVMUnequalUserPhotoRegionsCount {
            get {
                return ResourceManager.GetString("MainFormVMUnequalUserPhotoRegionsCount", resourceCulture);
            }
        }
        
        public static string MainFormVMUnexpectedGroupNameAllInOneFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMUnexpectedGroupNameAllInOneFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMUnexpectedGroupNameHeaderFmt2 {
            get {
                return ResourceManager.GetString("MainFormVMUnexpectedGroupNameHeaderFmt2", resourceCulture);
            }
        }
        
        public static string MainFormVMUnsupportedBlendModeChangeFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMUnsupportedBlendModeChangeFmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMUnsupportedBlendModeFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMUnsupportedBlendModeFmt1", resourceCulture);
            }
        }
        
        public static string MainFormVMUnsupportedBlendModeNoFixFmt1 {
            get {
                return ResourceManager.GetString("MainFormVMUnsupportedBlendModeNoFixFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last key lookup in this part of the class. Adding a new text requires a
        /// matching entry in the resource file and a getter whose literal key matches that entry
        /// exactly, otherwise the new property returns null at runtime.
        /// </summary>
        public static string MainFormVMUnsupportedColorDepth {
            get {
                return ResourceManager.GetString("MainFormVMUnsupportedColorDepth", resourceCulture);
            }
        }
    }
}
