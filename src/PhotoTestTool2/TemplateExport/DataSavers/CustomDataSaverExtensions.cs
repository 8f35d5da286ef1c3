/*
 * Maps a document to its frame for a template frame through the frame's per-document-type ID. The
 * layer overload first finds the document for the layer's orientation.
 */
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.TemplateExport.DataSavers;

public static class CustomDataSaver
{
    public static DocumentFrame GetOrCreateDocumentFrame(TemplateLayerInfoBase layer, Ptt2Project project) =>
        GetOrCreateDocumentFrame(project.GetDocumentInfoByOrientation(layer.Orientation),
            layer.Parent.TemplateFrame);
    
    public static DocumentFrame GetOrCreateDocumentFrame(
        Document documentInfo, TemplateFrameInfo templateFrame)
    {
        return documentInfo.GetOrCreateFrame(templateFrame.docType2ID[documentInfo.Type]);
    }
}
