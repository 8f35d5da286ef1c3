/*
 * Holds one orientation copy request from Source to Target, optionally pasting into a new document
 * when NewDocPath is non-empty and switching source when NewSource is set.
 */
namespace PhotoTestTool2.TemplateExport.OrientationManager
{
    public class CopySettings
    {
        public TemplateOrientation Source { get; set; }
        public TemplateOrientation Target { get; set; }
        public TemplateOrientation? NewSource { get; set; }
        public string NewDocPath { get; set; }

        public bool PasteInNewDocument { get { return !string.IsNullOrEmpty(NewDocPath); } }
        public bool IsSourceChangeRequired { get { return NewSource != null; } }
    }
}
