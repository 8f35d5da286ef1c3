/*
 * Carries one layer's persistent ID change, with its frame and project, to LayerIdChanged
 * handlers. WarningMessage is the only property they can set, and it stays null unless a handler
 * fills it.
 */
using PhotoTestTool2.Project;

namespace PhotoTestTool2.TemplateExport.DataSavers;

public class LayerIdChangedEventArgs<T> : EventArgs
    where T : TemplateLayerInfoBase
{
    public LayerIdChangedEventArgs(TemplateFrameInfo templateFrame, Ptt2Project project, T layer, ulong layerOldId, ulong layerNewId)
    {
        TemplateFrame = templateFrame;
        Project = project;
        Layer = layer;
        OldId = layerOldId;
        NewId = layerNewId;
    }

    public T Layer { get; }

    public ulong OldId { get; }

    public ulong NewId { get; }

    public TemplateFrameInfo TemplateFrame { get; private set; }

    public Ptt2Project Project { get; private set; }

    public string? WarningMessage { get; set; }
}
