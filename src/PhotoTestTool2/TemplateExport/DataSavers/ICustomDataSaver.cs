using PhotoTestTool2.Core;
using PhotoTestTool2.Project;

namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Keeps in the project file the data of a template frame's layers that the PSD does not hold (masks,
    /// positions, methods…), and puts it back on the layers when the PSD is parsed again.
    /// </summary>
    public interface ICustomDataSaver
    {
        /// <summary>
        /// The argument order differs from SaveToProject: the project comes first here and the
        /// frame first there.
        /// </summary>
        void RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame);

        void SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project);

        /// <summary>Checks (and mends) the restored data against the parsed PSD.</summary>
        /// <returns>What the user must be told, or an empty string.</returns>
        string Validate(Ptt2Project project, TemplateFrameInfo templateFrame, PSDParseContext context);
    }
}
