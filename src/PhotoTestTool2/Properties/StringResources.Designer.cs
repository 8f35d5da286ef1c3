namespace PhotoTestTool2.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ресурсов (.resx) и перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class StringResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal StringResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PhotoTestTool2.Properties.StringResources", typeof(StringResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AboutFormAbout {
            get {
                return ResourceManager.GetString("AboutFormAbout", resourceCulture);
            }
        }
        
        public static string AboutFormCompanyName {
            get {
                return ResourceManager.GetString("AboutFormCompanyName", resourceCulture);
            }
        }
        
        public static string AboutFormCopyright {
            get {
                return ResourceManager.GetString("AboutFormCopyright", resourceCulture);
            }
        }
        
        public static string AboutFormDescription {
            get {
                return ResourceManager.GetString("AboutFormDescription", resourceCulture);
            }
        }
        
        public static string AboutFormProductName {
            get {
                return ResourceManager.GetString("AboutFormProductName", resourceCulture);
            }
        }
        
        public static string AboutFormVersion {
            get {
                return ResourceManager.GetString("AboutFormVersion", resourceCulture);
            }
        }
        
        public static string AccumulatedErrorsDivider {
            get {
                return ResourceManager.GetString("AccumulatedErrorsDivider", resourceCulture);
            }
        }
        
        public static string BankTemplateExDocAlreadyExistsFmt1 {
            get {
                return ResourceManager.GetString("BankTemplateExDocAlreadyExistsFmt1", resourceCulture);
            }
        }
        
        public static string BankTemplateExUnsupportedOrientationFmt1 {
            get {
                return ResourceManager.GetString("BankTemplateExUnsupportedOrientationFmt1", resourceCulture);
            }
        }
        
        public static string BankTemplateExUnsupportedProjectTypeFmt1 {
            get {
                return ResourceManager.GetString("BankTemplateExUnsupportedProjectTypeFmt1", resourceCulture);
            }
        }
        
        public static string BlankTemplateCanBeDeleted {
            get {
                return ResourceManager.GetString("BlankTemplateCanBeDeleted", resourceCulture);
            }
        }
        
        public static string BlankTemplateCropped {
            get {
                return ResourceManager.GetString("BlankTemplateCropped", resourceCulture);
            }
        }
        
        public static string BlankTemplateDontDelete {
            get {
                return ResourceManager.GetString("BlankTemplateDontDelete", resourceCulture);
            }
        }
        
        public static string BlankTemplatePutHere {
            get {
                return ResourceManager.GetString("BlankTemplatePutHere", resourceCulture);
            }
        }
        
        public static string BorderSmoothModeOffDesc {
            get {
                return ResourceManager.GetString("BorderSmoothModeOffDesc", resourceCulture);
            }
        }
        
        public static string BorderSmoothModeSmoothAndFillDesc {
            get {
                return ResourceManager.GetString("BorderSmoothModeSmoothAndFillDesc", resourceCulture);
            }
        }
        
        public static string BorderSmoothModeSmoothDesc {
            get {
                return ResourceManager.GetString("BorderSmoothModeSmoothDesc", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string ButtonCancel {
            get {
                return ResourceManager.GetString("ButtonCancel", resourceCulture);
            }
        }
        
        public static string ButtonFit {
            get {
                return ResourceManager.GetString("ButtonFit", resourceCulture);
            }
        }
        
        public static string ButtonNo {
            get {
                return ResourceManager.GetString("ButtonNo", resourceCulture);
            }
        }
        
        public static string ButtonYes {
            get {
                return ResourceManager.GetString("ButtonYes", resourceCulture);
            }
        }
        
        public static string CanceledByUserErrorMessage {
            get {
                return ResourceManager.GetString("CanceledByUserErrorMessage", resourceCulture);
            }
        }
        
        public static string CantCancelErrorMessage {
            get {
                return ResourceManager.GetString("CantCancelErrorMessage", resourceCulture);
            }
        }
        
        public static string CantParseValueF {
            get {
                return ResourceManager.GetString("CantParseValueF", resourceCulture);
            }
        }
        
        public static string CanTSelectLayer {
            get {
                return ResourceManager.GetString("CanTSelectLayer", resourceCulture);
            }
        }
        
        public static string Click2EditPlaceholder {
            get {
                return ResourceManager.GetString("Click2EditPlaceholder", resourceCulture);
            }
        }
        
        public static string CollectionEditor_AddOpacity {
            get {
                return ResourceManager.GetString("CollectionEditor_AddOpacity", resourceCulture);
            }
        }
        
        public static string CollectionEditorForm_InsertItems_CanTInsert {
            get {
                return ResourceManager.GetString("CollectionEditorForm_InsertItems_CanTInsert", resourceCulture);
            }
        }
        
        public static string CollectionEditorForm_PreparingDocumention {
            get {
                return ResourceManager.GetString("CollectionEditorForm_PreparingDocumention", resourceCulture);
            }
        }
        
        public static string CollectionEditorForm_ThereIsNoItemsInList {
            get {
                return ResourceManager.GetString("CollectionEditorForm_ThereIsNoItemsInList", resourceCulture);
            }
        }
        
        public static string CollectionEditorFormDocumentation {
            get {
                return ResourceManager.GetString("CollectionEditorFormDocumentation", resourceCulture);
            }
        }
        
        public static string CollectionEditorFormFilters {
            get {
                return ResourceManager.GetString("CollectionEditorFormFilters", resourceCulture);
            }
        }
        
        public static string CollectionEditorFormParameters {
            get {
                return ResourceManager.GetString("CollectionEditorFormParameters", resourceCulture);
            }
        }
        
        public static string CollectionEditorFormWithPreviewCreatePreviewControlModeLabelText {
            get {
                return ResourceManager.GetString("CollectionEditorFormWithPreviewCreatePreviewControlModeLabelText", resourceCulture);
            }
        }
        
        public static string CollectionEditorFormWithPreviewCreatePreviewControlRadioAllText {
            get {
                return ResourceManager.GetString("CollectionEditorFormWithPreviewCreatePreviewControlRadioAllText", resourceCulture);
            }
        }
        
        public static string CollectionEditorFormWithPreviewCreatePreviewControlRadioCurrentText {
            get {
                return ResourceManager.GetString("CollectionEditorFormWithPreviewCreatePreviewControlRadioCurrentText", resourceCulture);
            }
        }
        
        public static string ColorCorrection {
            get {
                return ResourceManager.GetString("ColorCorrection", resourceCulture);
            }
        }
        
        public static string ColorCorrectionDesc {
            get {
                return ResourceManager.GetString("ColorCorrectionDesc", resourceCulture);
            }
        }
        
        public static string ColorPolicyConvertDesc {
            get {
                return ResourceManager.GetString("ColorPolicyConvertDesc", resourceCulture);
            }
        }
        
        public static string ColorPolicyOffDesc {
            get {
                return ResourceManager.GetString("ColorPolicyOffDesc", resourceCulture);
            }
        }
        
        public static string ColorPolicyPreserveDesc {
            get {
                return ResourceManager.GetString("ColorPolicyPreserveDesc", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_LeftBound {
            get {
                return ResourceManager.GetString("ColorRangeEditor_LeftBound", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_LeftThreshold {
            get {
                return ResourceManager.GetString("ColorRangeEditor_LeftThreshold", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_MergedResult {
            get {
                return ResourceManager.GetString("ColorRangeEditor_MergedResult", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_NubsTooltip {
            get {
                return ResourceManager.GetString("ColorRangeEditor_NubsTooltip", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_OverlapErrorFmt2 {
            get {
                return ResourceManager.GetString("ColorRangeEditor_OverlapErrorFmt2", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_RightBound {
            get {
                return ResourceManager.GetString("ColorRangeEditor_RightBound", resourceCulture);
            }
        }
        
        public static string ColorRangeEditor_RightThreshold {
            get {
                return ResourceManager.GetString("ColorRangeEditor_RightThreshold", resourceCulture);
            }
        }
        
        public static string ColorRangeEditorName {
            get {
                return ResourceManager.GetString("ColorRangeEditorName", resourceCulture);
            }
        }
        
        public static string Colors {
            get {
                return ResourceManager.GetString("Colors", resourceCulture);
            }
        }
        
        public static string ColorTransferInsertionWarningFmt {
            get {
                return ResourceManager.GetString("ColorTransferInsertionWarningFmt", resourceCulture);
            }
        }
        
        public static string CompilerPrepareColorTransferMasksCantGenerateMaskFmt {
            get {
                return ResourceManager.GetString("CompilerPrepareColorTransferMasksCantGenerateMaskFmt", resourceCulture);
            }
        }
        
        public static string CompilerPrepareColorTransferMasksCantGenerateMaskShortFmt {
            get {
                return ResourceManager.GetString("CompilerPrepareColorTransferMasksCantGenerateMaskShortFmt", resourceCulture);
            }
        }
        
        public static string ConverterAlreadyRegistred2F {
            get {
                return ResourceManager.GetString("ConverterAlreadyRegistred2F", resourceCulture);
            }
        }
        
        public static string ConverterParseErrorFmt {
            get {
                return ResourceManager.GetString("ConverterParseErrorFmt", resourceCulture);
            }
        }
        
        public static string ConverterParseTypeMismatchErrorFmt {
            get {
                return ResourceManager.GetString("ConverterParseTypeMismatchErrorFmt", resourceCulture);
            }
        }
        
        public static string ConvertersCantFindStartEndSymbols3F {
            get {
                return ResourceManager.GetString("ConvertersCantFindStartEndSymbols3F", resourceCulture);
            }
        }
        
        public static string ConvertersEmptyListOccurs2F {
            get {
                return ResourceManager.GetString("ConvertersEmptyListOccurs2F", resourceCulture);
            }
        }
        
        public static string ConverterSerializationErrorFmt {
            get {
                return ResourceManager.GetString("ConverterSerializationErrorFmt", resourceCulture);
            }
        }
        
        public static string ConvertersFormatExceptionGeneral3F {
            get {
                return ResourceManager.GetString("ConvertersFormatExceptionGeneral3F", resourceCulture);
            }
        }
        
        public static string ConvertersInvalidFormatCharExpectedCount4F {
            get {
                return ResourceManager.GetString("ConvertersInvalidFormatCharExpectedCount4F", resourceCulture);
            }
        }
        
        public static string ConvertersNamesMissmatch2F {
            get {
                return ResourceManager.GetString("ConvertersNamesMissmatch2F", resourceCulture);
            }
        }
        
        public static string ConvertersNotImplemented3F {
            get {
                return ResourceManager.GetString("ConvertersNotImplemented3F", resourceCulture);
            }
        }
        
        public static string ConvertersTypeAlreadyRegistred {
            get {
                return ResourceManager.GetString("ConvertersTypeAlreadyRegistred", resourceCulture);
            }
        }
        
        public static string ConvertersTypeErrorExpectedButActual3F {
            get {
                return ResourceManager.GetString("ConvertersTypeErrorExpectedButActual3F", resourceCulture);
            }
        }
        
        public static string ConvertersUnableConvertValue2F {
            get {
                return ResourceManager.GetString("ConvertersUnableConvertValue2F", resourceCulture);
            }
        }
        
        public static string ConvertUserImageTypeDispalcementMapAndFixedRatioAreUnsupportedMessage {
            get {
                return ResourceManager.GetString("ConvertUserImageTypeDispalcementMapAndFixedRatioAreUnsupportedMessage", resourceCulture);
            }
        }
        
        public static string CopyToMenuItemTitle {
            get {
                return ResourceManager.GetString("CopyToMenuItemTitle", resourceCulture);
            }
        }
        
        public static string CreateProject {
            get {
                return ResourceManager.GetString("CreateProject", resourceCulture);
            }
        }
        
        public static string CustomUIFilterByOrientation {
            get {
                return ResourceManager.GetString("CustomUIFilterByOrientation", resourceCulture);
            }
        }
        
        public static string CustomUIPreviewControlUpdatePreviewProcessingText {
            get {
                return ResourceManager.GetString("CustomUIPreviewControlUpdatePreviewProcessingText", resourceCulture);
            }
        }
        
        public static string CustomUIVerticalTextDesc {
            get {
                return ResourceManager.GetString("CustomUIVerticalTextDesc", resourceCulture);
            }
        }
        
        public static string DebugExFriedlyNameColisionFmt1 {
            get {
                return ResourceManager.GetString("DebugExFriedlyNameColisionFmt1", resourceCulture);
            }
        }
        
        public static string DependencyGraphLegendCurrentLayer {
            get {
                return ResourceManager.GetString("DependencyGraphLegendCurrentLayer", resourceCulture);
            }
        }
        
        public static string DependencyGraphLegendDynamicPosition {
            get {
                return ResourceManager.GetString("DependencyGraphLegendDynamicPosition", resourceCulture);
            }
        }
        
        public static string DependencyGraphLegendDynamicPositionCyclic {
            get {
                return ResourceManager.GetString("DependencyGraphLegendDynamicPositionCyclic", resourceCulture);
            }
        }
        
        public static string DependencyGraphLegendIndependentLayer {
            get {
                return ResourceManager.GetString("DependencyGraphLegendIndependentLayer", resourceCulture);
            }
        }
        
        public static string DescriptorUtilsExMiisingKeyFmt1 {
            get {
                return ResourceManager.GetString("DescriptorUtilsExMiisingKeyFmt1", resourceCulture);
            }
        }
        
        public static string DescriptorUtilsExWrongObjectTypeAtIndexFmt3 {
            get {
                return ResourceManager.GetString("DescriptorUtilsExWrongObjectTypeAtIndexFmt3", resourceCulture);
            }
        }
        
        public static string DescriptorUtilsExWrongObjectTypeFmt3 {
            get {
                return ResourceManager.GetString("DescriptorUtilsExWrongObjectTypeFmt3", resourceCulture);
            }
        }
        
        public static string DescriptorUtilsExWrongValueTypeAtIndexFmt3 {
            get {
                return ResourceManager.GetString("DescriptorUtilsExWrongValueTypeAtIndexFmt3", resourceCulture);
            }
        }
        
        public static string DescriptorUtilsExWrongValueTypeFmt3 {
            get {
                return ResourceManager.GetString("DescriptorUtilsExWrongValueTypeFmt3", resourceCulture);
            }
        }
        
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        public static string DisplacementMapStateDisabled {
            get {
                return ResourceManager.GetString("DisplacementMapStateDisabled", resourceCulture);
            }
        }
        
        public static string DisplacementMapStateDisplayName {
            get {
                return ResourceManager.GetString("DisplacementMapStateDisplayName", resourceCulture);
            }
        }
        
        public static string DisplacementMapStateEnabled {
            get {
                return ResourceManager.GetString("DisplacementMapStateEnabled", resourceCulture);
            }
        }
        
        public static string DisplayedDocInfoCloudDocNotSupported {
            get {
                return ResourceManager.GetString("DisplayedDocInfoCloudDocNotSupported", resourceCulture);
            }
        }
        
        public static string DlgCommonsRangeErrorFmt2 {
            get {
                return ResourceManager.GetString("DlgCommonsRangeErrorFmt2", resourceCulture);
            }
        }
        
        public static string DMExportExWrongDocModeFmt1 {
            get {
                return ResourceManager.GetString("DMExportExWrongDocModeFmt1", resourceCulture);
            }
        }
        
        public static string DMExportExWrongLayerTypeFmt1 {
            get {
                return ResourceManager.GetString("DMExportExWrongLayerTypeFmt1", resourceCulture);
            }
        }
        
        public static string DoNotShowAgain {
            get {
                return ResourceManager.GetString("DoNotShowAgain", resourceCulture);
            }
        }
        
        public static string DressMaskDescription {
            get {
                return ResourceManager.GetString("DressMaskDescription", resourceCulture);
            }
        }
        
        public static string DynamicMaskControlsEditorTitle {
            get {
                return ResourceManager.GetString("DynamicMaskControlsEditorTitle", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionEditorWarningDontShowAgain {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionEditorWarningDontShowAgain", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionEditorWarningMessage {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionEditorWarningMessage", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionEditorWarningTitle {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionEditorWarningTitle", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorForm_NoSettingsForLocalMask {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorForm_NoSettingsForLocalMask", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorForm_NoSettingsForStickerMask {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorForm_NoSettingsForStickerMask", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorFormAnnotation1 {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorFormAnnotation1", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorFormCaption {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorFormCaption", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorFormFaceLabel {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorFormFaceLabel", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorFormFigureLabel {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorFormFigureLabel", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorFormGreenMarkTooltip {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorFormGreenMarkTooltip", resourceCulture);
            }
        }
        
        public static string DynamicMaskDetectionUIEditorFormHelpLinkText {
            get {
                return ResourceManager.GetString("DynamicMaskDetectionUIEditorFormHelpLinkText", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorAnnotation1 {
            get {
                return ResourceManager.GetString("DynamicMaskEditorAnnotation1", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorAnnotation2 {
            get {
                return ResourceManager.GetString("DynamicMaskEditorAnnotation2", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorAnnotationHelpLink {
            get {
                return ResourceManager.GetString("DynamicMaskEditorAnnotationHelpLink", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorBlendModeColumnHeader {
            get {
                return ResourceManager.GetString("DynamicMaskEditorBlendModeColumnHeader", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorCaption {
            get {
                return ResourceManager.GetString("DynamicMaskEditorCaption", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorDuplicate {
            get {
                return ResourceManager.GetString("DynamicMaskEditorDuplicate", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorIgnorePsMask {
            get {
                return ResourceManager.GetString("DynamicMaskEditorIgnorePsMask", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorInvertMaskColumnHeader {
            get {
                return ResourceManager.GetString("DynamicMaskEditorInvertMaskColumnHeader", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorMaskPartsColumnButtonText {
            get {
                return ResourceManager.GetString("DynamicMaskEditorMaskPartsColumnButtonText", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorMaskPartsColumnHeader {
            get {
                return ResourceManager.GetString("DynamicMaskEditorMaskPartsColumnHeader", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorModeDown {
            get {
                return ResourceManager.GetString("DynamicMaskEditorModeDown", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorModeUp {
            get {
                return ResourceManager.GetString("DynamicMaskEditorModeUp", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorNameColumnHeader {
            get {
                return ResourceManager.GetString("DynamicMaskEditorNameColumnHeader", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorNaturalOrderWarningText {
            get {
                return ResourceManager.GetString("DynamicMaskEditorNaturalOrderWarningText", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorPositionTypeText {
            get {
                return ResourceManager.GetString("DynamicMaskEditorPositionTypeText", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorRemove {
            get {
                return ResourceManager.GetString("DynamicMaskEditorRemove", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorRequiredMaskColumnHeader {
            get {
                return ResourceManager.GetString("DynamicMaskEditorRequiredMaskColumnHeader", resourceCulture);
            }
        }
        
        public static string DynamicMaskEditorTypeColumnHeader {
            get {
                return ResourceManager.GetString("DynamicMaskEditorTypeColumnHeader", resourceCulture);
            }
        }
        
        public static string DynamicMaskUIEditorForm_ValidateResult_MaskIssueMessageFmt {
            get {
                return ResourceManager.GetString("DynamicMaskUIEditorForm_ValidateResult_MaskIssueMessageFmt", resourceCulture);
            }
        }
        
        public static string DynamicMaskUIEditorForm_ValidateResult_MaskIssuesText {
            get {
                return ResourceManager.GetString("DynamicMaskUIEditorForm_ValidateResult_MaskIssuesText", resourceCulture);
            }
        }
        
        public static string DynamicMaskUIEditorFormHelpLink {
            get {
                return ResourceManager.GetString("DynamicMaskUIEditorFormHelpLink", resourceCulture);
            }
        }
        
        public static string DynamicMaskUIEditorFormNoFacePartsSpecifedMsg {
            get {
                return ResourceManager.GetString("DynamicMaskUIEditorFormNoFacePartsSpecifedMsg", resourceCulture);
            }
        }
        
        public static string DynamicMaskUIEditorFormPositionHelpLink {
            get {
                return ResourceManager.GetString("DynamicMaskUIEditorFormPositionHelpLink", resourceCulture);
            }
        }
        
        public static string DynamicPositionCyclicMasksDependenciesAllFramesSuffix {
            get {
                return ResourceManager.GetString("DynamicPositionCyclicMasksDependenciesAllFramesSuffix", resourceCulture);
            }
        }
        
        public static string DynamicPositionCyclicMasksDependenciesMessage {
            get {
                return ResourceManager.GetString("DynamicPositionCyclicMasksDependenciesMessage", resourceCulture);
            }
        }
        
        public static string DynamicPositionEditorAnnotation1 {
            get {
                return ResourceManager.GetString("DynamicPositionEditorAnnotation1", resourceCulture);
            }
        }
        
        public static string DynamicPositionEditorAnnotationHelpLink {
            get {
                return ResourceManager.GetString("DynamicPositionEditorAnnotationHelpLink", resourceCulture);
            }
        }
        
        public static string DynamicPositionEditorCaption {
            get {
                return ResourceManager.GetString("DynamicPositionEditorCaption", resourceCulture);
            }
        }
        
        public static string DynamicPositionTypeRotatedDesc {
            get {
                return ResourceManager.GetString("DynamicPositionTypeRotatedDesc", resourceCulture);
            }
        }
        
        public static string DynamicPositionTypeSimpleDesc {
            get {
                return ResourceManager.GetString("DynamicPositionTypeSimpleDesc", resourceCulture);
            }
        }
        
        public static string EditorWithFormExMultipleMethods {
            get {
                return ResourceManager.GetString("EditorWithFormExMultipleMethods", resourceCulture);
            }
        }
        
        public static string EditPlaceholder {
            get {
                return ResourceManager.GetString("EditPlaceholder", resourceCulture);
            }
        }
        
        public static string EditProjectDlg_CloadDocumentUsageAttemptFmt {
            get {
                return ResourceManager.GetString("EditProjectDlg_CloadDocumentUsageAttemptFmt", resourceCulture);
            }
        }
        
        public static string EditProjectDlg_LocalizeComponent_EditPreprocessRulesButtonTitle {
            get {
                return ResourceManager.GetString("EditProjectDlg_LocalizeComponent_EditPreprocessRulesButtonTitle", resourceCulture);
            }
        }
        
        public static string EditProjectDlg_LocalizeComponent_UseAutoresizeTooltipText {
            get {
                return ResourceManager.GetString("EditProjectDlg_LocalizeComponent_UseAutoresizeTooltipText", resourceCulture);
            }
        }
        
        public static string EditProjectDlgAutoresizeLimitErrorMessage {
            get {
                return ResourceManager.GetString("EditProjectDlgAutoresizeLimitErrorMessage", resourceCulture);
            }
        }
        
        public static string EditProjectDlgButtonSave {
            get {
                return ResourceManager.GetString("EditProjectDlgButtonSave", resourceCulture);
            }
        }
        
        public static string EditProjectDlgDetectorVersionColumn {
            get {
                return ResourceManager.GetString("EditProjectDlgDetectorVersionColumn", resourceCulture);
            }
        }
        
        public static string EditProjectDlgPSDDocuments {
            get {
                return ResourceManager.GetString("EditProjectDlgPSDDocuments", resourceCulture);
            }
        }
        
        public static string EditProjectDlgTitle {
            get {
                return ResourceManager.GetString("EditProjectDlgTitle", resourceCulture);
            }
        }
        
        public static string EditRasterization {
            get {
                return ResourceManager.GetString("EditRasterization", resourceCulture);
            }
        }
        
        public static string EmotionError_CantParseDoubleValueFmt {
            get {
                return ResourceManager.GetString("EmotionError_CantParseDoubleValueFmt", resourceCulture);
            }
        }
        
        public static string EmotionError_CantParseModel {
            get {
                return ResourceManager.GetString("EmotionError_CantParseModel", resourceCulture);
            }
        }
        
        public static string EmotionError_CanTParseValuesCount {
            get {
                return ResourceManager.GetString("EmotionError_CanTParseValuesCount", resourceCulture);
            }
        }
        
        public static string EmotionError_EmotionValuesAreMissing {
            get {
                return ResourceManager.GetString("EmotionError_EmotionValuesAreMissing", resourceCulture);
            }
        }
        
        public static string EmotionError_EmotionValuesWereAlreadyParsed {
            get {
                return ResourceManager.GetString("EmotionError_EmotionValuesWereAlreadyParsed", resourceCulture);
            }
        }
        
        public static string EmotionError_FaceAnglesAlreadyParsed {
            get {
                return ResourceManager.GetString("EmotionError_FaceAnglesAlreadyParsed", resourceCulture);
            }
        }
        
        public static string EmotionError_FaceValuesAreMissing {
            get {
                return ResourceManager.GetString("EmotionError_FaceValuesAreMissing", resourceCulture);
            }
        }
        
        public static string EmotionError_FaceValuesWereAlreadyParsed {
            get {
                return ResourceManager.GetString("EmotionError_FaceValuesWereAlreadyParsed", resourceCulture);
            }
        }
        
        public static string EmotionError_InvalidValuesCountFmt2 {
            get {
                return ResourceManager.GetString("EmotionError_InvalidValuesCountFmt2", resourceCulture);
            }
        }
        
        public static string EmotionError_ModelMissing {
            get {
                return ResourceManager.GetString("EmotionError_ModelMissing", resourceCulture);
            }
        }
        
        public static string EmotionError_ModelWereAlreadyParsed {
            get {
                return ResourceManager.GetString("EmotionError_ModelWereAlreadyParsed", resourceCulture);
            }
        }
        
        public static string EmotionsError_InvalidValuesCountFmt2 {
            get {
                return ResourceManager.GetString("EmotionsError_InvalidValuesCountFmt2", resourceCulture);
            }
        }
        
        public static string EmotionsError_InvalidValuesFound {
            get {
                return ResourceManager.GetString("EmotionsError_InvalidValuesFound", resourceCulture);
            }
        }
        
        public static string EmotionValuesUiEditorForm_Localize_EmotionSettingsEditor {
            get {
                return ResourceManager.GetString("EmotionValuesUiEditorForm_Localize_EmotionSettingsEditor", resourceCulture);
            }
        }
        
        public static string EmotionValuesUiEditorForm_Localize_Load {
            get {
                return ResourceManager.GetString("EmotionValuesUiEditorForm_Localize_Load", resourceCulture);
            }
        }
        
        public static string EmotionValuesUiEditorForm_Localize_LoadEmotionSettingsFromCreatedWithSpecialEmotionModelingTool {
            get {
                return ResourceManager.GetString("EmotionValuesUiEditorForm_Localize_LoadEmotionSettingsFromCreatedWithSpecialEmotionMo" +
                        "delingTool", resourceCulture);
            }
        }
        
        public static string EmotionValuesUiEditorForm_Localize_Save {
            get {
                return ResourceManager.GetString("EmotionValuesUiEditorForm_Localize_Save", resourceCulture);
            }
        }
        
        public static string EmotionValuesUiEditorForm_Localize_SaveCurrentSettingsWhichCouldBeLoadedAndModifiedWithSpecialEmotionModelingTool {
            get {
                return ResourceManager.GetString("EmotionValuesUiEditorForm_Localize_SaveCurrentSettingsWhichCouldBeLoadedAndModifiedW" +
                        "ithSpecialEmotionModelingTool", resourceCulture);
            }
        }
        
        public static string EmotionValuesUiEditorForm_ParametersLoaded {
            get {
                return ResourceManager.GetString("EmotionValuesUiEditorForm_ParametersLoaded", resourceCulture);
            }
        }
        
        public static string EmptyAdditionalSettingsInformationText {
            get {
                return ResourceManager.GetString("EmptyAdditionalSettingsInformationText", resourceCulture);
            }
        }
        
        public static string ErrorCanTLoadDataFmt1 {
            get {
                return ResourceManager.GetString("ErrorCanTLoadDataFmt1", resourceCulture);
            }
        }
        
        public static string ErrorUnexpectedEndOfInput {
            get {
                return ResourceManager.GetString("ErrorUnexpectedEndOfInput", resourceCulture);
            }
        }
        
        public static string ErrorUnexpectedLineOfInputFmt1 {
            get {
                return ResourceManager.GetString("ErrorUnexpectedLineOfInputFmt1", resourceCulture);
            }
        }
        
        public static string ExPhotoshopBusy {
            get {
                return ResourceManager.GetString("ExPhotoshopBusy", resourceCulture);
            }
        }
        
        public static string EyesMaskDescription {
            get {
                return ResourceManager.GetString("EyesMaskDescription", resourceCulture);
            }
        }
        
        public static string FaceAdditionalSettingsMaxCount {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsMaxCount", resourceCulture);
            }
        }
        
        public static string FaceAdditionalSettingsMaxCountDesc {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsMaxCountDesc", resourceCulture);
            }
        }
    }
}
