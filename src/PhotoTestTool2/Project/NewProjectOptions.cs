/*
 * Immutable holder of a project's type, orientation flags and multi-PSD choice, each set once by
 * the constructor.
 */
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project
{
    public class NewProjectOptions
    {
        public readonly ProjectType Type;
        public readonly TemplateOrientation Orientations;
        public readonly bool MultiPSD;

        public NewProjectOptions(ProjectType type, TemplateOrientation orientations, bool multiPSD)
        {
            this.Type = type;
            this.Orientations = orientations;
            this.MultiPSD = multiPSD;
        }
    }
}
