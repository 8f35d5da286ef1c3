/*
 * Wraps a Brightness/Contrast adjustment layer. Create adds a new one to a document through an "Mk
 * " action, FromLayer accepts only an existing layer of that kind, and SetOptions rewrites its
 * values through a "setd" action addressed by layer id. Both actions run with psDisplayNoDialogs,
 * so no dialog is shown while they execute.
 */
namespace PhotoTestTool2.PhotoshopInterop;

using Photoshop;

public sealed class BrightnessContrastAdjustmentLayerWrapper : AdjustmentLayerWrapper
{
    private BrightnessContrastAdjustmentLayerWrapper(Document doc) : base(doc, new BrightnessContrastFabric(doc.Application))
    {
    }

    public BrightnessContrastAdjustmentLayerWrapper(ArtLayer layer) : base(layer)
    {
        // The kind check rejects any other adjustment layer before an action can target it.
        if (layer.Kind != PsLayerKind.psBrightnessContrastLayer)
        {
            throw new ArgumentException("Layer should be a Brightness/Contrast correction layer.", nameof(layer));
        }
    }

    public static BrightnessContrastAdjustmentLayerWrapper Create(Document doc)
    {
        return new BrightnessContrastAdjustmentLayerWrapper(doc);
    }
    
    public static BrightnessContrastAdjustmentLayerWrapper FromLayer(ArtLayer layer)
    {
        return new BrightnessContrastAdjustmentLayerWrapper(layer);
    }

    /// <summary>
    /// Brightness and contrast are passed on without range checks here. useLegacyMode is written on
    /// every call, so omitting it sets the layer back to non-legacy mode.
    /// </summary>
    public void SetOptions(int brightness, int contrast, bool useLegacyMode = false)
    {
        // The action runs while an ActiveDocKeeper scope is held for this wrapper's document.
        using (new TemplateExport.ActiveDocKeeper(doc))
        {
            int idsetd = app.CharIDToTypeID("setd");
            ActionDescriptor desc10 = PS.CreateActionDescriptor();
            int idnull = app.CharIDToTypeID("null");
            ActionReference ref6 = PS.CreateActionReference();
            int idAdjL = app.CharIDToTypeID("AdjL");
            // The target is the wrapped layer, referenced by its id rather than by the current
            // selection.
            ref6.PutIdentifier(idAdjL, this.Layer.id);
            desc10.PutReference(idnull, ref6);
            int idT = app.CharIDToTypeID("T   ");
            ActionDescriptor desc11 = PS.CreateActionDescriptor();
            int idBrgh = app.CharIDToTypeID("Brgh");
            desc11.PutInteger(idBrgh, brightness);
            int idCntr = app.CharIDToTypeID("Cntr");
            desc11.PutInteger(idCntr, contrast);
            int iduseLegacy = app.StringIDToTypeID("useLegacy");
            desc11.PutBoolean(iduseLegacy, useLegacyMode);
            int idBrgC = app.CharIDToTypeID("BrgC");
            desc10.PutObject(idT, idBrgC, desc11);
            app.ExecuteAction(idsetd, desc10, PsDialogModes.psDisplayNoDialogs);
        }
    }
    
    /// <summary>
    /// Creates a Brightness/Contrast adjustment layer and returns the active layer of
    /// app.ActiveDocument, relying on the new layer becoming active.
    /// </summary>
    private class BrightnessContrastFabric : ILayerFabric
    {
        private readonly Photoshop.Application app;

        public BrightnessContrastFabric(Photoshop.Application app)
        {
            this.app = app;
        }

        public Photoshop.ArtLayer Create()
        {
            int idMk = app.CharIDToTypeID("Mk  ");
            ActionDescriptor actionDescr = PS.CreateActionDescriptor();
            int idnull = app.CharIDToTypeID("null");
            ActionReference actionRef = PS.CreateActionReference();
            int idAdjL = app.CharIDToTypeID("AdjL");
            actionRef.PutClass(idAdjL);
            actionDescr.PutReference(idnull, actionRef);
            int idusing = app.CharIDToTypeID("Usng");
            ActionDescriptor hslDescr = PS.CreateActionDescriptor();
            int idType = app.CharIDToTypeID("Type");
            ActionDescriptor type = PS.CreateActionDescriptor();
            int iduseLegacy = app.StringIDToTypeID("useLegacy");
            // New layers start in non-legacy mode; brightness and contrast are left to a later
            // SetOptions call.
            type.PutBoolean(iduseLegacy, false);
            int idBrgC = app.CharIDToTypeID("BrgC");
            hslDescr.PutObject(idType, idBrgC, type);
            actionDescr.PutObject(idusing, idAdjL, hslDescr);
            app.ExecuteAction(idMk, actionDescr, PsDialogModes.psDisplayNoDialogs);
            return DocumentExtensions.ActiveLayerAsArtLayer(app.ActiveDocument);
        }
    }
}
