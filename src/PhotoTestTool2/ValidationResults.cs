/*
 * Defines result codes for application-settings checks and for checks of a document's structure,
 * animation, plug-in and file state. Each DocumentStructureValidationResult member carries a
 * Description with its message text, and several contain {0}-style placeholders whose arguments
 * follow the order the text names them. OK is the first member of both enums, so it is numeric 0
 * and the default of an unset variable.
 */
using System.ComponentModel;


namespace PhotoTestTool2;

/// <summary>
/// ColorBlendWithGamaEnabled and BlendRGBColorsWithGamma share one value, so a comparison or switch
/// case on either matches both, and ToString may yield either name.
/// </summary>
public enum ApplicationSettingsValidationResult
{
    OK,
    ColorBlendWithGamaEnabled,
    BlendRGBColorsWithGamma = ColorBlendWithGamaEnabled,
}

/// <summary>
/// Member values are implicit and sequential, so inserting or reordering members changes the number
/// of every later member.
/// </summary>
public enum DocumentStructureValidationResult
{
    [Description("Document passed validation successfully")]
    OK,
    [Description("Missing group '{0}'")]
    MainGroupIsMissing,
    /// <summary>
    /// Here {0} is the group name and {1} the containing layer, the same order used by the
    /// collision codes below.
    /// </summary>
    [Description("Group named '{0}' is missing in layer '{1}'")]
    UnexpectedGroupName,
    [Description("Layer '{0}' cannot have sub-groups inside photos main group - one of verification photos was placed in wrong group.")]
    UnexpectedGroupNameAllInOne,
    [Description("Two groups named '{0}' were found in layer '{1}'")]
    SubgroupNameCollision,
    [Description("Two meshs named '{0}' were found in layer '{1}'")]
    FaceWarpMeshNameCollision,
    [Description("Two user image layers named '{0}' were found in layer '{1}'")]
    UserPhotoRegionNameCollision,
    [Description("User image layer '{0}' is missing in layer '{1}'")]
    UserPhotoRegionIsMissing,
    /// <summary>
    /// The four placeholders alternate count and orientation; for counts 5 and 6, {0} and {2} get 5
    /// and 6 while {1} and {3} get the two orientations.
    /// </summary>
    [Description("Unequal layers count in different orientations: '{0}' in {1}, but '{2}' in {3}")]
    UnequalLayersCount,
    [Description("User image layers counts are unequal in different orientations: '{0}' in {1}, but '{2}' in {3}")]
    UnequalUserPhotoRegionsCount,
    [Description("FaceWarpMesh counts are unequal in different orientations: '{0}' in {1}, but '{2}' in {3}")]
    UnequalFaceWarpMeshesCount,
    [Description("Layer '{0}' must have ‘Face warp mesh’ dewarp type.")]
    FaceWarpMeshWarp,
    [Description("Document contains linked Smart Objects from one of others orientations")]
    LinkedSpritesFromDifferentOrientations,
    [Description("Document is not in RGB paint mode")]
    UnsupportedColorMode,
    [Description("Document has unsupported color depth")]
    UnsupportedColorDepth,
    [Description("Document has smart filters mask with 'Never Show Mask' set")]
    SmartFilterMaskIsForbidden,
    [Description("Document has autoscalable text with 'Minimum Type Size' set (use 'Actual Pixels')")]
    AutoResizeMinValueIsTooHigh,
    [Description("Document not found - ('{0}')")]
    DocumentNotFound,
    [Description("Missing layer '{0}'")]
    LayerNotFound,
    [Description("Missing layer set '{0}'")]
    LayerSetNotFound,
    [Description("Document contains animations with different timeline types (cannot find template for {0} timeline type)")]
    TimelineTypeDiffers,
    /// <summary>
    /// FramesCountDiffers and FramesDelayDiffers both take the two differing values as {0} and {1}.
    /// </summary>
    [Description("Document contains animations with different frames count ({0} and {1})")]
    FramesCountDiffers,
    [Description("Document contains animations with different frames delay ({0} and {1})")]
    FramesDelayDiffers,
    [Description("Unsupported animation type. Templates support only Timeline AnimationType, you try to export {0} animation type from {1}")]
    UnsupportedTimelineType,
    [Description("Plugin is not installed. Plugin called FrameSplit_092 (or newer) should be installed. See help about installing plugin")]
    PlugInIsNotInstalled,
    /// <summary>
    /// Takes the offending frame index as its only argument.
    /// </summary>
    [Description("Zero frames delay found ( frame index is {0})")]
    FramesZeroDelay,
    [Description("Plugin FrameSplit detect communication issue, please restart Photoshop")]
    PlugInCommunicationIssue,
    [Description("Plugin version is wrong, plugin version required is 0.9.2 or 0.9.3. Found version {0}. Please download new version from our site.")]
    PlugInVersionTooLow,
    [Description("Plugin version is wrong, plugin version required is 0.9.5 or less. Found version {0}. Please install proper version.")]
    PlugInVersionTooHigh,
    [Description("Plugin FrameSplit detected wrong dispose type, please restart Photoshop")]
    WrongFrameDisposeType,
    [Description("Not supported blend mode in {0}")]
    UnsupportedBlendMode,
    [Description("Document does not contain user image layers which are currently enabled.")]
    NoEnabledUserPhotoRegion,
    [Description("This type of verification does not support animations. Please, open main window and disable animation and export to zip with single frame instead.")]
    AnimationNotSupported,
    /// <summary>
    /// MainGroupHasOpacity, MainGroupHasFillOpacity and MainGroupHasBlending share one message
    /// text, so only the member, not the message, tells which property was found.
    /// </summary>
    [Description("Some values in main group (in 'photos' prefixed group) is non-standard. Please remove ‘opacity’, ‘fill opacity’ and ‘blending’ properies from it")]
    MainGroupHasOpacity,
    [Description("Some values in main group (in 'photos' prefixed group) is non-standard. Please remove ‘opacity’, ‘fill opacity’ and ‘blending’ properies from it")]
    MainGroupHasFillOpacity,
    [Description("Some values in main group (in 'photos' prefixed group) is non-standard. Please remove ‘opacity’, ‘fill opacity’ and ‘blending’ properies from it")]
    MainGroupHasBlending,
    [Description("User image is 'Graphic Layer' Smart Object")]
    UserPhotoIsGraphicLayerSmartObject,
    [Description("User image is Linked Smart Object")]
    UserPhotoLinkedSmartObject,
    [Description("Layer name contains non-recommended characters")]
    SuspiciousLayerName,
    [Description("Resolution of the PSD file is too low or the size is incorrect. Use PSD file with size 2560x1880 px (max recommended).")]
    TooLowResolution,
    [Description("Document has enabled 'Quick Mask' in layer")]
    QuickMaskEnabled,
    [Description("Document supports animations and it's currently disabled. Please open main window and enable animation to export to zip.")]
    AnimationDisabled,
    [Description("Double-clicked file will be opened at cloud, copy it to local and try again.")]
    CloudDocument,
}
