#pragma warning disable 1591

namespace PhotoTestTool2.Properties {

    public partial class StringResources {

        /// <summary>
        /// The getter passes a string literal that matches the property name to
        /// ResourceManager.GetString. Renaming the property in code leaves the key unchanged.
        /// Editing only the literal, however, makes the lookup miss the resource entry, and the
        /// property then returns null instead of text.
        /// </summary>
        public static string FaceAdditionalSettingsMultiFaceCategory {
            get {
                // When resourceCulture is null, GetString resolves against the calling thread's
                // current UI culture at the moment of the call. The returned text can therefore
                // change between two reads if that culture changes. Nothing in this getter caches
                // the result.
                return ResourceManager.GetString("FaceAdditionalSettingsMultiFaceCategory", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResourceManager matches keys case-sensitively unless its IgnoreCase flag is set. This
        /// literal must equal the resource entry's name character for character, including the
        /// spelling Pyramide as written here.
        /// </summary>
        public static string FaceAdditionalSettingsPyramide {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsPyramide", resourceCulture);
            }
        }
        
        /// <summary>
        /// This Desc key is fetched exactly like its sibling above, and the getter links the two in
        /// no way. Each entry must exist in the resources on its own; a missing Desc returns null
        /// even when FaceAdditionalSettingsPyramide resolves.
        /// </summary>
        public static string FaceAdditionalSettingsPyramideDesc {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsPyramideDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// For a specific culture such as fr-CA, GetString tries fr-CA, then fr, then the neutral
        /// resources before returning null. A translation missing only from fr-CA still yields the
        /// French text for this key.
        /// </summary>
        public static string FaceAdditionalSettingsRotateCanvas {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsRotateCanvas", resourceCulture);
            }
        }

        public static string FaceAdditionalSettingsRotateCanvasDesc {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsRotateCanvasDesc", resourceCulture);
            }
        }

        /// <summary>
        /// Being static, the property needs no instance of StringResources. Every read repeats the
        /// lookup, but ResourceManager keeps loaded resource sets between calls, so repeated reads
        /// do not reload the resource data.
        /// </summary>
        public static string FaceAdditionalSettingsUploadMask {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsUploadMask", resourceCulture);
            }
        }

        public static string FaceAdditionalSettingsUploadMaskDesc {
            get {
                return ResourceManager.GetString("FaceAdditionalSettingsUploadMaskDesc", resourceCulture);
            }
        }

        /// <summary>
        /// If no resource set can be found even for the neutral culture, GetString throws
        /// MissingManifestResourceException instead of returning null. A missing entry and missing
        /// resource data therefore fail in different ways at this call.
        /// </summary>
        public static string FaceEditorErrorMassCenterNearMarkerPoint {
            get {
                return ResourceManager.GetString("FaceEditorErrorMassCenterNearMarkerPoint", resourceCulture);
            }
        }

        /// <summary>
        /// The property has only a get accessor, so callers cannot replace the text at run time.
        /// Changing what it returns means editing the resource entry for this key or adding a
        /// culture-specific one.
        /// </summary>
        public static string FaceEditorErrorTwoPointsNeeded {
            get {
                return ResourceManager.GetString("FaceEditorErrorTwoPointsNeeded", resourceCulture);
            }
        }

        /// <summary>
        /// The literal contains PositinoMode exactly as written, while the property below uses
        /// PositionMode. The two keys are distinct, so correcting the spelling in only the code or
        /// only the resource data would make this lookup return null.
        /// </summary>
        public static string FaceEditorForm_LocalizeComponent_PositinoMode_RefinedFacePoints {
            get {
                return ResourceManager.GetString("FaceEditorForm_LocalizeComponent_PositinoMode_RefinedFacePoints", resourceCulture);
            }
        }

        /// <summary>
        /// This key differs from the one above in its middle segment and its last word. Each getter
        /// resolves its own entry, and a change to one does not affect the other.
        /// </summary>
        public static string FaceEditorForm_LocalizeComponent_PositionMode_FacePoints {
            get {
                return ResourceManager.GetString("FaceEditorForm_LocalizeComponent_PositionMode_FacePoints", resourceCulture);
            }
        }

        /// <summary>
        /// Text comes back exactly as stored, with no trimming or escaping by the getter. Any line
        /// breaks or placeholder braces in the entry reach the caller unchanged.
        /// </summary>
        public static string FaceEditorOpacityZeroWarning {
            get {
                return ResourceManager.GetString("FaceEditorOpacityZeroWarning", resourceCulture);
            }
        }

        public static string FaceEditorPredefinedPositionEyesMouth {
            get {
                return ResourceManager.GetString("FaceEditorPredefinedPositionEyesMouth", resourceCulture);
            }
        }

