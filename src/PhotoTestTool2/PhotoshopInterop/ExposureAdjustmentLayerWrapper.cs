/*
 * Wraps an exposure adjustment layer: it either checks that an existing ArtLayer has the exposure
 * kind or creates a new one through a private fabric handed to the AdjustmentLayerWrapper base.
 * Both creation and SetOptions build Action Manager descriptors by type ID and run them with
 * dialogs suppressed. The fabric creates the layer with a default preset of exposure 0, offset 0
 * and gamma 1, and SetOptions later replaces these three values on the layer it addresses by id.
 */
using PhotoTestTool2.TemplateExport;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop;

public sealed class ExposureAdjustmentLayerWrapper : AdjustmentLayerWrapper
{

    public ExposureAdjustmentLayerWrapper(ArtLayer layer)
        : base(layer)
    {
        if (layer.Kind != PsLayerKind.psExposureLayer)
            throw new ArgumentException(@"Layer should be a Exposure correction layer.", nameof(layer));
    }

    /// <summary>
    /// Reachable only through Create, which builds the layer in doc via ExposureFabric.
    /// </summary>
    private ExposureAdjustmentLayerWrapper(Document doc)
        : base(doc, new ExposureFabric(doc.Application))
    {
    }

    public static ExposureAdjustmentLayerWrapper Create(Document doc)
    {
        return new ExposureAdjustmentLayerWrapper(doc);
    }

    public static ExposureAdjustmentLayerWrapper FromLayer(ArtLayer layer)
    {
        return new ExposureAdjustmentLayerWrapper(layer);
    }

    private class ExposureFabric : ILayerFabric
    {

        private readonly Application app;

        public ExposureFabric(Application app)
        {
            this.app = app;
        }

        public ArtLayer Create()
        {
            int sTID;
            int cTID;
            int cTID2;
            ActionDescriptor aDesc;
            int kTID;
            ActionDescriptor aDesc2;
            int kTID2;
            int kTID3;
            int kTID4;
            int kTID5;
            int kTID6;
            int kTID7;
            int kTID8;
            sTID = app.CharIDToTypeID(@"Mk  ");
            aDesc = PS.CreateActionDescriptor();
            cTID = app.CharIDToTypeID(@"null");
            ActionReference aRef = PS.CreateActionReference();
            cTID2 = app.CharIDToTypeID(@"AdjL");
            aRef.PutClass(cTID2);
            aDesc.PutReference(cTID, aRef);
            kTID = app.CharIDToTypeID(@"Usng");
            aDesc2 = PS.CreateActionDescriptor();
            kTID2 = app.CharIDToTypeID(@"Type");
            var aDesc3 = PS.CreateActionDescriptor();
            kTID3 = app.StringIDToTypeID(@"presetKind");
            kTID4 = app.StringIDToTypeID(@"presetKindType");
            kTID5 = app.StringIDToTypeID(@"presetKindDefault");
            aDesc3.PutEnumerated(kTID3, kTID4, kTID5);
            kTID6 = app.CharIDToTypeID(@"Exps");
            aDesc3.PutDouble(kTID6, 0.0);
            kTID7 = app.CharIDToTypeID(@"Ofst");
            aDesc3.PutDouble(kTID7, 0.0);
            kTID8 = app.StringIDToTypeID(@"gammaCorrection");
            aDesc3.PutDouble(kTID8, 1.0);
            // The settings object is typed by the "Exps" ID, the same ID used as the exposure key.
            // It is nested under "Type" inside the "Usng" descriptor of class "AdjL".
            aDesc2.PutObject(kTID2, kTID6, aDesc3);
            aDesc.PutObject(kTID, cTID2, aDesc2);
            app.ExecuteAction(sTID, aDesc, PsDialogModes.psDisplayNoDialogs);

            // The new layer is read back from the application's active document, not from a
            // document held by the fabric, so the target document must be active when Create runs.
            return app.ActiveDocument.ActiveLayerAsArtLayer();
        }

    }

    public void SetOptions(double exposure, double offset, double gamma)
    {
        // The action runs inside a using block of ActiveDocKeeper over doc, which is disposed even
        // when ExecuteAction throws.
        using (new ActiveDocKeeper(doc))
        {
            var sTID = app.CharIDToTypeID("setd");
            var sDesc3 = PS.CreateActionDescriptor();
            var sTID2 = app.CharIDToTypeID("null");
            var sRef = PS.CreateActionReference();
            var sTID2a = app.CharIDToTypeID(@"AdjL");
            // The target is given by Layer.id rather than by the current selection.
            sRef.PutIdentifier(sTID2a, Layer.id);
            sDesc3.PutReference(sTID2, sRef);
            var kTID = app.CharIDToTypeID("T   ");
            var sDesc4 = PS.CreateActionDescriptor();
            var kTID2 = app.StringIDToTypeID("presetKind");
            var kTID3 = app.StringIDToTypeID("presetKindType");
            // The preset kind is set to custom alongside the three values, whereas the fabric set
            // it to default.
            var kTID4 = app.StringIDToTypeID("presetKindCustom");
            sDesc4.PutEnumerated(kTID2, kTID3, kTID4);
            var kTID5 = app.CharIDToTypeID("Exps");  
            sDesc4.PutDouble(kTID5, exposure);
            var kTID6 = app.CharIDToTypeID("Ofst");
            sDesc4.PutDouble(kTID6, offset);
            var kTID7 = app.StringIDToTypeID("gammaCorrection");
            sDesc4.PutDouble(kTID7, gamma);
            sDesc3.PutObject(kTID, kTID5, sDesc4);
            app.ExecuteAction(sTID, sDesc3, PsDialogModes.psDisplayNoDialogs);
        }
    }
}
