/*
 * Wraps a Hue/Saturation adjustment layer. Create makes a new one with the default preset and Clrz
 * false, FromLayer wraps an existing layer after checking its kind, and SetOptions replaces its
 * settings through a "setd" action addressed by layer id. Creation and updates both run with
 * dialogs suppressed, inside an ActiveDocKeeper scope for the wrapped document.
 */
namespace PhotoTestTool2.PhotoshopInterop;

using Photoshop;

public sealed class HslAdjustmentLayerWrapper : AdjustmentLayerWrapper
{
    private HslAdjustmentLayerWrapper(Document doc) : base(doc, new HslFabric(doc.Application))
    {
    }

    public HslAdjustmentLayerWrapper(ArtLayer layer) : base(layer)
    {
        // Any other layer kind is rejected here, before SetOptions can send Hue/Saturation
        // settings to it.
        if (layer.Kind != PsLayerKind.psHueSaturationLayer)
        {
            throw new ArgumentException("Layer should be a Hue/Saturation correction layer.", nameof(layer));
        }
    }

    public static HslAdjustmentLayerWrapper Create(Document doc)
    {
        return new HslAdjustmentLayerWrapper(doc);
    }
    
    public static HslAdjustmentLayerWrapper FromLayer(ArtLayer layer)
    {
        return new HslAdjustmentLayerWrapper(layer);
    }

    /// <summary>
    /// The three values go to Photoshop unchanged; no range check is done here.
    /// </summary>
    public void SetOptions(int hue, int saturation, int lightness)
    {
        using (new TemplateExport.ActiveDocKeeper(doc))
        {
            int idsetd = app.CharIDToTypeID("setd");
            ActionDescriptor desc231 = PS.CreateActionDescriptor();
            int idnull = app.CharIDToTypeID("null");
            ActionReference ref19 = PS.CreateActionReference();
            int idAdjL = app.CharIDToTypeID("AdjL");
            ref19.PutIdentifier(idAdjL, this.Layer.id);
            desc231.PutReference(idnull, ref19);
            int idT = app.CharIDToTypeID("T   ");
            ActionDescriptor desc232 = PS.CreateActionDescriptor();
            int idpresetKind = app.StringIDToTypeID("presetKind");
            int idpresetKindType = app.StringIDToTypeID("presetKindType");
            int idpresetKindCustom = app.StringIDToTypeID("presetKindCustom");
            // Switches the preset kind from the default set at creation to custom, alongside the
            // values written below.
            desc232.PutEnumerated(idpresetKind, idpresetKindType, idpresetKindCustom);
            int idAdjs = app.CharIDToTypeID("Adjs");
            // The adjustment list holds a single entry with hue, saturation and lightness, so one
            // set of values is written per call.
            ActionList list18 = PS.CreateActionList();
            ActionDescriptor desc233 = PS.CreateActionDescriptor();
            int idH = app.CharIDToTypeID("H   ");
            desc233.PutInteger(idH, hue);
            int idStrt = app.CharIDToTypeID("Strt");
            desc233.PutInteger(idStrt, saturation);
            int idLght = app.CharIDToTypeID("Lght");
            desc233.PutInteger(idLght, lightness);
            int idHst2 = app.CharIDToTypeID("Hst2");
            list18.PutObject(idHst2, desc233);
            desc232.PutList(idAdjs, list18);
            int idHStr = app.CharIDToTypeID("HStr");
            desc231.PutObject(idT, idHStr, desc232);
            app.ExecuteAction(idsetd, desc231, PsDialogModes.psDisplayNoDialogs);
        }
    }
    
    private class HslFabric : ILayerFabric
    {
        private readonly Photoshop.Application app;

        public HslFabric(Photoshop.Application app)
        {
            this.app = app;
        }

        /// <summary>
        /// Makes the layer through an "Mk  " action and returns the active layer of
        /// app.ActiveDocument. This relies on the new layer becoming active and on the base
        /// constructor keeping doc active during the call.
        /// </summary>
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
            int idpresetKind = app.StringIDToTypeID("presetKind");
            int idpresetKindType = app.StringIDToTypeID("presetKindType");
            int idpresetKindDefault = app.StringIDToTypeID("presetKindDefault");
            // The new layer starts with the default preset and Clrz false; the actual values come
            // later from SetOptions.
            type.PutEnumerated(idpresetKind, idpresetKindType, idpresetKindDefault);
            int idClrz = app.CharIDToTypeID("Clrz");
            type.PutBoolean(idClrz, false);
            int idHStr = app.CharIDToTypeID("HStr");
            hslDescr.PutObject(idType, idHStr, type);
            actionDescr.PutObject(idusing, idAdjL, hslDescr);
            app.ExecuteAction(idMk, actionDescr, PsDialogModes.psDisplayNoDialogs);
            return DocumentExtensions.ActiveLayerAsArtLayer(app.ActiveDocument);
        }
    }
}
