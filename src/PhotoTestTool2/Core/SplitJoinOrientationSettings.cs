/*
 * Carries the outcome of the split, join and copy orientation operations, each as the user's
 * response plus the settings needed to act on it. The shared base holds the response and can only
 * be built through a subclass. Split maps each orientation to a path, join names one canvas size
 * and target path, and copy wraps a CopySettings.
 */
using System.Drawing;
using PhotoTestTool2.TemplateExport.OrientationManager;

namespace PhotoTestTool2.Core;

/// <summary>
/// The constructor is protected, so a response is always paired with one of the concrete settings
/// types below.
/// </summary>
public abstract class SplitJoinOrientationSettingsBase
{
    public SystemDialogs.UserResponse DialogResult { get; set; }

    protected SplitJoinOrientationSettingsBase(SystemDialogs.UserResponse dialogResult)
        => DialogResult = dialogResult;
}

public class SplitOrientationSettings : SplitJoinOrientationSettingsBase
{
    /// <summary>
    /// Holds one entry per orientation, because the dictionary cannot hold two paths for the same
    /// orientation.
    /// </summary>
    public IDictionary<TemplateExport.TemplateOrientation, string> Paths { get; set; }

    public TemplateExport.SourceFilesActions SourceFilesAction { get; set; }

    public SplitOrientationSettings(
        SystemDialogs.UserResponse dialogResult,
        IDictionary<TemplateExport.TemplateOrientation, string> paths,
        TemplateExport.SourceFilesActions sourceFilesAction) : base(dialogResult)
    {
        Paths = paths;
        SourceFilesAction = sourceFilesAction;
    }
}

public class JoinOrientationSettings : SplitJoinOrientationSettingsBase
{
    /// <summary>
    /// This is a System.Drawing width and height, not the ImageSharp Size used elsewhere.
    /// </summary>
    public Size CanvasSize { get; set; }

    public string TargetPath { get; set; }

    public TemplateExport.SourceFilesActions SourceFilesAction { get; set; }

    public JoinOrientationSettings(
        SystemDialogs.UserResponse dialogResult,
        Size canvasSize,
        string targetPath,
        TemplateExport.SourceFilesActions sourceFilesAction) : base(dialogResult)
    {
        CanvasSize = canvasSize;
        TargetPath = targetPath;
        SourceFilesAction = sourceFilesAction;
    }
}

public class CopyOrientationSettings : SplitJoinOrientationSettingsBase
{
    public CopySettings CopySettings { get; set; }

    public CopyOrientationSettings(
        SystemDialogs.UserResponse dialogResult,
        CopySettings copySettings) : base(dialogResult)
    {
        CopySettings = copySettings;
    }
}
