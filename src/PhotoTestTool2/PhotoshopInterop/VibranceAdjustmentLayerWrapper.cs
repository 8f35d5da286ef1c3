/*
 * Wraps a vibrance adjustment layer, built either from an existing layer of vibrance kind or by a
 * private fabric passed to the base class. Reads fetch the layer's "Adjs" property with
 * ExecuteActionGet and take the first entry of that list. Writes send a "setd" action that
 * addresses the layer by id and carries only the values that were supplied. Every public setter
 * funnels into one private nullable overload, which holds the range check.
 */
using PhotoTestTool2.TemplateExport;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop;

public sealed class VibranceAdjustmentLayerWrapper : AdjustmentLayerWrapper
{
    public VibranceAdjustmentLayerWrapper(ArtLayer layer)
        : base(layer)
    {
        if (layer.Kind != PsLayerKind.psVibranceLayer)
            throw new ArgumentException(@"Layer should be a Vibrance correction layer.", nameof(layer));
    }

    private VibranceAdjustmentLayerWrapper(Document doc)
        : base(doc, new VibranceFabric(doc.Application))
    {
    }

    public static VibranceAdjustmentLayerWrapper Create(Document doc)
    {
        return new VibranceAdjustmentLayerWrapper(doc);
    }

    public static VibranceAdjustmentLayerWrapper FromLayer(ArtLayer layer)
    {
        return new VibranceAdjustmentLayerWrapper(layer);
    }

    /// <summary>
    /// GetOptionsDescriptor checks only that the key is present; GetInteger is called here without
    /// checking the value type.
    /// </summary>
    public int GetVibranceUnsafe()
    {
        var descriptor = GetOptionsDescriptor();
        var vibranceID = app.StringIDToTypeID("vibrance");

        return descriptor.GetInteger(vibranceID);
    }

    public int GetSaturationUnsafe()
    {
        var descriptor = GetOptionsDescriptor();
        var saturationID = app.CharIDToTypeID("Strt");

        return descriptor.GetInteger(saturationID);
    }

    private ActionDescriptor GetOptionsDescriptor()
    {
        // The reference names the "Adjs" property of the layer with Layer.id inside the document
        // with doc.id, and the read runs without an ActiveDocKeeper scope.
        ActionReference aRef = PS.CreateActionReference();
        int adjsID = app.CharIDToTypeID("Adjs");
        aRef.PutProperty(app.CharIDToTypeID("Prpr"), adjsID);
        aRef.PutIdentifier(app.CharIDToTypeID("Lyr "), Layer.id);
        aRef.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        ActionDescriptor result = app.ExecuteActionGet(aRef);
        if (!result.HasKey(adjsID))
            throw new PlatformNotSupportedException("Can't get `Adjs` key value");
        ActionList adjsList = result.GetList(adjsID);
        if (adjsList.Count == 0)
            throw new PlatformNotSupportedException("`Adjs` list is empty");
        // Only the first list entry is read. Both keys must be present there, even when the caller
        // wants just one of them, or PlatformNotSupportedException is thrown.
        ActionDescriptor descriptor = adjsList.GetObjectValue(0);
        var saturationID = app.CharIDToTypeID("Strt");
        var vibranceID = app.StringIDToTypeID("vibrance");
        if (!descriptor.HasKey(vibranceID) || !descriptor.HasKey(saturationID))
            throw new PlatformNotSupportedException("No `Strt` or 'vibrance' key found.");

        return descriptor;
    }

    public void SetSaturation(int saturation)
    {
        SetOptions(vibrance: null, saturation);
    }

    public void SetVibrance(int vibrance)
    {
        SetOptions(vibrance, saturation: null);
    }

    public void SetOptions(int vibrance, int saturation)
    {
        // The cast makes this call bind to the private int? overload; with two plain ints it would
        // resolve to this method again and recurse.
        SetOptions(vibrance, (int?)saturation);
    }

    private void SetOptions(int? vibrance, int? saturation)
    {
        // With neither value given, no action is sent and no range check is made.
        if (!vibrance.HasValue && !saturation.HasValue)
            return;

        // A null value does not match the relational pattern, so only supplied values are
        // range-checked. SetVibrance(150) throws here, while SetSaturation(-20) passes.
        if (vibrance is < -100 or > 100)
            throw new ArgumentOutOfRangeException(nameof(vibrance), vibrance, "Vibrance should be -100<=vibrance<=100 as it is in Photoshop.");
        if (saturation is < -100 or > 100)
            throw new ArgumentOutOfRangeException(nameof(saturation), saturation, "Saturation should be -100<=saturation<=100 as it is in Photoshop.");

        using (new ActiveDocKeeper(doc))
        {
            var sTID = app.CharIDToTypeID("setd");
            var sDesc3 = PS.CreateActionDescriptor();
            var sTID2 = app.CharIDToTypeID("null");
            var sRef = PS.CreateActionReference();
            var sTID2a = app.CharIDToTypeID(@"AdjL");
            sRef.PutIdentifier(sTID2a, Layer.id);
            sDesc3.PutReference(sTID2, sRef);
            var kTID = app.CharIDToTypeID("T   ");
            var sDesc4 = PS.CreateActionDescriptor();
            var vibranceID = app.StringIDToTypeID("vibrance");
            // Omitted values are left out of the descriptor, so SetSaturation(-20) sends only
            // "Strt" = -20.
            if (vibrance.HasValue)
                sDesc4.PutInteger(vibranceID, vibrance.Value);
            if (saturation.HasValue)
            {
                var saturationID = app.CharIDToTypeID("Strt");
                sDesc4.PutInteger(saturationID, saturation.Value);
            }
            // The settings object is typed with the "vibrance" ID regardless of which keys it
            // holds.
            sDesc3.PutObject(kTID, vibranceID, sDesc4);
            app.ExecuteAction(sTID, sDesc3, PsDialogModes.psDisplayNoDialogs);
        }
    }

    private class VibranceFabric : ILayerFabric
    {
        private readonly Application app;

        public VibranceFabric(Application app)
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
            sTID = app.CharIDToTypeID(@"Mk  ");
            aDesc = PS.CreateActionDescriptor();
            cTID = app.CharIDToTypeID(@"null");
            ActionReference aRef = PS.CreateActionReference();
            cTID2 = app.CharIDToTypeID(@"AdjL");
            aRef.PutClass(cTID2);
            aDesc.PutReference(cTID, aRef);
            kTID = app.CharIDToTypeID(@"Usng");
            aDesc2 = PS.CreateActionDescriptor();
            kTID2 = app.CharIDToTypeID("Type");
            kTID3 = app.StringIDToTypeID("vibrance");
            // The layer is created with only its "vibrance" class type and no initial values, then
            // read back from whichever document is active.
            aDesc2.PutClass(kTID2, kTID3);
            aDesc.PutObject(kTID, cTID2, aDesc2);
            app.ExecuteAction(sTID, aDesc, PsDialogModes.psDisplayNoDialogs);

            return app.ActiveDocument.ActiveLayerAsArtLayer();
        }
    }
}
