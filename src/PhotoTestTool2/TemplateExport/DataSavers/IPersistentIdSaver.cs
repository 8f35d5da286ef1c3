using PhotoTestTool2.Project;

namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Keeps the persistent ids of template layers in their Photoshop layers, so that the project's data
    /// finds its layers again whatever the PSD's own layer ids become.
    /// </summary>
    public interface IPersistentIdSaver
    {
        /// <returns>Whether a Photoshop layer was given an id (the PSD must be saved).</returns>
        bool SetupPersistentIds(TemplateFrameInfo templateFrame);

        /// <returns>Whether the Photoshop layer was given an id (the PSD must be saved).</returns>
        bool SetupPersistentIds(TemplateLayerInfoBase layerInfo);

        /// <summary>Gives new ids to the layers that share another layer's id (a layer copied in Photoshop).</summary>
        /// <returns>Whether any was found, and the warnings for the user.</returns>
        (bool conflictsFound, string warnings) ResolveDuplicatedIds(TemplateInfo template, Ptt2Project project);
    }
}
