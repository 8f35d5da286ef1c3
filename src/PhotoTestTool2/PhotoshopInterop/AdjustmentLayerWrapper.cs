/*
 * Base for adjustment layer wrappers that either create a new layer through a subclass-supplied
 * ILayerFabric or wrap an existing layer, keeping its document and application for later actions.
 */
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.PhotoshopInterop;

public abstract class AdjustmentLayerWrapper
{
    protected readonly Photoshop.Application app;
    protected readonly Photoshop.Document doc;

    public Photoshop.ArtLayer Layer { get; }

    protected AdjustmentLayerWrapper(Photoshop.Document doc, ILayerFabric fabric)
    {
        ArgumentNullException.ThrowIfNull(doc);
        ArgumentNullException.ThrowIfNull(fabric);
        this.doc = doc;
        this.app = doc.Application;
        // The fabrics read the new layer from app.ActiveDocument, so creation runs inside an
        // ActiveDocKeeper scope for doc.
        using (new ActiveDocKeeper(doc))
        {
            Layer = fabric.Create();
        }
    }

    protected AdjustmentLayerWrapper(Photoshop.ArtLayer layer)
    {
        ArgumentNullException.ThrowIfNull(layer);
        doc = layer.GetParentDocument();
        app = layer.Application;
        Layer = layer;
    }

    protected interface ILayerFabric
    {
        Photoshop.ArtLayer Create();
    }
}