        public static string FaceEditorPredefinedPositionEyesOnly {
            get {
                return ResourceManager.GetString("FaceEditorPredefinedPositionEyesOnly", resourceCulture);
            }
        }

        /// <summary>
        /// A null result from a missing key is passed straight through. A caller that calls a
        /// string method directly on this value gets a NullReferenceException when the entry is
        /// absent.
        /// </summary>
        public static string FaceEditorUnableSaveNoFeaturesSelected {
            get {
                return ResourceManager.GetString("FaceEditorUnableSaveNoFeaturesSelected", resourceCulture);
            }
        }

        /// <summary>
        /// The getter returns raw text and formats nothing; any substitution happens wherever a
        /// caller passes it to string.Format. That call throws ArgumentNullException if this lookup
        /// returned null.
        /// </summary>
        public static string FaceExportErrMultipleSpecialLayersFmt {
            get {
                return ResourceManager.GetString("FaceExportErrMultipleSpecialLayersFmt", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter in this file, the lookup here is fixed to one key. Passing a different
        /// culture for a single read is not possible through this property, only by changing
        /// resourceCulture or the thread's UI culture.
        /// </summary>
        public static string FaceExportErrNoCorrectionColor {
            get {
                return ResourceManager.GetString("FaceExportErrNoCorrectionColor", resourceCulture);
            }
        }

        public static string FaceExportErrWrongCorrectionColor {
            get {
                return ResourceManager.GetString("FaceExportErrWrongCorrectionColor", resourceCulture);
            }
        }

        public static string FaceExportExMissingFaceLayer {
            get {
                return ResourceManager.GetString("FaceExportExMissingFaceLayer", resourceCulture);
            }
        }

        /// <summary>
        /// Fmt2 is part of the key and nothing more; the property counts no arguments. If the
        /// stored text uses placeholder index {2} and a caller supplies two arguments,
        /// string.Format throws FormatException at formatting time, not here.
        /// </summary>
        public static string FaceExportExTooManyFacePointLayersFmt2 {
            get {
                return ResourceManager.GetString("FaceExportExTooManyFacePointLayersFmt2", resourceCulture);
            }
        }

        /// <summary>
        /// The key literal is FaceExportExTooMissingFacePointFmt2 exactly, matching the property
        /// name. Lookups do not tolerate near matches, so the resource entry must carry this same
        /// name.
        /// </summary>
        public static string FaceExportExTooMissingFacePointFmt2 {
            get {
                return ResourceManager.GetString("FaceExportExTooMissingFacePointFmt2", resourceCulture);
            }
        }

        /// <summary>
        /// Whatever the entry holds is returned as plain text; this getter does not validate or
        /// parse it. Any use of the value as a location is decided by the caller.
        /// </summary>
        public static string FaceFormMainHelpLink {
            get {
                return ResourceManager.GetString("FaceFormMainHelpLink", resourceCulture);
            }
        }

        public static string FaceInsertionInsertionWarning {
            get {
                return ResourceManager.GetString("FaceInsertionInsertionWarning", resourceCulture);
            }
        }

        /// <summary>
        /// Mask description keys such as this one, FaceSegmentsMaskDescription,
        /// FigureMaskDescription and the others further down are separate entries. Sharing a word
        /// in their names gives them no shared value.
        /// </summary>
        public static string FaceMaskDescription {
            get {
                return ResourceManager.GetString("FaceMaskDescription", resourceCulture);
            }
        }

        public static string FacePositionEditorTitle {
            get {
                return ResourceManager.GetString("FacePositionEditorTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Neutral-culture text is the final fallback in GetString's search. A key present there
        /// but untranslated elsewhere shows neutral text for any culture instead of null.
        /// </summary>
        public static string FaceRegionUnknownError {
            get {
                return ResourceManager.GetString("FaceRegionUnknownError", resourceCulture);
            }
        }

        /// <summary>
        /// The FaceSegments…Desc getters from here down each resolve their own key. Left and right
        /// variants use separate entries, so a translation added for one side does not supply the
        /// other.
        /// </summary>
        public static string FaceSegmentsBrowLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsBrowLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsBrowRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsBrowRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsChinDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsChinDesc", resourceCulture);
            }
        }

        /// <summary>
        /// Iris and pupil entries for the same side are distinct keys. Adding one to a culture's
        /// resources leaves the other falling back to the parent culture's text.
        /// </summary>
        public static string FaceSegmentsEyeIrisLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsEyeIrisLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsEyeIrisRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsEyeIrisRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsEyeLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsEyeLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsEyePupilLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsEyePupilLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsEyePupilRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsEyePupilRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsEyeRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsEyeRightDesc", resourceCulture);
            }
        }

        /// <summary>
        /// The getter's body is identical to its neighbours except for the literal. Copying a
        /// getter to add a new key therefore needs both the property name and the literal changed,
        /// or two properties end up reading the same entry.
        /// </summary>
        public static string FaceSegmentsForeheadDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsForeheadDesc", resourceCulture);
            }
        }
        
        public static string FaceSegmentsInfraorbitalLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsInfraorbitalLeftDesc", resourceCulture);
            }
        }
        
        public static string FaceSegmentsInfraorbitalRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsInfraorbitalRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsLipLowerDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsLipLowerDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsLipUpperDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsLipUpperDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsMandibularLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsMandibularLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsMandibularRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsMandibularRightDesc", resourceCulture);
            }
        }

        /// <summary>
        /// FaceSegmentsMaskDescription and FaceMaskDescription are different keys. Each getter
        /// returns only its own entry, so editing one text does not change the other.
        /// </summary>
        public static string FaceSegmentsMaskDescription {
            get {
                return ResourceManager.GetString("FaceSegmentsMaskDescription", resourceCulture);
            }
        }

        public static string FaceSegmentsMoustacheLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsMoustacheLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsMoustacheRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsMoustacheRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsMouthDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsMouthDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNoseAlasDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNoseAlasDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNoseBridgeDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNoseBridgeDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNoseSideLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNoseSideLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNoseSideRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNoseSideRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNoseTipDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNoseTipDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNostrilLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNostrilLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsNostrilRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsNostrilRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsPeriorbitalLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsPeriorbitalLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsPeriorbitalRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsPeriorbitalRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsPhiltrumDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsPhiltrumDesc", resourceCulture);
            }
        }

        /// <summary>
        /// The order of properties in this file has no effect on lookup. Each getter is resolved
        /// independently by its key each time it is read.
        /// </summary>
        public static string FaceSegmentsSoulPatchDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsSoulPatchDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsTempleLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsTempleLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsTempleRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsTempleRightDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsZygomaticLeftDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsZygomaticLeftDesc", resourceCulture);
            }
        }

        public static string FaceSegmentsZygomaticRightDesc {
            get {
                return ResourceManager.GetString("FaceSegmentsZygomaticRightDesc", resourceCulture);
            }
        }

        /// <summary>
        /// The returned text is a format template only by convention of its key; the getter
        /// performs no substitution. Callers pass it with their arguments to string.Format, where a
        /// null result throws.
        /// </summary>
        public static string FaceWarpDuplicatedIdWarningFmt {
            get {
                return ResourceManager.GetString("FaceWarpDuplicatedIdWarningFmt", resourceCulture);
            }
        }

        public static string FaceWarpInsertionWarning {
            get {
                return ResourceManager.GetString("FaceWarpInsertionWarning", resourceCulture);
            }
        }

        /// <summary>
        /// Underscores inside the key are ordinary characters of the resource name. GetString
        /// compares the whole literal, so FaceWarpMeshExport_ValidateMesh_WrongColorModeFmt must
        /// match the entry exactly, underscores included.
        /// </summary>
        public static string FaceWarpMeshExport_ValidateMesh_WrongColorModeFmt {
            get {
                return ResourceManager.GetString("FaceWarpMeshExport_ValidateMesh_WrongColorModeFmt", resourceCulture);
            }
        }

        /// <summary>
        /// This key differs from the one above only in its final segment. Mixing up the two
        /// literals would silently return the other message, since both entries can exist.
        /// </summary>
        public static string FaceWarpMeshExport_ValidateMesh_WrongFWMSizeFmt {
            get {
                return ResourceManager.GetString("FaceWarpMeshExport_ValidateMesh_WrongFWMSizeFmt", resourceCulture);
            }
        }

        public static string FaceWarpMeshShouldBeSmartObjectFmt {
            get {
                return ResourceManager.GetString("FaceWarpMeshShouldBeSmartObjectFmt", resourceCulture);
            }
        }

        /// <summary>
        /// The key set moves here from the Face entries to other areas of the program. The getter
        /// pattern is unchanged, so each still depends only on its own literal and resourceCulture.
        /// </summary>
        public static string FavoritePhotos {
            get {
                return ResourceManager.GetString("FavoritePhotos", resourceCulture);
            }
        }

        public static string FigureMaskDescription {
            get {
                return ResourceManager.GetString("FigureMaskDescription", resourceCulture);
            }
        }

        public static string FileFilterAll {
            get {
                return ResourceManager.GetString("FileFilterAll", resourceCulture);
            }
        }

        /// <summary>
        /// Fmt1 is only a suffix on the key. The getter returns the template unformatted, and a
        /// caller that displays it without calling string.Format shows any placeholder braces
        /// literally.
        /// </summary>
        public static string FileLockFileDoesNotExistsFmt1 {
            get {
                return ResourceManager.GetString("FileLockFileDoesNotExistsFmt1", resourceCulture);
            }
        }

        public static string Filter_ClearFilter {
            get {
                return ResourceManager.GetString("Filter_ClearFilter", resourceCulture);
            }
        }

        /// <summary>
        /// As with every key here, a missing entry yields null. That null reaches string.Format,
        /// which throws ArgumentNullException instead of producing a message.
        /// </summary>
        public static string FilterProjectMigratorCantMigrateDMLayerFmt {
            get {
                return ResourceManager.GetString("FilterProjectMigratorCantMigrateDMLayerFmt", resourceCulture);
            }
        }

        public static string FilterProjectMigratorCantResetTransformFmt {
            get {
                return ResourceManager.GetString("FilterProjectMigratorCantResetTransformFmt", resourceCulture);
            }
        }

        public static string FiltersHtmlFolderName {
            get {
                return ResourceManager.GetString("FiltersHtmlFolderName", resourceCulture);
            }
        }

        public static string FixedRatioStateDisplayName {
            get {
                return ResourceManager.GetString("FixedRatioStateDisplayName", resourceCulture);
            }
        }

        public static string FormButtonAdd {
            get {
                return ResourceManager.GetString("FormButtonAdd", resourceCulture);
            }
        }

        public static string FormButtonCancel {
            get {
                return ResourceManager.GetString("FormButtonCancel", resourceCulture);
            }
        }

        public static string FormButtonDelete {
            get {
                return ResourceManager.GetString("FormButtonDelete", resourceCulture);
            }
        }

        public static string FormButtonOK {
            get {
                return ResourceManager.GetString("FormButtonOK", resourceCulture);
            }
        }

        /// <summary>
        /// A long key is matched as a single string with no truncation. The entire literal,
        /// including every underscore-separated segment, must equal the resource entry's name for
        /// this getter to return text.
        /// </summary>
        public static string FrameExport_GetQuadrangleFromActiveSmartObject_FreeTransformDeformationFoundExceptionMessage {
            get {
                return ResourceManager.GetString("FrameExport_GetQuadrangleFromActiveSmartObject_FreeTransformDeformationFoundExceptionMessage", resourceCulture);
            }
        }

        public static string FrameExport_GetQuadrangleFromActiveSmartObject_NotConvexQuadrangleExceptionMessage {
            get {
                return ResourceManager.GetString("FrameExport_GetQuadrangleFromActiveSmartObject_NotConvexQuadrangleExceptionMessage", resourceCulture);
            }
        }

        public static string FrameExport_GetQuadrangleFromActiveSmartObject_SmartFiltersFoundExceptionMessage {
            get {
                return ResourceManager.GetString("FrameExport_GetQuadrangleFromActiveSmartObject_SmartFiltersFoundExceptionMessage", resourceCulture);
            }
        }

        public static string FrameNumber {
            get {
                return ResourceManager.GetString("FrameNumber", resourceCulture);
            }
        }

        public static string FrameNumberDialogCaption {
            get {
                return ResourceManager.GetString("FrameNumberDialogCaption", resourceCulture);
            }
        }

        /// <summary>
        /// FramesManagerExNoCopiedFrameFmt1 and FramesManagerExTooManyCopiedFramesFmt1 are separate
        /// entries. Each getter resolves only its own key, so their texts are maintained
        /// independently.
        /// </summary>
        public static string FramesManagerExNoCopiedFrameFmt1 {
            get {
                return ResourceManager.GetString("FramesManagerExNoCopiedFrameFmt1", resourceCulture);
            }
        }

        public static string FramesManagerExNoProjectDocFmt2 {
            get {
                return ResourceManager.GetString("FramesManagerExNoProjectDocFmt2", resourceCulture);
            }
        }

        public static string FramesManagerExTooManyCopiedFramesFmt1 {
            get {
                return ResourceManager.GetString("FramesManagerExTooManyCopiedFramesFmt1", resourceCulture);
            }
        }

        /// <summary>
        /// This key starts with a lowercase frmMain prefix. Because matching is case-sensitive by
        /// default, a literal beginning with FrmMain would miss this entry and return null.
        /// </summary>
        public static string frmMain_ParsePSDBeforeParse_CanTSetPreviewForRectntProjectsList {
            get {
                return ResourceManager.GetString("frmMain_ParsePSDBeforeParse_CanTSetPreviewForRectntProjectsList", resourceCulture);
            }
        }

        public static string frmMain_TheseFilesAreAlreadyAdded {
            get {
                return ResourceManager.GetString("frmMain_TheseFilesAreAlreadyAdded", resourceCulture);
            }
        }

        public static string frmMainMnuTestServerUsedText {
            get {
                return ResourceManager.GetString("frmMainMnuTestServerUsedText", resourceCulture);
            }
        }

        public static string GlassesMaskDescription {
            get {
                return ResourceManager.GetString("GlassesMaskDescription", resourceCulture);
            }
        }

        /// <summary>
        /// Tooltip text is fetched at the moment the property is read. A control that stores the
        /// value once keeps that culture's text even if the UI culture changes later.
        /// </summary>
        public static string GradientColorEditorAddNubTooltip {
            get {
                return ResourceManager.GetString("GradientColorEditorAddNubTooltip", resourceCulture);
            }
        }

        public static string GradientColorEditorAddPoint {
            get {
                return ResourceManager.GetString("GradientColorEditorAddPoint", resourceCulture);
            }
        }

        /// <summary>
        /// The returned string is a template by key convention only. If the stored text and the
        /// caller disagree on placeholder indices, the failure surfaces in string.Format, not in
        /// this getter.
        /// </summary>
        public static string GradientColorEditorClosingTitleFmt {
            get {
                return ResourceManager.GetString("GradientColorEditorClosingTitleFmt", resourceCulture);
            }
        }

        public static string GradientColorEditorColorSelectorTitle {
            get {
                return ResourceManager.GetString("GradientColorEditorColorSelectorTitle", resourceCulture);
            }
        }

        public static string GradientColorEditorFormGradientsPresetsLabel {
            get {
                return ResourceManager.GetString("GradientColorEditorFormGradientsPresetsLabel", resourceCulture);
            }
        }

        public static string GradientColorEditorFromPSD {
            get {
                return ResourceManager.GetString("GradientColorEditorFromPSD", resourceCulture);
            }
        }

        /// <summary>
        /// The entry's content is passed through untouched. How it is opened or shown, if at all,
        /// is decided entirely by the code reading this property.
        /// </summary>
        public static string GradientColorEditorFromPSDHelpLink {
            get {
                return ResourceManager.GetString("GradientColorEditorFromPSDHelpLink", resourceCulture);
            }
        }

        public static string GradientColorEditorFromPSDSupportedPartially {
            get {
                return ResourceManager.GetString("GradientColorEditorFromPSDSupportedPartially", resourceCulture);
            }
        }

        public static string GradientColorEditorFromPSDUnSupported {
            get {
                return ResourceManager.GetString("GradientColorEditorFromPSDUnSupported", resourceCulture);
            }
        }

        public static string GradientColorEditorGradientColors {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientColors", resourceCulture);
            }
        }

        public static string GradientColorEditorGradientMapFillErrorFmt1 {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapFillErrorFmt1", resourceCulture);
            }
        }

        public static string GradientColorEditorGradientMapFullSupport {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapFullSupport", resourceCulture);
            }
        }

        /// <summary>
        /// The spelling Partitialy is part of the key literal. Changing it here without renaming
        /// the resource entry makes GetString miss and return null.
        /// </summary>
        public static string GradientColorEditorGradientMapPartitialySupportFmt {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapPartitialySupportFmt", resourceCulture);
            }
        }

        public static string GradientColorEditorGradientMapUnSupport {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapUnSupport", resourceCulture);
            }
        }

        /// <summary>
        /// Several GradientColorEditorGradientMap keys share a prefix but are separate entries.
        /// Each getter resolves one key, so a missing translation affects only that one message.
        /// </summary>
        public static string GradientColorEditorGradientMapUnsupportedInterpolationMethod {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapUnsupportedInterpolationMethod", resourceCulture);
            }
        }

        public static string GradientColorEditorGradientMapUnsupportedMidpoints {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapUnsupportedMidpoints", resourceCulture);
            }
        }

        public static string GradientColorEditorGradientMapUnsupportedType {
            get {
                return ResourceManager.GetString("GradientColorEditorGradientMapUnsupportedType", resourceCulture);
            }
        }

        public static string GradientColorEditorHelperShowHelpOldPhotoshopInfo {
            get {
                return ResourceManager.GetString("GradientColorEditorHelperShowHelpOldPhotoshopInfo", resourceCulture);
            }
        }

        public static string GradientColorEditorLoading {
            get {
                return ResourceManager.GetString("GradientColorEditorLoading", resourceCulture);
            }
        }

        public static string GradientColorEditorLocationSelectorTitle {
            get {
                return ResourceManager.GetString("GradientColorEditorLocationSelectorTitle", resourceCulture);
            }
        }

        public static string GradientColorEditorName {
            get {
                return ResourceManager.GetString("GradientColorEditorName", resourceCulture);
            }
        }

        public static string GradientColorEditorPreviewError {
            get {
                return ResourceManager.GetString("GradientColorEditorPreviewError", resourceCulture);
            }
        }

        /// <summary>
        /// The literal uses the spelling Avaliable, and the key is matched as written. The entry
        /// name in the resources must carry the same characters for text to be found.
        /// </summary>
        public static string GradientColorEditorPreviewNotAvaliable {
            get {
                return ResourceManager.GetString("GradientColorEditorPreviewNotAvaliable", resourceCulture);
            }
        }

        public static string GradientColorEditorPSDGradientPreviewGenerating {
            get {
                return ResourceManager.GetString("GradientColorEditorPSDGradientPreviewGenerating", resourceCulture);
            }
        }

        /// <summary>
        /// This key, GradientColorEditorUnsuportedGradientMap, is distinct from
        /// GradientColorEditorGradientMapUnSupport above. The two resolve separate entries even
        /// though their names read alike.
        /// </summary>
        public static string GradientColorEditorUnsuportedGradientMap {
            get {
                return ResourceManager.GetString("GradientColorEditorUnsuportedGradientMap", resourceCulture);
            }
        }

        /// <summary>
        /// A default name read from this property depends on the culture at read time. Two reads
        /// under different UI cultures can produce different names.
        /// </summary>
        public static string GraphicLayerDefaultName {
            get {
                return ResourceManager.GetString("GraphicLayerDefaultName", resourceCulture);
            }
        }

        public static string GraphImageTooBigMessage {
            get {
                return ResourceManager.GetString("GraphImageTooBigMessage", resourceCulture);
            }
        }

        public static string GreetingsDialogText {
            get {
                return ResourceManager.GetString("GreetingsDialogText", resourceCulture);
            }
        }

        public static string GroupBoxDialogs {
            get {
                return ResourceManager.GetString("GroupBoxDialogs", resourceCulture);
            }
        }

        public static string HairMaskDescription {
            get {
                return ResourceManager.GetString("HairMaskDescription", resourceCulture);
            }
        }

        public static string HeadMaskDescription {
            get {
                return ResourceManager.GetString("HeadMaskDescription", resourceCulture);
            }
        }

        public static string ImageLayerName {
            get {
                return ResourceManager.GetString("ImageLayerName", resourceCulture);
            }
        }

        public static string ImagePicker_FormName {
            get {
                return ResourceManager.GetString("ImagePicker_FormName", resourceCulture);
            }
        }

        public static string ImagePicker_ImageCreationInfo {
            get {
                return ResourceManager.GetString("ImagePicker_ImageCreationInfo", resourceCulture);
            }
        }

        /// <summary>
        /// ErroMsg is part of the key as written. Lookups accept no approximate match, so this
        /// exact literal must name the resource entry.
        /// </summary>
        public static string ImagePickerNoSelectionErroMsg {
            get {
                return ResourceManager.GetString("ImagePickerNoSelectionErroMsg", resourceCulture);
            }
        }

        public static string ImageSaveErDMErrorFmt1 {
            get {
                return ResourceManager.GetString("ImageSaveErDMErrorFmt1", resourceCulture);
            }
        }

        public static string ImageSaveErMaskErrorFmt2 {
            get {
                return ResourceManager.GetString("ImageSaveErMaskErrorFmt2", resourceCulture);
            }
        }

        public static string ImageSaveErNoSubsizeFolderFmt1 {
            get {
                return ResourceManager.GetString("ImageSaveErNoSubsizeFolderFmt1", resourceCulture);
            }
        }

        public static string ImageSaveErReparsePSDSuffix {
            get {
                return ResourceManager.GetString("ImageSaveErReparsePSDSuffix", resourceCulture);
            }
        }

        public static string ImageSaveErUnsupportedTypeFmt1 {
            get {
                return ResourceManager.GetString("ImageSaveErUnsupportedTypeFmt1", resourceCulture);
            }
        }

        public static string IncorrectFrameNumberMessage {
            get {
                return ResourceManager.GetString("IncorrectFrameNumberMessage", resourceCulture);
            }
        }

        public static string InFrameFmt1 {
            get {
                return ResourceManager.GetString("InFrameFmt1", resourceCulture);
            }
        }

        /// <summary>
        /// The underscores and the trailing _0_ are ordinary characters of the key literal. The
        /// getter neither interprets them nor substitutes anything; the returned text is whatever
        /// the entry stores.
        /// </summary>
        public static string InImageModel_ToString___swap_with__0_ {
            get {
                return ResourceManager.GetString("InImageModel_ToString___swap_with__0_", resourceCulture);
            }
        }

        public static string InImageModel_ToString_Aligned {
            get {
                return ResourceManager.GetString("InImageModel_ToString_Aligned", resourceCulture);
            }
        }

        /// <summary>
        /// The fmt suffix is part of the key only. Any placeholder in the stored text stays
        /// unfilled until a caller formats it.
        /// </summary>
        public static string InImageModel_ToString_copy_fmt {
            get {
                return ResourceManager.GetString("InImageModel_ToString_copy_fmt", resourceCulture);
            }
        }

        public static string InImageModel_ToString_current_photo {
            get {
                return ResourceManager.GetString("InImageModel_ToString_current_photo", resourceCulture);
            }
        }

        public static string InImageModel_ToString_height {
            get {
                return ResourceManager.GetString("InImageModel_ToString_height", resourceCulture);
            }
        }

        public static string InImageModel_ToString_load_fmt {
            get {
                return ResourceManager.GetString("InImageModel_ToString_load_fmt", resourceCulture);
            }
        }

        public static string InImageModel_ToString_original {
            get {
                return ResourceManager.GetString("InImageModel_ToString_original", resourceCulture);
            }
        }

        public static string InImageModel_ToString_size {
            get {
                return ResourceManager.GetString("InImageModel_ToString_size", resourceCulture);
            }
        }

        public static string InImageModel_ToString_width {
            get {
                return ResourceManager.GetString("InImageModel_ToString_width", resourceCulture);
            }
        }

        /// <summary>
        /// Validation messages such as this one are returned as text only. The getter performs no
        /// validation, and which rule leads to this message is decided by its callers.
        /// </summary>
        public static string InImageModel_Validate_Non_unique_order {
            get {
                return ResourceManager.GetString("InImageModel_Validate_Non_unique_order", resourceCulture);
            }
        }

        public static string InImageModel_Validate_Select_at_least_one_restriction {
            get {
                return ResourceManager.GetString("InImageModel_Validate_Select_at_least_one_restriction", resourceCulture);
            }
        }

        public static string InImageModel_Validate_Specify_http__not_https__path_ {
            get {
                return ResourceManager.GetString("InImageModel_Validate_Specify_http__not_https__path_", resourceCulture);
            }
        }

        public static string InImageModel_Validate_Specify_path_ {
            get {
                return ResourceManager.GetString("InImageModel_Validate_Specify_path_", resourceCulture);
            }
        }

        /// <summary>
        /// The key name contains Minus100 as literal characters. The getter attaches no numeric
        /// meaning and returns the entry's text unchanged.
        /// </summary>
        public static string InImageModel_ValidateCropValues_MarginsShouldNotBeLessMinus100 {
            get {
                return ResourceManager.GetString("InImageModel_ValidateCropValues_MarginsShouldNotBeLessMinus100", resourceCulture);
            }
        }

        public static string InImageModel_ValidateMinMaxRestrictions_Min_should_be_less_then_max {
            get {
                return ResourceManager.GetString("InImageModel_ValidateMinMaxRestrictions_Min_should_be_less_then_max", resourceCulture);
            }
        }

        public static string InImageModel_ValidateOrder_ValueShouldBeGreaterThen0 {
            get {
                return ResourceManager.GetString("InImageModel_ValidateOrder_ValueShouldBeGreaterThen0", resourceCulture);
            }
        }

        public static string InImageModel_ValidateSelfReference_Self_link_not_allowed {
            get {
                return ResourceManager.GetString("InImageModel_ValidateSelfReference_Self_link_not_allowed", resourceCulture);
            }
        }

        /// <summary>
        /// A null result here would make string.Format throw ArgumentNullException. A key present
        /// in the neutral resources avoids that, because every culture falls back to the neutral
        /// text.
        /// </summary>
        public static string InitialValuesFmt1 {
            get {
                return ResourceManager.GetString("InitialValuesFmt1", resourceCulture);
            }
        }

        public static string InOrientationFmt1 {
            get {
                return ResourceManager.GetString("InOrientationFmt1", resourceCulture);
            }
        }

        public static string InsertDlgConfirm {
            get {
                return ResourceManager.GetString("InsertDlgConfirm", resourceCulture);
            }
        }

        public static string InsertDlgEnterName {
            get {
                return ResourceManager.GetString("InsertDlgEnterName", resourceCulture);
            }
        }

        /// <summary>
        /// The stored text is returned as a format template. A caller supplying fewer arguments
        /// than the highest placeholder index needs gets a FormatException when it formats the
        /// text.
        /// </summary>
        public static string InsertDlgForbiddenPrefixErrFmt {
            get {
                return ResourceManager.GetString("InsertDlgForbiddenPrefixErrFmt", resourceCulture);
            }
        }

        public static string InsertDlgProceedWithChangedFmt1 {
            get {
                return ResourceManager.GetString("InsertDlgProceedWithChangedFmt1", resourceCulture);
            }
        }

        public static string InsertDlgStartFmt1 {
            get {
                return ResourceManager.GetString("InsertDlgStartFmt1", resourceCulture);
            }
        }

        public static string InsertDlgTitle {
            get {
                return ResourceManager.GetString("InsertDlgTitle", resourceCulture);
            }
        }

        public static string InsertLayerDlgEnterTitleLabelText {
            get {
                return ResourceManager.GetString("InsertLayerDlgEnterTitleLabelText", resourceCulture);
            }
        }

        public static string InsertLayerDlgTitle {
            get {
                return ResourceManager.GetString("InsertLayerDlgTitle", resourceCulture);
            }
        }

        public static string InvalidPath {
            get {
                return ResourceManager.GetString("InvalidPath", resourceCulture);
            }
        }

        /// <summary>
        /// The InvalidStickerMask keys are three separate entries. Each getter returns only its own
        /// text, and a missing one yields null without affecting the others.
        /// </summary>
        public static string InvalidStickerMaskCheckAllLayersMessage {
            get {
                return ResourceManager.GetString("InvalidStickerMaskCheckAllLayersMessage", resourceCulture);
            }
        }

        public static string InvalidStickerMaskMethods {
            get {
                return ResourceManager.GetString("InvalidStickerMaskMethods", resourceCulture);
            }
        }

        public static string InvalidStickerMaskNoRasterizations {
            get {
                return ResourceManager.GetString("InvalidStickerMaskNoRasterizations", resourceCulture);
            }
        }

        public static string JoinFormCanvasSize {
            get {
                return ResourceManager.GetString("JoinFormCanvasSize", resourceCulture);
            }
        }

        public static string JoinFormCustomSize {
            get {
                return ResourceManager.GetString("JoinFormCustomSize", resourceCulture);
            }
        }

        /// <summary>
        /// Fmt1 marks this key by convention only; nothing here checks how many placeholders the
        /// text contains. The caller's string.Format call is where any mismatch between
        /// placeholders and arguments surfaces.
        /// </summary>
        public static string JoinFormNoOrientationFmt1 {
            get {
                return ResourceManager.GetString("JoinFormNoOrientationFmt1", resourceCulture);
            }
        }

        public static string JoinFormResultPath {
            get {
                return ResourceManager.GetString("JoinFormResultPath", resourceCulture);
            }
        }

        public static string JoinFormSourceFiles {
            get {
                return ResourceManager.GetString("JoinFormSourceFiles", resourceCulture);
            }
        }

        public static string JoinFormSourceFilesKeep {
            get {
                return ResourceManager.GetString("JoinFormSourceFilesKeep", resourceCulture);
            }
        }

        public static string JoinFormSourceFilesRemove {
            get {
                return ResourceManager.GetString("JoinFormSourceFilesRemove", resourceCulture);
            }
        }

        public static string JoinFormSourceFilesRename {
            get {
                return ResourceManager.GetString("JoinFormSourceFilesRename", resourceCulture);
            }
        }

        public static string JoinFormTitle {
            get {
                return ResourceManager.GetString("JoinFormTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The LackingImageRandomizationMode…Desc getters each resolve one entry. Adding or
        /// removing one of these keys leaves the others untouched.
        /// </summary>
        public static string LackingImageRandomizationModeLoopInOrderDesc {
            get {
                return ResourceManager.GetString("LackingImageRandomizationModeLoopInOrderDesc", resourceCulture);
            }
        }

        public static string LackingImageRandomizationModeLoopReverseOrderDesc {
            get {
                return ResourceManager.GetString("LackingImageRandomizationModeLoopReverseOrderDesc", resourceCulture);
            }
        }

        public static string LackingImageRandomizationModeRepeatLastDesc {
            get {
                return ResourceManager.GetString("LackingImageRandomizationModeRepeatLastDesc", resourceCulture);
            }
        }

        public static string LackingImageRandomizationModeShuffleDesc {
            get {
                return ResourceManager.GetString("LackingImageRandomizationModeShuffleDesc", resourceCulture);
            }
        }

        /// <summary>
        /// The category, description and display-name keys for the dynamic mask are read
        /// independently. Each must exist for its own getter to return text rather than null.
        /// </summary>
        public static string LayerDynamicMaskPropCategory {
            get {
                return ResourceManager.GetString("LayerDynamicMaskPropCategory", resourceCulture);
            }
        }

        public static string LayerDynamicMaskPropDescription {
            get {
                return ResourceManager.GetString("LayerDynamicMaskPropDescription", resourceCulture);
            }
        }

        public static string LayerDynamicMaskPropDisplayName {
            get {
                return ResourceManager.GetString("LayerDynamicMaskPropDisplayName", resourceCulture);
            }
        }

        public static string LayerDynamicPositionPropDescription {
            get {
                return ResourceManager.GetString("LayerDynamicPositionPropDescription", resourceCulture);
            }
        }

        /// <summary>
        /// Like every property in this file, this getter reads its entry on each access under the
        /// culture in effect at that time. Adding a new key means writing another getter in the
        /// same pattern, with the literal matching the resource entry exactly.
        /// </summary>
        public static string LayerDynamicPositionPropDisplayName {
            get {
                return ResourceManager.GetString("LayerDynamicPositionPropDisplayName", resourceCulture);
            }
        }
    }
}
