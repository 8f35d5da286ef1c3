/*
 * Combines a persistent ID saver and a custom data saver over the same orientation layers and
 * forwards each interface call to one of them. Save and restore go to the custom saver, which
 * keeps graphic layer models in each document frame's Layers collection, keyed by a 64-bit ID. ID
 * setup and duplicate handling go to the persistent ID saver.
 */
using PhotoTestTool2.Project;

namespace PhotoTestTool2.TemplateExport.DataSavers;

using Photoshop;
using Project.Xml;

public class GraphicLayerSaver : IPersistentIdSaver, ICustomDataSaver
{
    readonly PersistentIdSaver<TemplateLayerInfo> persistentIdSaver;
    readonly CustomDataSaver<GraphicLayerInfo, UInt64, TemplateLayerInfo> customDataSaver;

    public GraphicLayerSaver(Application app)
    {
        // Shared by both helpers so they walk the same set of layers.
        IEnumerable<TemplateLayerInfo> OrientationInfoCollectionGetter(TemplateOrientationInfo orientationInfo) =>
            orientationInfo.Layers;

        persistentIdSaver = new PersistentIdSaver<TemplateLayerInfo>(app, OrientationInfoCollectionGetter);
        customDataSaver = new CustomDataSaver<GraphicLayerInfo, ulong, TemplateLayerInfo>(
            docFrame => docFrame.Layers,
            OrientationInfoCollectionGetter
        );
    }

    /// <summary>
    /// Adds one layer's model to its document frame without first clearing the collection, unlike
    /// SaveToProject.
    /// </summary>
    public static void UpdateGraphicLayerInfo(TemplateLayerInfo layer, Ptt2Project project)
    {
        CustomDataSaver.GetOrCreateDocumentFrame(layer, project)
            .Layers.Add(layer.GetProjectXmlModel());
    }

    public void SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project) =>
        customDataSaver.SaveToProject(templateFrame, project);

    public void RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame) =>
        customDataSaver.RestoreFromProject(project, templateFrame);

    /// <summary>
    /// Graphic layers have no checks, and an empty string reports no problems.
    /// </summary>
    public string Validate(Ptt2Project project, TemplateFrameInfo templateFrame, Core.PSDParseContext context) => String.Empty;

    public bool SetupPersistentIds(TemplateFrameInfo templateFrame) =>
        persistentIdSaver.SetupPersistentIds(templateFrame);

    public bool SetupPersistentIds(TemplateLayerInfoBase layerInfo) =>
        persistentIdSaver.SetupPersistentIds(layerInfo);

    public (bool, string) ResolveDuplicatedIds(TemplateInfo template, Ptt2Project project) =>
        persistentIdSaver.ResolveDuplicatedIds(template, project);
}
