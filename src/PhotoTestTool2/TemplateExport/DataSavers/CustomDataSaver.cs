/*
 * Copies custom layer data between template frames and project documents. SaveToProject walks each
 * orientation of a frame and finds the project document for it. It clears that document frame's
 * collection once, then adds one project model per layer. RestoreFromProject looks up each layer's
 * key across the frames of all documents and hands the first match back to the layer. The two
 * delegates given to the constructor are the only state: one picks the keyed collection inside a
 * document frame, the other lists the layers of an orientation.
 */
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.TemplateExport.DataSavers;

public class CustomDataSaver<TItemType, TKeyType, TLayerType> : ICustomDataSaver
    where TItemType : ISmartCollectionItem<TKeyType>
    where TLayerType : TemplateLayerInfoBase
{
    readonly GetXmlDocumentFrameCollectionCollectionDelegate smartCollectionGetter;
    readonly GetTemplateOrientationInfoCollectionDelegate<TLayerType> orientationCollectionGetter;

    public CustomDataSaver(
        GetXmlDocumentFrameCollectionCollectionDelegate smartCollectionGetter,
        GetTemplateOrientationInfoCollectionDelegate<TLayerType> orientationCollectionGetter
    )
    {
        this.smartCollectionGetter = smartCollectionGetter;
        this.orientationCollectionGetter = orientationCollectionGetter;
    }

    public delegate SmartCollection<TItemType, TKeyType> GetXmlDocumentFrameCollectionCollectionDelegate(
        DocumentFrame documentFrame);

    public virtual void SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project)
    {
        // Tracks the frames already cleared. When two orientations map to the same document frame,
        // the second pass must not wipe what the first one added.
        var docFrames = new HashSet<DocumentFrame>();
        foreach (var orientationPair in templateFrame.orientations)
        {
            var currentOrientationDocInfo = project.GetDocumentInfoByOrientation(orientationPair.Key);
            // Orientations with no matching project document are skipped.
            if (currentOrientationDocInfo == null) continue;

            var docFrame = CustomDataSaver.GetOrCreateDocumentFrame(currentOrientationDocInfo, templateFrame);
            if (docFrames.Add(docFrame))
            {
                smartCollectionGetter(docFrame).Clear();  // Removal stale data
            }

            foreach (var layerInfo in orientationCollectionGetter(orientationPair.Value))
            {
                // Each layer must implement ICustomData for these item and key types, or the cast
                // throws.
                SaveLayerInfo((ICustomData<TItemType, TKeyType>)layerInfo, docFrame);
            }
        }
    }

    public virtual void RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame)
    {
        foreach (var orientationPair in templateFrame.orientations)
        {
            // Frames are taken from every project document, and created where absent, not only
            // from the document for this orientation.
            var docFrames = project.GetAllDocuments().Select(x =>
                    CustomDataSaver.GetOrCreateDocumentFrame(x, templateFrame))
                .ToArray();

            foreach (var layerInfo in orientationCollectionGetter(orientationPair.Value))
            {
                foreach (var docFrame in docFrames)
                {
                    // The first frame whose collection holds the layer's key wins, and later
                    // frames are not searched.
                    if (RestoreLayerInfo((ICustomData<TItemType, TKeyType>)layerInfo, docFrame)) break;
                }
            }
        }
    }

    public virtual string Validate(Ptt2Project project, TemplateFrameInfo templateFrame, Core.PSDParseContext context)
    {
        return String.Empty;
    }

    protected virtual bool RestoreLayerInfo(ICustomData<TItemType, TKeyType> info, DocumentFrame documentFrame)
    {
        // A false return means this frame lacks the key, so the layer keeps its current data
        // unless a later frame has it.
        var item = smartCollectionGetter(documentFrame).Get(info.Key);

        if (item != null)
        {
            info.RestoreFromProject(item);
            return true;
        }

        //Проблему нужно репортить при превалидации
        return false;
    }

    protected virtual TKeyType SaveLayerInfo(ICustomData<TItemType, TKeyType> info, DocumentFrame documentFrame) =>
        SaveLayerInfo(info, documentFrame, smartCollectionGetter);

    /// <summary>
    /// Returns the key of the added model, read from the model itself rather than from the layer.
    /// </summary>
    public static TKeyType SaveLayerInfo(ICustomData<TItemType, TKeyType> info, DocumentFrame documentFrame,
        GetXmlDocumentFrameCollectionCollectionDelegate smartCollectionGetter)
    {
        var collection = smartCollectionGetter(documentFrame);
        var item = info.GetProjectXmlModel();
        collection.Add(item);

        return item.Key;
    }
}
