namespace PhotoTestTool2.Properties {
    using System;
    
    
    public partial class StringResources {

        /// <summary>
        /// Every property in this class looks its text up afresh on each get and caches nothing. A
        /// change to resourceCulture therefore shows on the next read, and reading the same
        /// property in a loop repeats the lookup each time.
        /// </summary>
        public static string PreprocessRulesEditor_LocalizeComponent_Photo_size {
            get {
                // The key is a plain string literal that the compiler does not tie to the member
                // name. Renaming the property keeps the lookup working, while renaming the entry
                // in the resource file breaks it without any build error.
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Photo_size", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Photo_source {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Photo_source", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_RandomizeInputPhotos {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_RandomizeInputPhotos", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Set_exact_size {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Set_exact_size", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Set_size_restrictions {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Set_size_restrictions", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Swap_photo_with_another_by_index_ {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Swap_photo_with_another_by_index_", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Use_current_input_photo {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Use_current_input_photo", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_LocalizeComponent_Width {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_LocalizeComponent_Width", resourceCulture);
            }
        }
        
        public static string PreprocessRulesEditor_Title {
            get {
                return ResourceManager.GetString("PreprocessRulesEditor_Title", resourceCulture);
            }
        }
        
        public static string ProjectDlgAdditionalSettings {
            get {
                return ResourceManager.GetString("ProjectDlgAdditionalSettings", resourceCulture);
            }
        }
        
        public static string ProjectDlgAdvanced {
            get {
                return ResourceManager.GetString("ProjectDlgAdvanced", resourceCulture);
            }
        }
        
        public static string ProjectDlgAnimationLoop {
            get {
                return ResourceManager.GetString("ProjectDlgAnimationLoop", resourceCulture);
            }
        }
        
        public static string ProjectDlgAnimationResultType {
            get {
                return ResourceManager.GetString("ProjectDlgAnimationResultType", resourceCulture);
            }
        }
        
        public static string ProjectDlgAnimationSettings {
            get {
                return ResourceManager.GetString("ProjectDlgAnimationSettings", resourceCulture);
            }
        }
        
        public static string ProjectDlgAnimationSettingsGroup {
            get {
                return ResourceManager.GetString("ProjectDlgAnimationSettingsGroup", resourceCulture);
            }
        }
        
        public static string ProjectDlgAvailableOrientations {
            get {
                return ResourceManager.GetString("ProjectDlgAvailableOrientations", resourceCulture);
            }
        }
        
        public static string ProjectDlgAvoidScalingMinSize {
            get {
                return ResourceManager.GetString("ProjectDlgAvoidScalingMinSize", resourceCulture);
            }
        }
        
        public static string ProjectDlgChooseFilePath {
            get {
                return ResourceManager.GetString("ProjectDlgChooseFilePath", resourceCulture);
            }
        }
        
        public static string ProjectDlgChoosePathAndCreate {
            get {
                return ResourceManager.GetString("ProjectDlgChoosePathAndCreate", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key repeats the property name letter for letter, "Versoins" included, so the entry
        /// in the resource file must carry exactly that spelling or the lookup finds nothing.
        /// </summary>
        public static string ProjectDlgDetectorVersoins {
            get {
                return ResourceManager.GetString("ProjectDlgDetectorVersoins", resourceCulture);
            }
        }
        
        public static string ProjectDlgEditSubsizes {
            get {
                return ResourceManager.GetString("ProjectDlgEditSubsizes", resourceCulture);
            }
        }
        
        public static string ProjectDlgExistingPSD {
            get {
                return ResourceManager.GetString("ProjectDlgExistingPSD", resourceCulture);
            }
        }
        
        public static string ProjectDlgGeneral {
            get {
                return ResourceManager.GetString("ProjectDlgGeneral", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBChange {
            get {
                return ResourceManager.GetString("ProjectDlgMBChange", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBChangeTitle {
            get {
                return ResourceManager.GetString("ProjectDlgMBChangeTitle", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBInvalidFilePath {
            get {
                return ResourceManager.GetString("ProjectDlgMBInvalidFilePath", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBNoDocsSelected {
            get {
                return ResourceManager.GetString("ProjectDlgMBNoDocsSelected", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBNoDocsSelectedTitle {
            get {
                return ResourceManager.GetString("ProjectDlgMBNoDocsSelectedTitle", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBSelectOrientationDoc {
            get {
                return ResourceManager.GetString("ProjectDlgMBSelectOrientationDoc", resourceCulture);
            }
        }
        
        public static string ProjectDlgMBSubsizeChanged {
            get {
                return ResourceManager.GetString("ProjectDlgMBSubsizeChanged", resourceCulture);
            }
        }
        
        public static string ProjectDlgNameColumn {
            get {
                return ResourceManager.GetString("ProjectDlgNameColumn", resourceCulture);
            }
        }
        
        public static string ProjectDlgNewPSD {
            get {
                return ResourceManager.GetString("ProjectDlgNewPSD", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationColumn {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationColumn", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationHorizontal {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationHorizontal", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationNone {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationNone", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationSquare {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationSquare", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationStories {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationStories", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationUniversal {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationUniversal", resourceCulture);
            }
        }
        
        public static string ProjectDlgOrientationVertical {
            get {
                return ResourceManager.GetString("ProjectDlgOrientationVertical", resourceCulture);
            }
        }
        
        public static string ProjectDlgPaletteFrameNumber {
            get {
                return ResourceManager.GetString("ProjectDlgPaletteFrameNumber", resourceCulture);
            }
        }
        
        public static string ProjectDlgPathColumn {
            get {
                return ResourceManager.GetString("ProjectDlgPathColumn", resourceCulture);
            }
        }
        
        public static string ProjectDlgPSDDocument {
            get {
                return ResourceManager.GetString("ProjectDlgPSDDocument", resourceCulture);
            }
        }
        
        public static string ProjectDlgSelectedOrientations {
            get {
                return ResourceManager.GetString("ProjectDlgSelectedOrientations", resourceCulture);
            }
        }
        
        public static string ProjectDlgSeparateDocuments {
            get {
                return ResourceManager.GetString("ProjectDlgSeparateDocuments", resourceCulture);
            }
        }
        
        public static string ProjectDlgTemplateType {
            get {
                return ResourceManager.GetString("ProjectDlgTemplateType", resourceCulture);
            }
        }
        
        public static string ProjectDlgTransparencySupportText {
            get {
                return ResourceManager.GetString("ProjectDlgTransparencySupportText", resourceCulture);
            }
        }
        
        public static string ProjectDlgUniversalOrientation {
            get {
                return ResourceManager.GetString("ProjectDlgUniversalOrientation", resourceCulture);
            }
        }
        
        public static string ProjectDlgUseAnimation {
            get {
                return ResourceManager.GetString("ProjectDlgUseAnimation", resourceCulture);
            }
        }
        
        public static string ProjectDlgUseGlobalPalette {
            get {
                return ResourceManager.GetString("ProjectDlgUseGlobalPalette", resourceCulture);
            }
        }
        
        public static string ProjectDlgUsePaletteForEachFrame {
            get {
                return ResourceManager.GetString("ProjectDlgUsePaletteForEachFrame", resourceCulture);
            }
        }
        
        public static string ProjectDlgUseSubsizes {
            get {
                return ResourceManager.GetString("ProjectDlgUseSubsizes", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned unformatted. Whatever placeholders it holds are filled by the
        /// caller, who must pass as many arguments as the text expects.
        /// </summary>
        public static string ProjectErDocIsNotSavedFmt1 {
            get {
                return ResourceManager.GetString("ProjectErDocIsNotSavedFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; the caller fills any placeholders the text contains.
        /// </summary>
        public static string ProjectErFailed2SaveDocFmt1 {
            get {
                return ResourceManager.GetString("ProjectErFailed2SaveDocFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; the caller supplies the arguments for any placeholders in the
        /// text.
        /// </summary>
        public static string ProjectErInvalidDocPathFmt1 {
            get {
                return ResourceManager.GetString("ProjectErInvalidDocPathFmt1", resourceCulture);
            }
        }
        
        public static string ProjectErInvalidDocSet {
            get {
                return ResourceManager.GetString("ProjectErInvalidDocSet", resourceCulture);
            }
        }
        
        public static string ProjectErNoPSD {
            get {
                return ResourceManager.GetString("ProjectErNoPSD", resourceCulture);
            }
        }
        
        public static string ProjectErPathNotSet {
            get {
                return ResourceManager.GetString("ProjectErPathNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; the caller's argument count has to cover every placeholder the
        /// text contains.
        /// </summary>
        public static string ProjectErUnable2AddDocFmt2 {
            get {
                return ResourceManager.GetString("ProjectErUnable2AddDocFmt2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; formatting, and the matching argument count, rest with the caller.
        /// </summary>
        public static string ProjectExVersionNotSupportedFmt1 {
            get {
                return ResourceManager.GetString("ProjectExVersionNotSupportedFmt1", resourceCulture);
            }
        }
        
        public static string ProjectFromPsdPathContainsForbiddenSymbols {
            get {
                return ResourceManager.GetString("ProjectFromPsdPathContainsForbiddenSymbols", resourceCulture);
            }
        }
        
        public static string ProjectTypeFace {
            get {
                return ResourceManager.GetString("ProjectTypeFace", resourceCulture);
            }
        }
        
        public static string ProjectTypeFigure {
            get {
                return ResourceManager.GetString("ProjectTypeFigure", resourceCulture);
            }
        }
        
        public static string ProjectTypeFilter {
            get {
                return ResourceManager.GetString("ProjectTypeFilter", resourceCulture);
            }
        }
        
        public static string ProjectTypeFrame {
            get {
                return ResourceManager.GetString("ProjectTypeFrame", resourceCulture);
            }
        }
        
        public static string ProjectTypeSticker {
            get {
                return ResourceManager.GetString("ProjectTypeSticker", resourceCulture);
            }
        }
        
        public static string ProposePsdSavingCantSaveErrorMsg {
            get {
                return ResourceManager.GetString("ProposePsdSavingCantSaveErrorMsg", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each blend mode has its own entry, and this class holds no mode-to-key table. A new
        /// mode's label therefore needs both a resource entry and a property like these.
        /// </summary>
        public static string PsBlendModeColorBlend {
            get {
                return ResourceManager.GetString("PsBlendModeColorBlend", resourceCulture);
            }
        }
        
        public static string PsBlendModeColorBurn {
            get {
                return ResourceManager.GetString("PsBlendModeColorBurn", resourceCulture);
            }
        }
        
        public static string PsBlendModeColorDodge {
            get {
                return ResourceManager.GetString("PsBlendModeColorDodge", resourceCulture);
            }
        }
        
        public static string PsBlendModeDarken {
            get {
                return ResourceManager.GetString("PsBlendModeDarken", resourceCulture);
            }
        }
        
        public static string PsBlendModeDarkerColor {
            get {
                return ResourceManager.GetString("PsBlendModeDarkerColor", resourceCulture);
            }
        }
        
        public static string PsBlendModeDifference {
            get {
                return ResourceManager.GetString("PsBlendModeDifference", resourceCulture);
            }
        }
        
        public static string PsBlendModeDissolve {
            get {
                return ResourceManager.GetString("PsBlendModeDissolve", resourceCulture);
            }
        }
        
        public static string PsBlendModeDivide {
            get {
                return ResourceManager.GetString("PsBlendModeDivide", resourceCulture);
            }
        }
        
        public static string PsBlendModeExclusion {
            get {
                return ResourceManager.GetString("PsBlendModeExclusion", resourceCulture);
            }
        }
        
        public static string PsBlendModeHardLight {
            get {
                return ResourceManager.GetString("PsBlendModeHardLight", resourceCulture);
            }
        }
        
        public static string PsBlendModeHardMix {
            get {
                return ResourceManager.GetString("PsBlendModeHardMix", resourceCulture);
            }
        }
        
        public static string PsBlendModeHue {
            get {
                return ResourceManager.GetString("PsBlendModeHue", resourceCulture);
            }
        }
        
        public static string PsBlendModeLighten {
            get {
                return ResourceManager.GetString("PsBlendModeLighten", resourceCulture);
            }
        }
        
        public static string PsBlendModeLighterColor {
            get {
                return ResourceManager.GetString("PsBlendModeLighterColor", resourceCulture);
            }
        }
        
        public static string PsBlendModeLinearBurn {
            get {
                return ResourceManager.GetString("PsBlendModeLinearBurn", resourceCulture);
            }
        }
        
        public static string PsBlendModeLinearDodge {
            get {
                return ResourceManager.GetString("PsBlendModeLinearDodge", resourceCulture);
            }
        }
        
        public static string PsBlendModeLinearLight {
            get {
                return ResourceManager.GetString("PsBlendModeLinearLight", resourceCulture);
            }
        }
        
        public static string PsBlendModeLuminosity {
            get {
                return ResourceManager.GetString("PsBlendModeLuminosity", resourceCulture);
            }
        }
        
        public static string PsBlendModeMultiply {
            get {
                return ResourceManager.GetString("PsBlendModeMultiply", resourceCulture);
            }
        }
        
        public static string PsBlendModeNormalBlend {
            get {
                return ResourceManager.GetString("PsBlendModeNormalBlend", resourceCulture);
            }
        }
        
        public static string PsBlendModeOverlay {
            get {
                return ResourceManager.GetString("PsBlendModeOverlay", resourceCulture);
            }
        }
        
        public static string PsBlendModePassThrough {
            get {
                return ResourceManager.GetString("PsBlendModePassThrough", resourceCulture);
            }
        }

        public static string PsBlendModePinLight {
            get {
                return ResourceManager.GetString("PsBlendModePinLight", resourceCulture);
            }
        }

        public static string PsBlendModeSaturationBlend {
            get {
                return ResourceManager.GetString("PsBlendModeSaturationBlend", resourceCulture);
            }
        }
        
        public static string PsBlendModeScreen {
            get {
                return ResourceManager.GetString("PsBlendModeScreen", resourceCulture);
            }
        }
        
        public static string PsBlendModeSoftLight {
            get {
                return ResourceManager.GetString("PsBlendModeSoftLight", resourceCulture);
            }
        }
        
        public static string PsBlendModeSubtract {
            get {
                return ResourceManager.GetString("PsBlendModeSubtract", resourceCulture);
            }
        }
        
        public static string PsBlendModeVividLight {
            get {
                return ResourceManager.GetString("PsBlendModeVividLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PSD документ не привязан к проекту.
        /// </summary>
        public static string PSDIsNotBoundToProject {
            // The lookup result is returned exactly as the resource manager gives it, with no
            // fallback text. Whatever the lookup yields for a missing entry reaches the caller
            // unchanged.
            get {
                return ResourceManager.GetString("PSDIsNotBoundToProject", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; the caller supplies the values for any placeholders in the text.
        /// </summary>
        public static string PUErNoLayerByIdFmt2 {
            get {
                return ResourceManager.GetString("PUErNoLayerByIdFmt2", resourceCulture);
            }
        }
        
        public static string PUErNoPathItem {
            get {
                return ResourceManager.GetString("PUErNoPathItem", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; the caller fills any placeholders the text contains.
        /// </summary>
        public static string PUErTooManyContourPointsFmt1 {
            get {
                return ResourceManager.GetString("PUErTooManyContourPointsFmt1", resourceCulture);
            }
        }
        
        public static string PUErTooManyPathItems {
            get {
                return ResourceManager.GetString("PUErTooManyPathItems", resourceCulture);
            }
        }
        
        public static string PUErWrongActiveLayer {
            get {
                return ResourceManager.GetString("PUErWrongActiveLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Четырехугольник должен содержать 4 точки.
        /// </summary>
        public static string QuadrangleEx4PointsExpected {
            get {
                return ResourceManager.GetString("QuadrangleEx4PointsExpected", resourceCulture);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дальность расстояния между глаз.
        /// </summary>
        public static string RasterizationFaceFeatureEyesDistance {
            get {
                return ResourceManager.GetString("RasterizationFaceFeatureEyesDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на высота головы.
        /// </summary>
        public static string RasterizationFaceFeatureHeight {
            get {
                return ResourceManager.GetString("RasterizationFaceFeatureHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота головы (скелетная)_.
        /// </summary>
        public static string RasterizationFaceFeatureHeightSkeleton {
            get {
                return ResourceManager.GetString("RasterizationFaceFeatureHeightSkeleton", resourceCulture);
            }
        }
        
        public static string RasterizationFaceFeatureNone {
            get {
                return ResourceManager.GetString("RasterizationFaceFeatureNone", resourceCulture);
            }
        }
        
        public static string RasterizationFaceFeatureWidth {
            get {
                return ResourceManager.GetString("RasterizationFaceFeatureWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина головы (скелетная).
        /// </summary>
        public static string RasterizationFaceFeatureWidthSkeleton {
            get {
                return ResourceManager.GetString("RasterizationFaceFeatureWidthSkeleton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка данного спрайта может сделать проект не применимым для генерации с применением скелетной аннотации лица!.
        /// </summary>
        public static string RasterizationInsertionWarning {
            get {
                return ResourceManager.GetString("RasterizationInsertionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить растеризацию.
        /// </summary>
        public static string RasterizationManagerForm_AddRasterization {
            get {
                return ResourceManager.GetString("RasterizationManagerForm_AddRasterization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Найденные растеризации.
        /// </summary>
        public static string RasterizationManagerForm_FoundRasterizations {
            get {
                return ResourceManager.GetString("RasterizationManagerForm_FoundRasterizations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открыть редактор методов.
        /// </summary>
        public static string RasterizationManagerForm_OpenMethodsEditor {
            get {
                return ResourceManager.GetString("RasterizationManagerForm_OpenMethodsEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойства.
        /// </summary>
        public static string RasterizationManagerForm_Properties {
            get {
                return ResourceManager.GetString("RasterizationManagerForm_Properties", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returned unformatted; the caller fills any placeholders the text contains.
        /// </summary>
        public static string RasterizationManagerForm_RasterizationOfASpriteFmt1 {
            get {
                return ResourceManager.GetString("RasterizationManagerForm_RasterizationOfASpriteFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изображения пользователя.
        /// </summary>
        public static string RasterizationManagerForm_UserImages {
            get {
                return ResourceManager.GetString("RasterizationManagerForm_UserImages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В буфере обмена ничего нет.
        /// </summary>
        public static string RasterizationManagerFormCBNoRasterizations {
            get {
                return ResourceManager.GetString("RasterizationManagerFormCBNoRasterizations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается вставить растеризацию из буфера обмена.
        /// Скорее всего это не растеризация.
        /// Exception type = {0}.
        /// Exception message = {1}.
        ///.
        /// </summary>
        public static string RasterizationManagerFormCBPasteErrorFmt1 {
            // The summary above shows two placeholders, {0} for the exception type and {1} for its
            // message. The text is returned unformatted, and a string.Format call over it with
            // fewer than two arguments throws a FormatException.
            get {
                return ResourceManager.GetString("RasterizationManagerFormCBPasteErrorFmt1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно перенести растеризацию в данный редактор.
        /// 
        ///Исключительная ситуация при получении спрайта источника: Exception type = {0}.
        /// Exception message = {1}.
        ///.
        /// </summary>
        public static string RasterizationManagerFormCBSpriteChangedFmt1 {
            // Same shape as the paste error text: {0} takes the exception type and {1} its
            // message, so callers must pass both when formatting.
            get {
                return ResourceManager.GetString("RasterizationManagerFormCBSpriteChangedFmt1", resourceCulture);
            }
        }
        
        public static string RasterizationsEditor {
            get {
                return ResourceManager.GetString("RasterizationsEditor", resourceCulture);
            }
        }
        
        public static string RecentProjects {
            get {
                return ResourceManager.GetString("RecentProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбросить.
        /// </summary>
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работа с документом была прервана!.
        /// </summary>
        public static string RestoreDocumentCanceled {
            get {
                return ResourceManager.GetString("RestoreDocumentCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продолжить без PSD.
        /// </summary>
        public static string RestoreDocumentFormContinueWithoutPsd {
            get {
                return ResourceManager.GetString("RestoreDocumentFormContinueWithoutPsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продолжить.
        /// </summary>
        public static string RestoreDocumentFormContinueWithPsd {
            get {
                return ResourceManager.GetString("RestoreDocumentFormContinueWithPsd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный документ не связан с каким либо проектом.
        ///Продолжить без PSD?.
        /// </summary>
        public static string RestoreDocumentFormDescription {
            // The text spans two lines, so the returned value carries a line break. It fits a
            // multi-line label or message box better than a one-line caption.
            get {
                return ResourceManager.GetString("RestoreDocumentFormDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на У документа нет родительского PSD.
        ///Продолжить без PSD?.
        /// </summary>
        public static string RestoreDocumentFormDescriptionNoPsd {
            // Two-line text like RestoreDocumentFormDescription; the embedded line break is part
            // of the value.
            get {
                return ResourceManager.GetString("RestoreDocumentFormDescriptionNoPsd", resourceCulture);
            }
        }
        
        /// <summary>
        /// The link and the text shown for it are separate entries, looked up independently.
        /// Translating the text leaves the link as it is, and the reverse also holds.
        /// </summary>
        public static string RestoreDocumentFormFaqLink {
            get {
                return ResourceManager.GetString("RestoreDocumentFormFaqLink", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with RestoreDocumentFormFaqLink; both must exist in each culture for the caption
        /// and its target to match.
        /// </summary>
        public static string RestoreDocumentFormFaqLinkText {
            get {
                return ResourceManager.GetString("RestoreDocumentFormFaqLinkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный PSD не соответствует принятому формату, не будет показана детальная информация об окнах.
        ///Для получения дополнительной информации обратитесь к документации:.
        /// </summary>
        public static string RestoreDocumentFormInvalidPsdFormat {
            // The value holds a line break between its two sentences; a one-line control shows
            // only part of it.
            get {
                return ResourceManager.GetString("RestoreDocumentFormInvalidPsdFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный файл не является PSD документом. По данному PSD невозможно будет открыть окна просмотра файлов спрайтов, и невозможно запускать генерацию из окон просмотра спрайтов. За подробностями обратитесь к документации:.
        /// </summary>
        public static string RestoreDocumentFormNotPsdFile {
            get {
                return ResourceManager.GetString("RestoreDocumentFormNotPsdFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При необходимости можно воспользоваться функцией &quot;Дополнительные параметры&quot; -&gt; &quot;Перепривязать документ к новому проекту через парсинг&quot; (динамические окна будут потеряны).
        /// </summary>
        public static string RestoreDocumentFormReparseWarning {
            // The &quot; and &gt; in the summary are XML escapes of the doc comment. The text
            // itself holds plain quotation marks and a ">" sign.
            get {
                return ResourceManager.GetString("RestoreDocumentFormReparseWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор PSD.
        /// </summary>
        public static string RestoreDocumentFormSelectPsdTitle {
            get {
                return ResourceManager.GetString("RestoreDocumentFormSelectPsdTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Привязать PSD.
        /// </summary>
        public static string RestoreDocumentFormTitle {
            get {
                return ResourceManager.GetString("RestoreDocumentFormTitle", resourceCulture);
            }
        }
        
        public static string ResultExporterDesc {
            get {
                return ResourceManager.GetString("ResultExporterDesc", resourceCulture);
            }
        }
        
        public static string SelectDir {
            get {
                return ResourceManager.GetString("SelectDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный диапазон:.
        /// </summary>
        public static string SelectedRange {
            get {
                return ResourceManager.GetString("SelectedRange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать слой в Photoshop.
        /// </summary>
        public static string SelectLayerInPhotoshop {
            get {
                return ResourceManager.GetString("SelectLayerInPhotoshop", resourceCulture);
            }
        }
        
        public static string SetFavoritesDir {
            get {
                return ResourceManager.GetString("SetFavoritesDir", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим обработки по умолчанию.
        /// </summary>
        public static string SettingsFormDefaultProcessingModeGroup {
            get {
                return ResourceManager.GetString("SettingsFormDefaultProcessingModeGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данное значение будет использоваться только при создании проекта, и не будет влиять на существубщие проекты.
        /// </summary>
        public static string SettingsFormDefaultProcessingModeInfo {
            get {
                return ResourceManager.GetString("SettingsFormDefaultProcessingModeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Локально.
        /// </summary>
        public static string SettingsFormDefaultProcessingModeLocal {
            get {
                return ResourceManager.GetString("SettingsFormDefaultProcessingModeLocal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На сервере.
        /// </summary>
        public static string SettingsFormDefaultProcessingModeServer {
            get {
                return ResourceManager.GetString("SettingsFormDefaultProcessingModeServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше не показывать это сообщение.
        /// </summary>
        public static string SettingsFormDoNotShowDetectorSettingsWarning {
            get {
                return ResourceManager.GetString("SettingsFormDoNotShowDetectorSettingsWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Больше не показывать это окно.
        /// </summary>
        public static string SettingsFormDoNotShowGreetingsDialog {
            get {
                return ResourceManager.GetString("SettingsFormDoNotShowGreetingsDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коэффициент масштабирования.
        /// </summary>
        public static string SettingsFormFixZoomMode {
            get {
                return ResourceManager.GetString("SettingsFormFixZoomMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Масштабирование фиксируется наименьшим масштабом, при котором все окна, которые пользователь пытался увидеть, помещаются в область просмотра целиком (не влияет на масштабирование результатов). Применяется при создании проекта, и не влияет на режим масштабирования существующих проектов.
        /// </summary>
        public static string SettingsFormFixZoomModeTooltip {
            get {
                return ResourceManager.GetString("SettingsFormFixZoomModeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие.
        /// </summary>
        public static string SettingsFormGeneralLabel {
            get {
                return ResourceManager.GetString("SettingsFormGeneralLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо задать значение для сервера обработки.
        /// </summary>
        public static string SettingsFormInvalidProcessingHost {
            get {
                return ResourceManager.GetString("SettingsFormInvalidProcessingHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимальное количество сгенерированных окон за одну итерацию.
        /// </summary>
        public static string SettingsFormMaxWorkersLabel {
            get {
                return ResourceManager.GetString("SettingsFormMaxWorkersLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автоматически определить по числу ядер / студий Photoshop.
        /// </summary>
        public static string SettingsFormMaxWorkersRadioCPU {
            get {
                return ResourceManager.GetString("SettingsFormMaxWorkersRadioCPU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиксированное значение.
        /// </summary>
        public static string SettingsFormMaxWorkersRadioManual {
            get {
                return ResourceManager.GetString("SettingsFormMaxWorkersRadioManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервер обработки.
        /// </summary>
        public static string SettingsFormProcessingServerHeader {
            get {
                return ResourceManager.GetString("SettingsFormProcessingServerHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ремоут процессинг.
        /// </summary>
        public static string SettingsFormRPGroupBoxText {
            get {
                return ResourceManager.GetString("SettingsFormRPGroupBoxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка.
        /// </summary>
        public static string SettingsFormRPProcessingLabel {
            // Shares its text with SettingsFormTabProcessing but has its own key, so the two can
            // differ per culture.
            get {
                return ResourceManager.GetString("SettingsFormRPProcessingLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервер заливки шаблонов.
        /// </summary>
        public static string SettingsFormRPTemplateUploadLabel {
            get {
                return ResourceManager.GetString("SettingsFormRPTemplateUploadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервер заливки тестовых фотографий.
        /// </summary>
        public static string SettingsFormRPTestPhotoUploadLabel {
            get {
                return ResourceManager.GetString("SettingsFormRPTestPhotoUploadLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка.
        /// </summary>
        public static string SettingsFormTabProcessing {
            // In the culture shown this holds the same text as SettingsFormRPProcessingLabel, but
            // it is a separate key. Each can be translated on its own, and editing one leaves the
            // other unchanged.
            get {
                return ResourceManager.GetString("SettingsFormTabProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки.
        /// </summary>
        public static string SettingsFormTitle {
            get {
                return ResourceManager.GetString("SettingsFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный для обработки сервер недоступен. Продолжить запись?.
        /// </summary>
        public static string SettingsFormUnavailableTestServerContinueuQuestion {
            // The key repeats the member name letter for letter, "Continueu" included. Respelling
            // the key, or only the resource entry, separates this property from its text.
            get {
                return ResourceManager.GetString("SettingsFormUnavailableTestServerContinueuQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать по умолчанию.
        /// </summary>
        public static string SettingsFormUseDefaultProductionProcessingServer {
            get {
                return ResourceManager.GetString("SettingsFormUseDefaultProductionProcessingServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать заданный для разработки сервер.
        /// </summary>
        public static string SettingsFormUseSpecifiedTestProcessingServer {
            get {
                return ResourceManager.GetString("SettingsFormUseSpecifiedTestProcessingServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включен зум и прокрутка мышью.
        /// </summary>
        public static string SettingsFormZoomEnabled {
            get {
                return ResourceManager.GetString("SettingsFormZoomEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Зум и прокрутка будут временно отключены для спрайтов, для которых это невозможно сделать с применением растеризаций, динамически загружаемых с сервера StageEngine. Создание новых проектов будет возможно, только если станет возможно выполнять обработку и генерацию без применения этих растеризаций..
        /// </summary>
        public static string SettingsFormZoomTooltip {
            get {
                return ResourceManager.GetString("SettingsFormZoomTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запуск локального JSX-скрпита.
        /// </summary>
        public static string SettingsJsxHostProgressIndicatorTitle {
            get {
                return ResourceManager.GetString("SettingsJsxHostProgressIndicatorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Просмотр графа зависимостей.
        /// </summary>
        public static string ShowDependencyGraph {
            get {
                return ResourceManager.GetString("ShowDependencyGraph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать графическое представление зависимостей между масками.
        /// </summary>
        public static string ShowGraphicalRepresentationOfMasksDependencies {
            get {
                return ResourceManager.GetString("ShowGraphicalRepresentationOfMasksDependencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска сетки, используемая для указания мест, которые скины должны рисовать поверх.
        /// </summary>
        public static string SketchNeuroMaskDescription {
            get {
                return ResourceManager.GetString("SketchNeuroMaskDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заполнить дыры в маске.
        /// </summary>
        public static string SkinAdditionalSettingsFillHoles {
            get {
                return ResourceManager.GetString("SkinAdditionalSettingsFillHoles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (активно, если отмечено &quot;назначать маску автоматически&quot;).
        /// </summary>
        public static string SkinAdditionalSettingsFillHolesDesc {
            // The &quot; marks in the summary are XML escapes; the stored text holds ordinary
            // quotation marks.
            get {
                return ResourceManager.GetString("SkinAdditionalSettingsFillHolesDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При генерации свести маску в PSD.
        /// </summary>
        public static string SkinAdditionalSettingsUploadMask {
            get {
                return ResourceManager.GetString("SkinAdditionalSettingsUploadMask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на (по умолчанию мержится версия слоя без пост-обработки в Photoshop, для того, чтобы соответствовать поведению скелетной сетки).
        /// </summary>
        public static string SkinAdditionalSettingsUploadMaskDesc {
            get {
                return ResourceManager.GetString("SkinAdditionalSettingsUploadMaskDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска белками и меняется только в тех точках, где меняются глаза.
        /// </summary>
        public static string SkinMaskDescription {
            get {
                return ResourceManager.GetString("SkinMaskDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска альфа-канала: если покрывает область неба, то значение белым, иначе черным (оттенки серого фактически считаются как непрозрачность маски).
        /// </summary>
        public static string SkyMaskDescription {
            get {
                return ResourceManager.GetString("SkyMaskDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные смарт объекты не могут быть отредактированы, так как они заблокированны.
        /// </summary>
        public static string SmartObjectEditorCanTEditLockedSmartObject {
            get {
                return ResourceManager.GetString("SmartObjectEditorCanTEditLockedSmartObject", resourceCulture);
            }
        }
        
        public static string SmartObjectEditorEx {
            get {
                return ResourceManager.GetString("SmartObjectEditorEx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Маска повторяет белками и меняется только в тех точках, где меняются лицевые элементы.
        /// </summary>
        public static string SpecialFaceMaskDescription {
            get {
                return ResourceManager.GetString("SpecialFaceMaskDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Готов.
        /// </summary>
        public static string SplashScreenDefaultStatus {
            get {
                return ResourceManager.GetString("SplashScreenDefaultStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на PhotoInstaller.
        /// </summary>
        public static string SplashScreenProductName {
            get {
                return ResourceManager.GetString("SplashScreenProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка данных.
        /// </summary>
        public static string SplashScreenTitle {
            get {
                return ResourceManager.GetString("SplashScreenTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Такой источник пути существует уже в проекте. Задать?.
        /// </summary>
        public static string SplitDlgMBPathAlreadyUsed {
            get {
                return ResourceManager.GetString("SplitDlgMBPathAlreadyUsed", resourceCulture);
            }
        }
        
        public static string SplitFormButtonBrowse {
            get {
                return ResourceManager.GetString("SplitFormButtonBrowse", resourceCulture);
            }
        }
        
        public static string SplitFormLabelPathNotSet {
            get {
                return ResourceManager.GetString("SplitFormLabelPathNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исходный PSD проекта:.
        /// </summary>
        public static string SplitFormSourceFile {
            get {
                return ResourceManager.GetString("SplitFormSourceFile", resourceCulture);
            }
        }
        
        public static string SplitFormTitle {
            get {
                return ResourceManager.GetString("SplitFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Corpus.
        /// </summary>
        public static string SpriteEditor_GetPredefinedSkeletonPositions_Corpus {
            // The text shown for this culture is the untranslated word itself, not a Russian
            // rendering. It is still a separate resource and can differ in other cultures.
            get {
                return ResourceManager.GetString("SpriteEditor_GetPredefinedSkeletonPositions_Corpus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Forearm.
        /// </summary>
        public static string SpriteEditor_GetPredefinedSkeletonPositions_Forearm {
            get {
                return ResourceManager.GetString("SpriteEditor_GetPredefinedSkeletonPositions_Forearm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на On_neck.
        /// </summary>
        public static string SpriteEditor_GetPredefinedSkeletonPositions_OnNeck {
            // As with Corpus and Forearm, the text shown is the bare word with its underscore,
            // kept as it stands in the resource.
            get {
                return ResourceManager.GetString("SpriteEditor_GetPredefinedSkeletonPositions_OnNeck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно указать более одной подмены для разных состояний одного стикера: стикер с именем {0} был определен, как подмена для нескольких состояния StageEngine.
        /// </summary>
        public static string SpriteEditorDisabledSticker {
            // The text carries a {0} slot for the sticker name. Nothing here fills it; the caller
            // formats it with the name.
            get {
                return ResourceManager.GetString("SpriteEditorDisabledSticker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фильтрация объектов и обработка ошибок.
        /// </summary>
        public static string SpriteEditorForm_LocalizeComponent_ObjectsFilterAndErrorHandling {
            get {
                return ResourceManager.GetString("SpriteEditorForm_LocalizeComponent_ObjectsFilterAndErrorHandling", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позиционирование по морде животного.
        /// </summary>
        public static string SpriteEditorForm_LocalizeComponent_PositioningByTheAnimalFace {
            get {
                return ResourceManager.GetString("SpriteEditorForm_LocalizeComponent_PositioningByTheAnimalFace", resourceCulture);
            }
        }
    }
}
