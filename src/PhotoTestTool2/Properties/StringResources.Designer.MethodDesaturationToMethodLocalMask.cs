namespace PhotoTestTool2.Properties;

public partial class StringResources { // класс сгенерирован из ресурсов
    
    /// <summary>
    ///   Looks up a localized string similar to Desaturation.
    /// </summary>
    public static string MethodDesaturation {
        get {
            // Each access performs a fresh lookup through ResourceManager with resourceCulture.
            // Nothing is cached here, so a culture change takes effect on the next read. When
            // resourceCulture is null, the manager uses the current UI culture. If no resource set
            // in the fallback chain has the key, GetString returns null, so callers that
            // concatenate or format the result should expect that.
            return ResourceManager.GetString("MethodDesaturation", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Convert an image to black and white.
    /// </summary>
    public static string MethodDesaturationDesc {
        get {
            // The key literal is what binds this property to the resx entry, not the property
            // name. Renaming the property leaves the lookup intact, but editing the string breaks
            // it and the getter then yields null.
            return ResourceManager.GetString("MethodDesaturationDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Dots pattern.
    /// </summary>
    public static string MethodDots {
        get {
            return ResourceManager.GetString("MethodDots", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Generate an image consisted of colored dots.
    /// </summary>
    public static string MethodDotsDesc {
        get {
            return ResourceManager.GetString("MethodDotsDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Maximum radius.
    /// </summary>
    public static string MethodDotsMaxRadius {
        get {
            // Parameter labels come in pairs: the short name here and the longer hint under the
            // same key with a "Desc" suffix. Adding a parameter means adding both entries in every
            // culture file.
            return ResourceManager.GetString("MethodDotsMaxRadius", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to The maximum radius of the dots inside the image.
    /// </summary>
    public static string MethodDotsMaxRadiusDesc {
        get {
            return ResourceManager.GetString("MethodDotsMaxRadiusDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Step.
    /// </summary>
    public static string MethodDotsStep {
        get {
            return ResourceManager.GetString("MethodDotsStep", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Step between the dots.
    /// </summary>
    public static string MethodDotsStepDesc {
        get {
            return ResourceManager.GetString("MethodDotsStepDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Draw path.
    /// </summary>
    public static string MethodDrawAdvanced {
        get {
            return ResourceManager.GetString("MethodDrawAdvanced", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Draw curves on the image.
    /// </summary>
    public static string MethodDrawAdvancedDesc {
        get {
            return ResourceManager.GetString("MethodDrawAdvancedDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Edge detection.
    /// </summary>
    public static string MethodEdgeDetection {
        get {
            return ResourceManager.GetString("MethodEdgeDetection", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Detect edges using CPU. Gives a smooth borders. Sometimes runs incredible slow.
    /// </summary>
    public static string MethodEdgeDetectionDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Edge detection with eroding.
    /// </summary>
    public static string MethodEdgeDetectionEroding {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionEroding", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Detect edges using CPU needed for FaceExchange method.
    /// </summary>
    public static string MethodEdgeDetectionErodingDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionErodingDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Edge detection (GPU).
    /// </summary>
    public static string MethodEdgeDetectionGpu {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionGpu", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Detect edges using GPU, results in jaggies edges.
    /// </summary>
    public static string MethodEdgeDetectionGpuDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionGpuDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Color exponent.
    /// </summary>
    public static string MethodEdgeDetectionGpuExponent {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionGpuExponent", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to The higher it is, the stronger the color being extracted.
    /// </summary>
    public static string MethodEdgeDetectionGpuExponentDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionGpuExponentDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Strength.
    /// </summary>
    public static string MethodEdgeDetectionStrength {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionStrength", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Strength of the edge.
    /// </summary>
    public static string MethodEdgeDetectionStrengthDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionStrengthDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use blur.
    /// </summary>
    public static string MethodEdgeDetectionUseBlur {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionUseBlur", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If checked then image blurred before extracting edges.
    /// </summary>
    public static string MethodEdgeDetectionUseBlurDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionUseBlurDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Edge thickness.
    /// </summary>
    public static string MethodEdgeDetectionWidth {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionWidth", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Edge width in pixels.
    /// </summary>
    public static string MethodEdgeDetectionWidthDesc {
        get {
            return ResourceManager.GetString("MethodEdgeDetectionWidthDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Error!
    ///
    ///Failed to add method {0}!.
    /// </summary>
    public static string MethodEditorCantAddMethodFmt {
        get {
            // The template has one placeholder, {0}, for the method name. string.Format needs at
            // least one argument, or it throws FormatException.
            return ResourceManager.GetString("MethodEditorCantAddMethodFmt", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unable to display context menu, internal error happened.
    /// </summary>
    public static string MethodEditorContextMenuError {
        get {
            return ResourceManager.GetString("MethodEditorContextMenuError", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Copy.
    /// </summary>
    public static string MethodEditorCopy {
        get {
            return ResourceManager.GetString("MethodEditorCopy", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to copy method {0}!
    ///    to list is not allowed.
    /// </summary>
    public static string MethodEditorCopyErrorFmt1 {
        get {
            // Only {0} appears in this template, so the single argument is enough even though the
            // text spans two lines.
            return ResourceManager.GetString("MethodEditorCopyErrorFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to .
    /// </summary>
    public static string MethodEditorCopyErrorFooterMany {
        get {
            // The neutral value is just a period. It is not empty, so a caller that checks for an
            // empty string will still see text here.
            return ResourceManager.GetString("MethodEditorCopyErrorFooterMany", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to copy following methods to list:.
    /// </summary>
    public static string MethodEditorCopyErrorHeaderMany {
        get {
            // The neutral value ends with a colon and has no placeholder. Any list of names is
            // added by the caller after this text.
            return ResourceManager.GetString("MethodEditorCopyErrorHeaderMany", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to copy method {0}!.
    /// </summary>
    public static string MethodEditorCopyErrorSingleFmt1 {
        get {
            // The template has one placeholder, {0}, so it needs at least one format argument.
            return ResourceManager.GetString("MethodEditorCopyErrorSingleFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Error.
    /// </summary>
    public static string MethodEditorCopyErrorTitle {
        get {
            return ResourceManager.GetString("MethodEditorCopyErrorTitle", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Cut.
    /// </summary>
    public static string MethodEditorCut {
        get {
            return ResourceManager.GetString("MethodEditorCut", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Filters.
    /// </summary>
    public static string MethodEditorFiltersHelp {
        get {
            return ResourceManager.GetString("MethodEditorFiltersHelp", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Help.
    /// </summary>
    public static string MethodEditorHelp {
        get {
            return ResourceManager.GetString("MethodEditorHelp", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to open link {0}.
    /// </summary>
    public static string MethodEditorHelpLinkError {
        get {
            // {0} takes the link text. A missing argument makes string.Format throw rather than
            // leave the placeholder in place.
            return ResourceManager.GetString("MethodEditorHelpLinkError", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to One of the used methods doesnt support inplacement. 
    ///Based on it following image layer will be missed in cutout
    ///
    ///{0}.
    /// </summary>
    public static string MethodEditorInplaceFaceUnsupported {
        get {
            // The value ends with a blank line and then {0}, so the formatted argument appears as
            // its own block below the notice.
            return ResourceManager.GetString("MethodEditorInplaceFaceUnsupported", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to It seems that there is no image layers in current selection.
    ///So these layers will be missed in list of selected.
    ///
    ///{0}.
    /// </summary>
    public static string MethodEditorNoImageLayersErrorFmt1 {
        get {
            // This has the same layout as the other notice templates: two sentences, a blank line,
            // then {0}.
            return ResourceManager.GetString("MethodEditorNoImageLayersErrorFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Notice.
    /// </summary>
    public static string MethodEditorNoticeTitle {
        get {
            return ResourceManager.GetString("MethodEditorNoticeTitle", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Paste.
    /// </summary>
    public static string MethodEditorPaste {
        get {
            return ResourceManager.GetString("MethodEditorPaste", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Failed to paste methods!
    ///
    ///{0}.
    /// </summary>
    public static string MethodEditorPasteErrorFmt1 {
        get {
            // {0} sits after a blank line. A multi-line argument is kept as is, because formatting
            // does not reflow the text.
            return ResourceManager.GetString("MethodEditorPasteErrorFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Error.
    /// </summary>
    public static string MethodEditorPasteErrorTitle {
        get {
            return ResourceManager.GetString("MethodEditorPasteErrorTitle", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to There is no way to apply image method on non raster layer.
    ///Converted to images:
    ///
    ///{0}.
    /// </summary>
    public static string MethodEditorRasterizationNoticeManyFmt1 {
        get {
            // This is the plural form that takes {0}. The singular entry below has no placeholder
            // and can be shown without formatting.
            return ResourceManager.GetString("MethodEditorRasterizationNoticeManyFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to There is no way to apply image method on non raster layer.
    ///Converted to image.
    /// </summary>
    public static string MethodEditorRasterizationNoticeSingle {
        get {
            // There is no placeholder here, so the value can be shown as is. Passing it through
            // string.Format would only fail if someone later adds a brace.
            return ResourceManager.GetString("MethodEditorRasterizationNoticeSingle", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to SS Scripts v{0}.
    /// </summary>
    public static string MethodEditorTitleFmt1 {
        get {
            // {0} fills the number after "v" in the window title. If the text is ever changed to
            // hold literal braces, they must be written as {{ or }}.
            return ResourceManager.GetString("MethodEditorTitleFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Apply emotions.
    /// </summary>
    public static string MethodEmotions {
        get {
            return ResourceManager.GetString("MethodEmotions", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to left eye x,left eye y,right eye x,right eye y,lips center x,lips center y,lips width,face center x,face center y,face width,&apos;scale&apos; value (0.0 - 1.0): .
    /// </summary>
    public static string MethodEmotionsEditableParams {
        get {
            // The value is a single comma-separated line of eleven labels, the last being the
            // scale prompt with its 0.0 - 1.0 range. The apostrophes around scale are real
            // characters; &apos; is only the XML escape in the doc comment.
            return ResourceManager.GetString("MethodEmotionsEditableParams", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unable to calculate offset of image base on sticker. 
    ///Sticker zero sized. Offset {0}.
    /// </summary>
    public static string MethodExRasterizationZeroSizedStickerOffset {
        get {
            // The template has two sentences split by a line break, and {0} receives the offset
            // value.
            return ResourceManager.GetString("MethodExRasterizationZeroSizedStickerOffset", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Valid range is {0}..{1}.
    /// </summary>
    public static string MethodExValidRangeFmt2 {
        get {
            // {0} is the lower bound and {1} the upper. For example, formatting with 0 and 100
            // gives "Valid range is 0..100." string.Format with fewer than two arguments throws
            // FormatException.
            return ResourceManager.GetString("MethodExValidRangeFmt2", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Eyes healing.
    /// </summary>
    public static string MethodEyesHealing {
        get {
            return ResourceManager.GetString("MethodEyesHealing", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to You can use this method to edit eyes in the photo using red eyes correction and editing iris color.
    /// </summary>
    public static string MethodEyesHealingDesc {
        get {
            return ResourceManager.GetString("MethodEyesHealingDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Eyes whitening.
    /// </summary>
    public static string MethodEyesHealingEyesWhitening {
        get {
            return ResourceManager.GetString("MethodEyesHealingEyesWhitening", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to The value used to fill emerged white area after eyes resizing - white, skin color or averaged.
    /// </summary>
    public static string MethodEyesHealingEyesWhiteningDesc {
        get {
            return ResourceManager.GetString("MethodEyesHealingEyesWhiteningDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to 0 - use eyes whitening, 1 - use original color, 2 - use skin color.
    /// </summary>
    public static string MethodEyesHealingEyesWhiteningValue {
        get {
            // The numbers 0, 1 and 2 here are display text only. If the filter changes how it
            // reads this parameter, this text and its translations have to be edited by hand.
            return ResourceManager.GetString("MethodEyesHealingEyesWhiteningValue", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to The number of faces to process.
    /// </summary>
    public static string MethodEyesHealingEyesWhiteningValueDesc {
        get {
            // This resource is read only through its own key. Its text is not checked against the
            // parameter it sits next to.
            return ResourceManager.GetString("MethodEyesHealingEyesWhiteningValueDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Face count.
    /// </summary>
    public static string MethodEyesHealingFaceCount {
        get {
            return ResourceManager.GetString("MethodEyesHealingFaceCount", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Positions of the iris for each of the faces appearing in the image, ex &quot;leftX,leftY,rightX,rightY&quot;.
    /// </summary>
    public static string MethodEyesHealingFaceCountDesc {
        get {
            return ResourceManager.GetString("MethodEyesHealingFaceCountDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Red eyes correction.
    /// </summary>
    public static string MethodEyesHealingRedEyesCorrection {
        get {
            return ResourceManager.GetString("MethodEyesHealingRedEyesCorrection", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Correction strength.
    /// </summary>
    public static string MethodEyesHealingRedEyesCorrectionDesc {
        get {
            return ResourceManager.GetString("MethodEyesHealingRedEyesCorrectionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to 0 - do not use correction, otherwise 0.0 - 1.0 - strength of the correction.
    /// </summary>
    public static string MethodEyesHealingRedEyesCorrectionValue {
        get {
            // The value is label text for a numeric range. Nothing in this getter enforces 0 or
            // the 0.0 - 1.0 bounds.
            return ResourceManager.GetString("MethodEyesHealingRedEyesCorrectionValue", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to The strength of the red eyes correction - none, weak or strong.
    /// </summary>
    public static string MethodEyesHealingRedEyesCorrectionValueDesc {
        get {
            return ResourceManager.GetString("MethodEyesHealingRedEyesCorrectionValueDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insert face.
    /// </summary>
    public static string MethodFaceInsertion {
        get {
            return ResourceManager.GetString("MethodFaceInsertion", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use extra color correction.
    /// </summary>
    public static string MethodFaceInsertionCorrectionColor {
        get {
            return ResourceManager.GetString("MethodFaceInsertionCorrectionColor", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to 0 - apply extra color correction, 1 - otherwise (fast face line up).
    /// </summary>
    public static string MethodFaceInsertionCorrectionColorDesc {
        get {
            // The 0 and 1 meanings are only described here. Keeping them in step with the code
            // that reads the parameter is up to that code.
            return ResourceManager.GetString("MethodFaceInsertionCorrectionColorDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Result value will be given to triangulation algorithms, 
    ///let them know that the face will be changed and it should be triangulated firstly.
    /// </summary>
    public static string MethodFaceInsertionDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Do not rotate newly inserted image.
    /// </summary>
    public static string MethodFaceInsertionEyesNoClipImageDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionEyesNoClipImageDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left eye x,y, right eye x,y: new left eye x,y, new right eye x,y.
    /// </summary>
    public static string MethodFaceInsertionEyesOnlyPosition {
        get {
            return ResourceManager.GetString("MethodFaceInsertionEyesOnlyPosition", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left eye x,y, right eye x,y: left eye x,y, right eye x,y.
    /// </summary>
    public static string MethodFaceInsertionEyesOnlyPositionDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionEyesOnlyPositionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Face mask.
    /// </summary>
    public static string MethodFaceInsertionFaceMask {
        get {
            return ResourceManager.GetString("MethodFaceInsertionFaceMask", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Face mask base64 encoded image, if empty the default will be used.
    /// </summary>
    public static string MethodFaceInsertionFaceMaskDesc {
        get {
            // The text speaks of an empty value falling back to a default. This getter only
            // returns the label and applies no fallback itself.
            return ResourceManager.GetString("MethodFaceInsertionFaceMaskDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left eye.
    /// </summary>
    public static string MethodFaceInsertionLeftEye {
        get {
            return ResourceManager.GetString("MethodFaceInsertionLeftEye", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left eye source.
    /// </summary>
    public static string MethodFaceInsertionLeftEyeDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionLeftEyeDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left mouth.
    /// </summary>
    public static string MethodFaceInsertionLeftMouth {
        get {
            return ResourceManager.GetString("MethodFaceInsertionLeftMouth", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left mouth source.
    /// </summary>
    public static string MethodFaceInsertionLeftMouthDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionLeftMouthDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Extract face.
    /// </summary>
    public static string MethodFaceInsertionMatting {
        get {
            return ResourceManager.GetString("MethodFaceInsertionMatting", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If true, then inserted face will take the shape of the face to be inserted, otherwise only eyes (for example) will be changed.
    /// </summary>
    public static string MethodFaceInsertionMattingDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionMattingDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Do not rotate new inserted image.
    /// </summary>
    public static string MethodFaceInsertionNoClipImage {
        get {
            return ResourceManager.GetString("MethodFaceInsertionNoClipImage", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to World style face rotation.
    /// </summary>
    public static string MethodFaceInsertionNoClipRotation {
        get {
            return ResourceManager.GetString("MethodFaceInsertionNoClipRotation", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to 0 - image rotation inside the rectangle around rotated face (works only with the specified position and not eyesOnly), any other int values - whole face rotated in the world around common rotation point.
    /// </summary>
    public static string MethodFaceInsertionNoClipRotationDesc {
        get {
            // The value is one long sentence with no line breaks. Where it is shown decides any
            // wrapping.
            return ResourceManager.GetString("MethodFaceInsertionNoClipRotationDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Left eye x,y, right eye x,y, nose x,y, top lip x,y, bottom lip x,y.
    /// </summary>
    public static string MethodFaceInsertionPositionDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionPositionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Right eye.
    /// </summary>
    public static string MethodFaceInsertionRightEye {
        get {
            return ResourceManager.GetString("MethodFaceInsertionRightEye", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Right eye source.
    /// </summary>
    public static string MethodFaceInsertionRightEyeDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionRightEyeDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Right mouth.
    /// </summary>
    public static string MethodFaceInsertionRightRightMouth {
        get {
            return ResourceManager.GetString("MethodFaceInsertionRightRightMouth", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Right mouth source.
    /// </summary>
    public static string MethodFaceInsertionRightRightMouthDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionRightRightMouthDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Special position.
    /// </summary>
    public static string MethodFaceInsertionSpecialPosition {
        get {
            return ResourceManager.GetString("MethodFaceInsertionSpecialPosition", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If there is a source face data the given &apos;position&apos; parameter is ignored, so here it will be altered with the new data.
    /// </summary>
    public static string MethodFaceInsertionSpecialPositionDesc {
        get {
            // The apostrophes around position are real characters in the value; &apos; is only the
            // escape in the XML doc comment.
            return ResourceManager.GetString("MethodFaceInsertionSpecialPositionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Note.
    /// </summary>
    public static string MethodFaceInsertionSpecialPositionNote {
        get {
            return ResourceManager.GetString("MethodFaceInsertionSpecialPositionNote", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use this if only eyes are inserted and are smaller than source image so rotation executed correctly inside a rectangle not within circle.
    /// </summary>
    public static string MethodFaceInsertionSpecialPositionNoteDesc {
        get {
            return ResourceManager.GetString("MethodFaceInsertionSpecialPositionNoteDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use &apos;noClipImage&apos; parameter and set true to prevent auto rotation.
    /// </summary>
    public static string MethodFaceInsertionSpecialPositionNoteText {
        get {
            // The value holds the literal name noClipImage in quotes. It is text, so renaming that
            // parameter elsewhere does not update it.
            return ResourceManager.GetString("MethodFaceInsertionSpecialPositionNoteText", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Special position image info.
    /// </summary>
    public static string MethodFaceInsertionSpecialPositionSourceImageInfo {
        get {
            return ResourceManager.GetString("MethodFaceInsertionSpecialPositionSourceImageInfo", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to If there is a source face data the given &apos;position&apos; parameter is ignored, so here it will be altered with the new data so if this parameter is not empty it will be used as both the source and the destination positions to apply insertion, useful for inserting one image into another, set right values for specialPosition to check result on test server.
    /// </summary>
    public static string MethodFaceInsertionSpecialPositionSourceImageInfoDesc {
        get {
            // This is the longest description in this part of the class. Keep it free of braces if
            // it is ever passed through string.Format.
            return ResourceManager.GetString("MethodFaceInsertionSpecialPositionSourceImageInfoDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Slim face.
    /// </summary>
    public static string MethodFaceWarpDisplayName {
        get {
            return ResourceManager.GetString("MethodFaceWarpDisplayName", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Normilized job mesh after applying.
    /// </summary>
    public static string MethodFaceWarpMeshInfo {
        get {
            return ResourceManager.GetString("MethodFaceWarpMeshInfo", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Output normalized mesh after applying for using in insertion&apos;s &apos;meshInfo&apos; parameter.
    /// </summary>
    public static string MethodFaceWarpMeshInfoDesc {
        get {
            return ResourceManager.GetString("MethodFaceWarpMeshInfoDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Error!
    ///Failed to create method {0} by parameters {1}!.
    /// </summary>
    public static string MethodFactoryExFailed2CreateInstanceFmt2 {
        get {
            // The template has two placeholders: {0} takes the method and {1} the parameters.
            // Format it with at least two arguments.
            return ResourceManager.GetString("MethodFactoryExFailed2CreateInstanceFmt2", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Filter {0} succesesfully created!
    ///Inside of filter some parameters will be skipped. 
    ///Parameters list:
    ///{1}.
    /// </summary>
    public static string MethodFactoryExFilterLossFooter {
        get {
            // {0} takes the filter name and {1} the parameter list, which comes after a
            // "Parameters list:" line. Despite the Footer suffix, the value is a full message with
            // placeholders.
            return ResourceManager.GetString("MethodFactoryExFilterLossFooter", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unsupported type {0}, factory doesnt implement {1}!.
    /// </summary>
    public static string MethodFactoryExNoParameterFmt2 {
        get {
            // {0} takes the unsupported type and {1} what the factory lacks. Both are needed, or
            // string.Format throws.
            return ResourceManager.GetString("MethodFactoryExNoParameterFmt2", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unable to create filter &apos;{0}&apos;
    ///Failed to parse it&apos;s parameters.
    ///{1}.
    /// </summary>
    public static string MethodFactoryExParametersErrorFmt2 {
        get {
            // The message is three lines. {0} goes inside quotes on the first line, and {1} stands
            // alone on the last.
            return ResourceManager.GetString("MethodFactoryExParametersErrorFmt2", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unsupported type passed!
    ///Type &apos;{0}&apos; can&apos;t be converted to type &apos;{1}&apos;.
    /// </summary>
    public static string MethodFactoryExTypeNotSupportedFmt2 {
        get {
            // {0} is the source type and {1} the target type. Both appear inside quotes.
            return ResourceManager.GetString("MethodFactoryExTypeNotSupportedFmt2", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unable to create filter with scope &apos;{0}&apos;.
    /// </summary>
    public static string MethodFactoryExUnable2CreateFilterFmt1 {
        get {
            // There is one placeholder, {0}, inside quotes.
            return ResourceManager.GetString("MethodFactoryExUnable2CreateFilterFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to unexpected symbol &apos;{0}&apos; found!.
    /// </summary>
    public static string MethodFactoryExUnexpectedSymbolFmt1 {
        get {
            // {0} takes the offending symbol. The message starts with a lower-case letter, so it
            // reads as a continuation after caller text.
            return ResourceManager.GetString("MethodFactoryExUnexpectedSymbolFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to unexpected filter &apos;{0}&apos; found!.
    /// </summary>
    public static string MethodFactoryExUnknownFilterFmt1 {
        get {
            // This has the same lower-case style as the symbol message. {0} takes the filter name.
            return ResourceManager.GetString("MethodFactoryExUnknownFilterFmt1", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Wrong parameter &apos;{0}&apos;, it&apos;s type is &apos;{1}&apos;!.
    /// </summary>
    public static string MethodFactoryExWrongParameterFmt2 {
        get {
            // {0} takes the parameter name and {1} its type.
            return ResourceManager.GetString("MethodFactoryExWrongParameterFmt2", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Unable to parse symbols list, invalid structure of &apos;{0}&apos;. Skipped.
    /// </summary>
    public static string MethodFactoryExWrongParametersList {
        get {
            // The value contains {0}, so it needs at least one argument if formatted, even though
            // its name has no Fmt suffix.
            return ResourceManager.GetString("MethodFactoryExWrongParametersList", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Wrong value length {1}(max {2}), invalid value structure of &apos;{0}&apos;. Skipped.
    /// </summary>
    public static string MethodFactoryExWrongValueFmt4 {
        get {
            // The template uses indexes {0}, {1} and {2}. string.Format needs at least three
            // arguments, and any extra ones are ignored.
            return ResourceManager.GetString("MethodFactoryExWrongValueFmt4", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Attribute of parameter &apos;{0}&apos; of method &apos;{1}&apos; is null!.
    /// </summary>
    public static string MethodFactoryParamAttributeIsNull3F {
        get {
            // The template uses {0} for the parameter and {1} for the method, so it needs at least
            // two format arguments.
            return ResourceManager.GetString("MethodFactoryParamAttributeIsNull3F", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Erode size.
    /// </summary>
    public static string MethodFigureDetectionErodeSize {
        get {
            return ResourceManager.GetString("MethodFigureDetectionErodeSize", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to This value is used to shrink the image border (border line faces down).
    /// </summary>
    public static string MethodFigureDetectionErodeSizeDesc {
        get {
            // The value ends in a closing parenthesis inside the sentence. It is shown as stored.
            return ResourceManager.GetString("MethodFigureDetectionErodeSizeDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Smooth radius.
    /// </summary>
    public static string MethodFigureDetectionSmoothRadius {
        get {
            return ResourceManager.GetString("MethodFigureDetectionSmoothRadius", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Used to correctly build the outer edges of the layer).
    /// </summary>
    public static string MethodFigureDetectionSmoothRadiusDesc {
        get {
            // The value is returned unchanged, including the stray closing parenthesis before the
            // final period.
            return ResourceManager.GetString("MethodFigureDetectionSmoothRadiusDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Figure insertion.
    /// </summary>
    public static string MethodFigureInsertion {
        get {
            return ResourceManager.GetString("MethodFigureInsertion", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Replacing a figure in one image with a figure from another image.
    /// </summary>
    public static string MethodFigureInsertionDesc {
        get {
            return ResourceManager.GetString("MethodFigureInsertionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use percent values.
    /// </summary>
    public static string MethodFigureInsertionUsePercentValues {
        get {
            return ResourceManager.GetString("MethodFigureInsertionUsePercentValues", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to 1 - handle all parameters in percent format, 0 - ignore this parameter (default value).
    /// </summary>
    public static string MethodFigureInsertionUsePercentValuesDesc {
        get {
            // The 1 and 0 meanings are text for the user. This getter does not parse or validate
            // them.
            return ResourceManager.GetString("MethodFigureInsertionUsePercentValuesDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gradient map.
    /// </summary>
    public static string MethodGradientMap {
        get {
            return ResourceManager.GetString("MethodGradientMap", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Modifies (re-paint) the values in the pixels of an image based on the levels specified in a file.
    /// </summary>
    public static string MethodGradientMapDesc {
        get {
            return ResourceManager.GetString("MethodGradientMapDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to HDR (obsolete).
    /// </summary>
    public static string MethodHDR {
        get {
            return ResourceManager.GetString("MethodHDR", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use HDR filter to brighten an image (we got it from external api).
    /// </summary>
    public static string MethodHDRDesc {
        get {
            return ResourceManager.GetString("MethodHDRDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Cannot load documentation link {0}.
    /// </summary>
    public static string MethodHelpLinkFmt {
        get {
            // {0} takes the documentation link. This is a separate entry from the editor's link
            // error, so both need translating.
            return ResourceManager.GetString("MethodHelpLinkFmt", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to HighPass.
    /// </summary>
    public static string MethodHighPass {
        get {
            return ResourceManager.GetString("MethodHighPass", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Blur of radius.
    /// </summary>
    public static string MethodHighPassBlurRadiusDesc {
        get {
            return ResourceManager.GetString("MethodHighPassBlurRadiusDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Sharpen details in a photo.
    /// </summary>
    public static string MethodHighPassDesc {
        get {
            return ResourceManager.GetString("MethodHighPassDesc", resourceCulture);
        }
    }
    
    /// <summary>
    /// Looks up a localized string similar to HSL Adjust.
    /// </summary>
    public static string MethodHSLAdjust {
        get {
            // From here on, the HSL entries follow the same pattern: one key per hue plus a
            // matching "Desc" key. Adding a hue means adding both.
            return ResourceManager.GetString("MethodHSLAdjust", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Aqua.
    /// </summary>
    public static string MethodHSLAdjustAqua {
        get {
            return ResourceManager.GetString("MethodHSLAdjustAqua", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust aqua tones of an image.
    /// </summary>
    public static string MethodHSLAdjustAquaDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustAquaDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Blue.
    /// </summary>
    public static string MethodHSLAdjustBlue {
        get {
            return ResourceManager.GetString("MethodHSLAdjustBlue", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust blue tones of an image.
    /// </summary>
    public static string MethodHSLAdjustBlueDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustBlueDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Change the hue, saturation and lightness in an image.
    /// </summary>
    public static string MethodHSLAdjustDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Green.
    /// </summary>
    public static string MethodHSLAdjustGreen {
        get {
            return ResourceManager.GetString("MethodHSLAdjustGreen", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust green tones of an image.
    /// </summary>
    public static string MethodHSLAdjustGreenDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustGreenDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Magenta.
    /// </summary>
    public static string MethodHSLAdjustMagenta {
        get {
            return ResourceManager.GetString("MethodHSLAdjustMagenta", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust magenta tones of an image.
    /// </summary>
    public static string MethodHSLAdjustMagentaDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustMagentaDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Orange.
    /// </summary>
    public static string MethodHSLAdjustOrange {
        get {
            return ResourceManager.GetString("MethodHSLAdjustOrange", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust orange tones of an image.
    /// </summary>
    public static string MethodHSLAdjustOrangeDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustOrangeDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Purple.
    /// </summary>
    public static string MethodHSLAdjustPurple {
        get {
            return ResourceManager.GetString("MethodHSLAdjustPurple", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust purple tones of an image.
    /// </summary>
    public static string MethodHSLAdjustPurpleDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustPurpleDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Red.
    /// </summary>
    public static string MethodHSLAdjustRed {
        get {
            return ResourceManager.GetString("MethodHSLAdjustRed", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust red tones of an image.
    /// </summary>
    public static string MethodHSLAdjustRedDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustRedDesc", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to HSL Adjust Yellow.
    /// </summary>
    public static string MethodHSLAdjustYellow {
        get {
            return ResourceManager.GetString("MethodHSLAdjustYellow", resourceCulture);
        }
    }

    /// <summary>
    /// Looks up a localized string similar to Adjust yellow tones of an image.
    /// </summary>
    public static string MethodHSLAdjustYellowDesc {
        get {
            return ResourceManager.GetString("MethodHSLAdjustYellowDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hue.
    /// </summary>
    public static string MethodHue {
        get {
            return ResourceManager.GetString("MethodHue", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Deprecated.
    /// </summary>
    public static string MethodHueDesc {
        get {
            // The neutral text is a single word. The getter itself returns whatever the resx holds
            // and does not mark anything as deprecated.
            return ResourceManager.GetString("MethodHueDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hue saturation luminosity set level.
    /// </summary>
    public static string MethodHueSaturationLuminositySetLevel {
        get {
            return ResourceManager.GetString("MethodHueSaturationLuminositySetLevel", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Change the hue, saturation and luminosity values of an image with and set the input and output levels.
    /// </summary>
    public static string MethodHueSaturationLuminositySetLevelDesc {
        get {
            return ResourceManager.GetString("MethodHueSaturationLuminositySetLevelDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hue/Value.
    /// </summary>
    public static string MethodHueValue {
        get {
            return ResourceManager.GetString("MethodHueValue", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Create heavily saturated image with a hue/value slider.
    /// </summary>
    public static string MethodHueValueDesc {
        get {
            return ResourceManager.GetString("MethodHueValueDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Ice.
    /// </summary>
    public static string MethodIce {
        get {
            return ResourceManager.GetString("MethodIce", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to What-if layer (to view how a photo will appear with altered emulsion properties).
    /// </summary>
    public static string MethodIceDesc {
        get {
            return ResourceManager.GetString("MethodIceDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Impress filter.
    /// </summary>
    public static string MethodImpress {
        get {
            return ResourceManager.GetString("MethodImpress", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Impress like a corrector pencil.
    /// </summary>
    public static string MethodImpressDesc {
        get {
            return ResourceManager.GetString("MethodImpressDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Infrared.
    /// </summary>
    public static string MethodInfrared {
        get {
            return ResourceManager.GetString("MethodInfrared", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Using infrared color range to convert an image.
    /// </summary>
    public static string MethodInfraredDesc {
        get {
            return ResourceManager.GetString("MethodInfraredDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Ink outline.
    /// </summary>
    public static string MethodInk {
        get {
            return ResourceManager.GetString("MethodInk", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to This container for blacking out supplied area.
    /// </summary>
    public static string MethodInkBlackArea {
        get {
            // Unlike most labels, this short name is a full sentence. The coordinates format is
            // given in the matching "Desc" entry.
            return ResourceManager.GetString("MethodInkBlackArea", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Black out area x,y,width,height.
    /// </summary>
    public static string MethodInkBlackAreaDesc {
        get {
            // The order x, y, width, height appears here only as text and is not enforced by this
            // lookup.
            return ResourceManager.GetString("MethodInkBlackAreaDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Convert an image to an ink sketch.
    /// </summary>
    public static string MethodInkDesc {
        get {
            return ResourceManager.GetString("MethodInkDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Draw borders.
    /// </summary>
    public static string MethodInkDrawBorders {
        get {
            return ResourceManager.GetString("MethodInkDrawBorders", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Draw border around blacked out area.
    /// </summary>
    public static string MethodInkDrawBordersDesc {
        get {
            return ResourceManager.GetString("MethodInkDrawBordersDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Black out face area.
    /// </summary>
    public static string MethodInkFaceBlackArea {
        get {
            return ResourceManager.GetString("MethodInkFaceBlackArea", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Apply black ink only to face area.
    /// </summary>
    public static string MethodInkFaceBlackAreaDesc {
        get {
            return ResourceManager.GetString("MethodInkFaceBlackAreaDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use face detection.
    /// </summary>
    public static string MethodInkUseFaceDetection {
        get {
            return ResourceManager.GetString("MethodInkUseFaceDetection", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Use face detection for black out area.
    /// </summary>
    public static string MethodInkUseFaceDetectionDesc {
        get {
            return ResourceManager.GetString("MethodInkUseFaceDetectionDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Inpaint image.
    /// </summary>
    public static string MethodInpaint {
        get {
            return ResourceManager.GetString("MethodInpaint", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Removes large details in a photo whilst retaining edges.
    /// </summary>
    public static string MethodInpaintDesc {
        get {
            return ResourceManager.GetString("MethodInpaintDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Amaro.
    /// </summary>
    public static string MethodInstaAmaro {
        get {
            return ResourceManager.GetString("MethodInstaAmaro", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Adds highlights and contrast to your photo.
    /// </summary>
    public static string MethodInstaAmaroDesc {
        get {
            return ResourceManager.GetString("MethodInstaAmaroDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Clarendon.
    /// </summary>
    public static string MethodInstaClarendon {
        get {
            return ResourceManager.GetString("MethodInstaClarendon", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Clarendon filter.
    /// </summary>
    public static string MethodInstaClarendonDesc {
        get {
            return ResourceManager.GetString("MethodInstaClarendonDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insta cube.
    /// </summary>
    public static string MethodInstaCube {
        get {
            return ResourceManager.GetString("MethodInstaCube", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Creates InstaBox filter effect.
    /// </summary>
    public static string MethodInstaCubeDesc {
        get {
            return ResourceManager.GetString("MethodInstaCubeDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Insta filter type.
    /// </summary>
    public static string MethodInstaCubeFilterType {
        get {
            return ResourceManager.GetString("MethodInstaCubeFilterType", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Native,brightness,concentration,freckle,gold,ice,plum,rouge,tuscany,vignette,vignetteBluer,vignetteRedder.
    /// </summary>
    public static string MethodInstaCubeFilterTypeDesc {
        get {
            // The value is twelve comma-separated names in one string. Code that splits it on
            // commas would get exactly those twelve entries, with no spaces to trim.
            return ResourceManager.GetString("MethodInstaCubeFilterTypeDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gingham.
    /// </summary>
    public static string MethodInstaGingham {
        get {
            return ResourceManager.GetString("MethodInstaGingham", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Gingham filter.
    /// </summary>
    public static string MethodInstaGinghamDesc {
        get {
            return ResourceManager.GetString("MethodInstaGinghamDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Ginza.
    /// </summary>
    public static string MethodInstaGinza {
        get {
            return ResourceManager.GetString("MethodInstaGinza", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Creates Ginza filter effect.
    /// </summary>
    public static string MethodInstaGinzaDesc {
        get {
            return ResourceManager.GetString("MethodInstaGinzaDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Helena.
    /// </summary>
    public static string MethodInstaHelena {
        get {
            return ResourceManager.GetString("MethodInstaHelena", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Helena filter.
    /// </summary>
    public static string MethodInstaHelenaDesc {
        get {
            return ResourceManager.GetString("MethodInstaHelenaDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hudson.
    /// </summary>
    public static string MethodInstaHudson {
        get {
            return ResourceManager.GetString("MethodInstaHudson", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Hudson filter.
    /// </summary>
    public static string MethodInstaHudsonDesc {
        get {
            return ResourceManager.GetString("MethodInstaHudsonDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Kelvin.
    /// </summary>
    public static string MethodInstaKelvin {
        get {
            return ResourceManager.GetString("MethodInstaKelvin", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Kelvin filter.
    /// </summary>
    public static string MethodInstaKelvinDesc {
        get {
            return ResourceManager.GetString("MethodInstaKelvinDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Lofi.
    /// </summary>
    public static string MethodInstaLofi {
        get {
            return ResourceManager.GetString("MethodInstaLofi", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Lofi filter.
    /// </summary>
    public static string MethodInstaLofiDesc {
        get {
            return ResourceManager.GetString("MethodInstaLofiDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Maven.
    /// </summary>
    public static string MethodInstaMaven {
        get {
            return ResourceManager.GetString("MethodInstaMaven", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Creates DecayColor filter effect.
    /// </summary>
    public static string MethodInstaMavenDesc {
        get {
            // This description names a different effect from its display name. The lookup returns
            // the stored text without any check.
            return ResourceManager.GetString("MethodInstaMavenDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Moon.
    /// </summary>
    public static string MethodInstaMoon {
        get {
            return ResourceManager.GetString("MethodInstaMoon", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Adds highlights and contrast to your photo.
    /// </summary>
    public static string MethodInstaMoonDesc {
        get {
            // The neutral text here is the same as the Amaro description. The two keys stay
            // independent, so editing one does not change the other.
            return ResourceManager.GetString("MethodInstaMoonDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Nashville.
    /// </summary>
    public static string MethodInstaNashville {
        get {
            return ResourceManager.GetString("MethodInstaNashville", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Nashville filter.
    /// </summary>
    public static string MethodInstaNashvilleDesc {
        get {
            return ResourceManager.GetString("MethodInstaNashvilleDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Toaster.
    /// </summary>
    public static string MethodInstaToaster {
        get {
            return ResourceManager.GetString("MethodInstaToaster", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Toaster filter.
    /// </summary>
    public static string MethodInstaToasterDesc {
        get {
            return ResourceManager.GetString("MethodInstaToasterDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Valencia.
    /// </summary>
    public static string MethodInstaValencia {
        get {
            return ResourceManager.GetString("MethodInstaValencia", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Valencia filter.
    /// </summary>
    public static string MethodInstaValenciaDesc {
        get {
            return ResourceManager.GetString("MethodInstaValenciaDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Invert.
    /// </summary>
    public static string MethodInvert {
        get {
            return ResourceManager.GetString("MethodInvert", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Converts and image to a negative image.
    /// </summary>
    public static string MethodInvertDesc {
        get {
            return ResourceManager.GetString("MethodInvertDesc", resourceCulture);
        }
    }
    
    /// <summary>
    ///   Looks up a localized string similar to Notes.
    /// </summary>
    public static string MethodLacalMaskNote {
        get {
            // The key literal is spelled exactly as the property is. Lookups match the stored
            // name, so correcting either spelling alone would return null unless the resx entry
            // changes too.
            return ResourceManager.GetString("MethodLacalMaskNote", resourceCulture);
        }
    }
}
