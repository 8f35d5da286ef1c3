using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project
{
    /// <summary>
    /// Gives the settings (version and additional settings) of the detector that backs a dynamic mask:
    /// the project's own choice, or the defaults when no project is at hand.
    /// </summary>
    public interface IDetectorVersionProvider
    {
        /// <summary>
        /// Two lookups for the same settings: by the mask's type or by its kind.
        /// </summary>
        DetectorSettings GetDetectorSettings(DynamicMaskType detectorType);

        DetectorSettings GetDetectorSettings(DynamicMaskKind detectorKind);
    }
}
