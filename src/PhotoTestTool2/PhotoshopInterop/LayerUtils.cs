/*
 * Extension and helper methods that act on Photoshop layers and layer sets by building action
 * descriptors and references, then sending them through ExecuteAction or reading properties back
 * through ExecuteActionGet. Most public entry points for art layers and layer sets wrap their
 * argument with AsWrapper and pass it to one generic Impl method, so both kinds share one code
 * path. Layers are addressed either by id together with their parent document id, or through the
 * targeted-layer reference, which means whatever is currently selected. Several operations depend
 * on Photoshop making its result the active layer or document, and read the result back from there
 * right after the action runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GeometryPrimitives;
using Photoshop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.PhotoshopInterop;

public static class LayerUtils
{
    #region Interface

    /// <summary>
    /// Both overloads go to GetAnimatedPropertiesImpl. Only the ArtLayer path can give a non-empty
    /// non-affine transform, because the Impl checks for a smart-object art layer.
    /// </summary>
    public static AnimatedProperties GetAnimatedProperties(LayerSet set)
    {
        return GetAnimatedPropertiesImpl(set.AsWrapper());
    }

    public static AnimatedProperties GetAnimatedProperties(ArtLayer layer)
    {
        return GetAnimatedPropertiesImpl(layer.AsWrapper());
    }

    /// <summary>
    /// Returns whatever layer DuplicateImpl finds active after the Duplicate action. The
    /// null-forgiving Layer access expects that result to be an art-layer wrapper, which the cast
    /// to T in DuplicateImpl enforces.
    /// </summary>
    public static ArtLayer DuplicateDoneRight(this ArtLayer layer)
    {
        return DuplicateImpl(layer.AsWrapper()).Layer!;
    }

    public static LayerSet DuplicateDoneRight(this LayerSet set)
    {
        return DuplicateImpl(set.AsWrapper()).LayerSet!;
    }

    /// <summary>
    /// Unlike DuplicateDoneRight, this duplicates with a move-with-copy into a temporary group. The
    /// copy is found inside that group and selected before it is returned.
    /// </summary>
    public static ArtLayer DuplicateViaMove(this ArtLayer layer)
    {
        return DuplicateViaMoveImpl(layer.AsWrapper()).Layer!;
    }

    public static LayerSet DuplicateViaMove(this LayerSet set)
    {
        return DuplicateViaMoveImpl(set.AsWrapper()).LayerSet!;
    }

    public static LayerSet DuplicateInNewDocument(this LayerSet layer)
    {
        // Selection goes through the application's active document id, so the set must belong to
        // that document. addToSelection false makes it the only selected layer, which
        // DuplicateActiveSetInNewDocument needs because it works on the active layer.
        var app = layer.Application;
        var doc = app.ActiveDocument;

        PhotoUtils.SelectLayerById(app, layer.id, doc.id, addToSelection: false, makeVisible: false);
        return DuplicateActiveSetInNewDocument(app);
    }

    /// <summary>
    /// Duplicate layer set in a new document with proper properties (unlike "Duplicate into New Document" menu item):
    /// - Clipping masks
    /// - Color ranges in masks
    /// - Non-uniform resize
    /// </summary>
    private static LayerSet DuplicateActiveSetInNewDocument(Application app)
    {
        // The guard runs before any action is sent, so calling this with an art layer active
        // changes nothing in Photoshop.
        if (app.ActiveDocument.ActiveLayer is not LayerSet)
            throw new InvalidOperationException($"{nameof(DuplicateActiveSetInNewDocument)} works only for {nameof(LayerSet)}");

        int cidNull = app.CharIDToTypeID("null");
        int cidMk = app.CharIDToTypeID("Mk  ");
        int cidDcmn = app.CharIDToTypeID("Dcmn");
        int cidUsng = app.CharIDToTypeID("Usng");
        int cidVrsn = app.CharIDToTypeID("Vrsn");

        int cidLyr = app.CharIDToTypeID("Lyr ");
        int cidOrdn = app.CharIDToTypeID("Ordn");
        int cidTrgt = app.CharIDToTypeID("Trgt");

        // The Make request names the document class as what to create and the targeted layer, that
        // is the active set, as its source.
        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        {
            ActionReference reference = PS.CreateActionReference();
            reference.PutClass(cidDcmn);
            descriptor.PutReference(cidNull, reference); // ActionReference

            ActionReference reference1 = PS.CreateActionReference();
            reference1.PutEnumerated(cidLyr, cidOrdn, cidTrgt);
            descriptor.PutReference(cidUsng, reference1); // ActionReference

            descriptor.PutInteger(cidVrsn, 5); // integer
        }
        app.ExecuteAction(cidMk, descriptor, PsDialogModes.psDisplayNoDialogs);

        // The created document is read as the application's active document, and its active layer
        // is returned as the copied set.
        return app.ActiveDocument.ActiveLayerAsLayerSet();
    }

    public static double GetFillOpacity(LayerSet set)
    {
        var app = set.Application;
        var parent = set.GetParentDocument();

        var cidFillOpacity = app.StringIDToTypeID("fillOpacity"); // TypeID

        ActionReference reference = PS.CreateActionReference();
        // Both identifiers go into one reference, so the lookup is tied to the set's own document
        // as well as its layer id.
        reference.PutIdentifier(app.CharIDToTypeID("Lyr "), set.id);
        reference.PutIdentifier(app.CharIDToTypeID("Dcmn"), parent.id);

        ActionDescriptor descriptor = app.ExecuteActionGet(reference);

        // The raw fillOpacity is divided by 2.55. A raw 255 gives 100, and 127.5 gives 50.
        return descriptor.GetDouble(cidFillOpacity) / 2.55;
    }

    public static List<Point2D> GetNonAffineTransform(ArtLayer artLayer) // Bonus - возможно https://community.adobe.com/t5/photoshop-ecosystem-discussions/script-to-easy-reset-non-affine-transform-of-smart-object/m-p/11580424
    {
        var app = artLayer.Application;

        ActionReference reference = PS.CreateActionReference();
        int cidOrdn = app.CharIDToTypeID("Ordn");
        int cidTrgt = app.CharIDToTypeID("Trgt");
        int cidLyr = app.CharIDToTypeID("Lyr ");
        int cidNull = app.CharIDToTypeID("null");
        reference.PutIdentifier(cidLyr, artLayer.id);
        var smartObjectMore = app.ExecuteActionGet(reference);

        // nonAffineTransform is read from the smartObjectMore object as a flat list of doubles.
        // Each consecutive pair becomes one point: indices 0 and 1 make the first point, and 6 and
        // 7 make the last. The code expects at least eight entries.
        var psNonAffineTransform = smartObjectMore.GetObjectValue(app.StringIDToTypeID("smartObjectMore")).GetList(app.StringIDToTypeID("nonAffineTransform"));

        return
        [
            new Point2D(psNonAffineTransform.GetDouble(0), psNonAffineTransform.GetDouble(1)),
            new Point2D(psNonAffineTransform.GetDouble(2), psNonAffineTransform.GetDouble(3)),
            new Point2D(psNonAffineTransform.GetDouble(4), psNonAffineTransform.GetDouble(5)),
            new Point2D(psNonAffineTransform.GetDouble(6), psNonAffineTransform.GetDouble(7))
        ];
    }

    /// <summary>
    /// https://learn.adobe.com/photoshop-for-enterprise/developers/tools-and-resources/scripting-resources/scripting-tools/photoshop-windows-scripting-guide-2020.html#wwSupportForLinkedLayers - linkSelectedLayers
    /// </summary>
    public static void LinkSelectedLayers(Application app)
    {
        // The action uses the targeted-layer reference, so it links whatever layers are selected
        // at call time. Select them first, for example with PhotoUtils.SelectLayerById and
        // addToSelection set.
        var idAction = app.StringIDToTypeID("linkSelectedLayers");
        var idNull = app.CharIDToTypeID("null");
        var idLyr = app.CharIDToTypeID("Lyr ");
        var idOrdn = app.CharIDToTypeID("Ordn");
        var idTrgt = app.CharIDToTypeID("Trgt");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        var reference1 = PS.CreateActionReference();
        reference1.PutEnumerated(idLyr, idOrdn, idTrgt);
        descriptor1.PutReference(idNull, reference1);
        app.ExecuteAction(idAction, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// https://learn.adobe.com/photoshop-for-enterprise/developers/tools-and-resources/scripting-resources/scripting-tools/photoshop-windows-scripting-guide-2020.html#wwSupportForLinkedLayers - linkSelectedLayers
    /// </summary>
    public static void UnlinkSelectedLayers(Application app)
    {
        // The request has the same shape as LinkSelectedLayers and differs only in the action
        // string ID, so it also applies to the current selection.
        var idAction = app.StringIDToTypeID("unlinkSelectedLayers");
        var idNull = app.CharIDToTypeID("null");
        var idLyr = app.CharIDToTypeID("Lyr ");
        var idOrdn = app.CharIDToTypeID("Ordn");
        var idTrgt = app.CharIDToTypeID("Trgt");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        var reference1 = PS.CreateActionReference();
        reference1.PutEnumerated(idLyr, idOrdn, idTrgt);
        descriptor1.PutReference(idNull, reference1);
        app.ExecuteAction(idAction, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    #endregion

    #region Implementation

    private static AnimatedProperties GetAnimatedPropertiesImpl(PsLayerOrSetWrapper layerOrSet)
    {
        var doc = layerOrSet.GetParentDocument();
        var app = layerOrSet.Application;

        var cidLefx = app.CharIDToTypeID("Lefx");
        var cidFillOpacity = app.StringIDToTypeID("fillOpacity");

        ActionReference reference = PS.CreateActionReference();
        reference.PutIdentifier(app.CharIDToTypeID("Lyr "), layerOrSet.id);
        reference.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);

        // One ExecuteActionGet returns the layer's descriptor, from which fill opacity, visibility
        // and layer effects are read. Bounds and opacity come from the wrapper instead.
        ActionDescriptor descriptor = app.ExecuteActionGet(reference);
        var boundsRect = layerOrSet.GetBoundsRect();

        // Stays empty for layer sets and for art layers that are not smart objects.
        List<Point2D> nonAffineTransform = [];
        // Nested layer sets are not SmartObjects https://community.adobe.com/t5/illustrator/script-to-get-the-original-size-of-placed-artwork-file/m-p/10167096#M58717

        if ((layerOrSet as PsArtLayerWrapper)?.Layer is {Kind: PsLayerKind.psSmartObjectLayer} smartObjectLayer)
        {
            nonAffineTransform = GetNonAffineTransform(smartObjectLayer);
        }

        double fillOpacity = descriptor.GetDouble(cidFillOpacity);
        double opacity = layerOrSet.Opacity;

        // Stays empty unless the descriptor has a layer-effects key. In that case blendMode gets
        // the MakeString text of the whole layer-effects object.
        string blendMode = "";
        var visible = descriptor.GetBoolean(app.CharIDToTypeID("Vsbl"));

        if (descriptor.HasKey(cidLefx))
        {
            blendMode = descriptor.GetObjectValue(cidLefx).MakeString();
        }

        return new AnimatedProperties(boundsRect, nonAffineTransform, fillOpacity, opacity, blendMode, visible);
    }

    private static void IntersectLayerMaskWithSelection(ArtLayer layer)
    {
        IntersectLayerMaskWithSelectionImpl(layer.AsWrapper());
    }

    private static void IntersectLayerMaskWithSelection(LayerSet set)
    {
        IntersectLayerMaskWithSelectionImpl(set.AsWrapper());
    }

    /// <summary>
    /// Builds an Intersect action whose target is the mask channel of the layer given by id and
    /// whose operand is the selection channel. The layer's mask is combined with the current
    /// selection.
    /// </summary>
    private static void IntersectLayerMaskWithSelectionImpl(PsLayerOrSetWrapper layerOrSet)
    {
        var app = layerOrSet.Application;

        var idIntr = app.CharIDToTypeID("Intr");
        var idNull = app.CharIDToTypeID("null");
        var idChnl = app.CharIDToTypeID("Chnl");
        var idLyr = app.CharIDToTypeID("Lyr ");
        var idMsk = app.CharIDToTypeID("Msk ");
        var idWith = app.CharIDToTypeID("With");
        var idFsel = app.CharIDToTypeID("fsel");
        var idVrsn = app.CharIDToTypeID("Vrsn");
        var idmaskParameters = app.StringIDToTypeID("maskParameters");

        ActionDescriptor descriptor1 = PS.CreateActionDescriptor();
        ActionReference reference1 = PS.CreateActionReference();
        ActionReference reference2 = PS.CreateActionReference();
        {
            // The enumerated mask channel together with the layer id addresses that layer's own
            // mask, not the mask of whichever layer is active.
            reference1.PutEnumerated(idChnl, idChnl, idMsk);
            reference1.PutIdentifier(idLyr, layerOrSet.id);
            descriptor1.PutReference(idNull, reference1); // ActionReference

            reference2.PutProperty(idChnl, idFsel);
            descriptor1.PutReference(idWith, reference2); // ActionReference

            descriptor1.PutInteger(idVrsn, 1); // integer

            descriptor1.PutBoolean(idmaskParameters, true);
        }
        app.ExecuteAction(idIntr, descriptor1, PsDialogModes.psDisplayNoDialogs);
    }

    /// <summary>
    /// Duplicates the layer addressed by id and document id, then takes the document's active layer
    /// as the result, so it depends on the copy becoming active. The cast to T throws
    /// InvalidCastException if FromObject returns a different wrapper kind than the input.
    /// </summary>
    private static T DuplicateImpl<T>(T layerOrSet) where T : PsLayerOrSetWrapper
    {
        var app = layerOrSet.Application;
        var doc = layerOrSet.GetParentDocument();

        var idDplc = app.CharIDToTypeID("Dplc");
        var idnull = app.CharIDToTypeID("null");
        var idLyr = app.CharIDToTypeID("Lyr ");
        var idVrsn = app.CharIDToTypeID("Vrsn");
        var idDcmn = app.CharIDToTypeID("Dcmn");

        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        var reference = PS.CreateActionReference();
        reference.PutIdentifier(idLyr, layerOrSet.id);
        reference.PutIdentifier(idDcmn, doc.id);
        descriptor.PutReference(idnull, reference);
        descriptor.PutInteger(idVrsn, 5); // 5 - default value

        app.ExecuteAction(idDplc, descriptor, PsDialogModes.psDisplayNoDialogs);

        return (T)PsLayerOrSetWrapper.FromObject(doc.ActiveLayer);
    }

    private static T DuplicateViaMoveImpl<T>(T layerOrSet) where T : PsLayerOrSetWrapper
    {
        var app = layerOrSet.Application;
        var doc = layerOrSet.GetParentDocument();
        // The temporary group is created before the index is read below and before the move runs,
        // so the copy lands inside the group and can be picked out from it afterwards.
        var tmpGroup = layerOrSet.MakeGroupFromLayer("__ungroup_me___");

        var idMove = app.CharIDToTypeID("move");
        var idnull = app.CharIDToTypeID("null");
        var idLyr = app.CharIDToTypeID("Lyr ");
        var idDcmn = app.CharIDToTypeID("Dcmn");
        var idT = app.CharIDToTypeID("T   ");
        var idDplc = app.CharIDToTypeID("Dplc");
        var idAdjs = app.CharIDToTypeID("Adjs");
        var idVrsn = app.CharIDToTypeID("Vrsn");

        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        var reference = PS.CreateActionReference();
        ActionReference reference1 = PS.CreateActionReference();

        reference.PutIdentifier(idLyr, layerOrSet.id);
        reference.PutIdentifier(idDcmn, doc.id);
        descriptor.PutReference(idnull, reference);
        // This is read after MakeGroupFromLayer, so it is the layer's index once the temporary
        // group exists. The move targets this index with duplicate set to true.
        reference1.PutIndex(idLyr, layerOrSet.GetLayerOrSetIndex());
        descriptor.PutReference(idT, reference1);
        descriptor.PutBoolean(idDplc, true);
        descriptor.PutBoolean(idAdjs, false);
        descriptor.PutInteger(idVrsn, 5); // 5 - default

        app.ExecuteAction(idMove, descriptor, PsDialogModes.psDisplayNoDialogs);

        var underlyingOriginalLayerOrSet = layerOrSet.UnderlyingObject;
        // The group is expected to hold the original and the copy, so the first child that is not
        // the original object is taken as the duplicate. First throws InvalidOperationException if
        // no such child exists.
        var duplicatedLayerSet = (T)PsLayerOrSetWrapper.FromObject(tmpGroup.Layers.Cast<object>().First(x => x != underlyingOriginalLayerOrSet));

        tmpGroup.Ungroup();
        // The copy is selected after Ungroup, so the caller receives it as the current selection.
        duplicatedLayerSet.SelectLayer();

        return duplicatedLayerSet;
    }

    /// <summary>
    /// Tries a plain Merge first. A COMException is rethrown unless the set belongs to the active
    /// document. In that case the merge is retried on a new temporary group made around the set,
    /// and that result is returned. A second failure propagates.
    /// </summary>
    public static ArtLayer MergeCorrected(this LayerSet layerSet)
    {
        try
        {
            return layerSet.Merge();
        }
        catch (COMException)
        {
            if (layerSet.GetParentDocument() != layerSet.Application.ActiveDocument)
                throw;

            // https://community.adobe.com/t5/photoshop-ecosystem-discussions/applying-oncanvas-spotcolori-corrections-in-concurrent-smart-object-updates/m-p/12023800#M325637
            return layerSet.MakeGroupFromLayer("__delete__me__").Merge();
        }
    }

    /// <summary>
    /// Queries only the Grup property of the layer, addressed by id and document id, and returns
    /// that boolean. A null layer throws ArgumentNullException before any call to Photoshop.
    /// </summary>
    public static bool IsClippingMask(this ArtLayer layer)
    {
        ArgumentNullException.ThrowIfNull(layer);

        var app = layer.Application;
        var doc = layer.GetParentDocument();

        var cidGrup = app.CharIDToTypeID("Grup");

        ActionReference reference = PS.CreateActionReference();
        reference.PutProperty(app.CharIDToTypeID("Prpr"), cidGrup);
        reference.PutIdentifier(app.CharIDToTypeID("Lyr "), layer.id);
        reference.PutIdentifier(app.CharIDToTypeID("Dcmn"), doc.id);
        ActionDescriptor descriptor = app.ExecuteActionGet(reference);

        return descriptor.GetBoolean(cidGrup);
    }

    public static void Flip(this ArtLayer layer, FlipMode mode)
    {
        var app = layer.Application;
        using ActiveLayerKeeper _ = new(layer);

        // The Flip descriptor carries only the axis and no layer reference, so it acts on the
        // targeted layer. The ActiveLayerKeeper created above is a using declaration and is
        // disposed when the method returns.
        int cidFlip = app.CharIDToTypeID("Flip");
        int cidAxis = app.CharIDToTypeID("Axis");

        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        // GetEnumKey runs while the descriptor is being built, so an undefined FlipMode throws
        // ArgumentOutOfRangeException before any action reaches Photoshop.
        descriptor.PutEnumerated(cidAxis, cidAxis, app.CharIDToTypeID(GetEnumKey()));

        app.ExecuteAction(cidFlip, descriptor, PsDialogModes.psDisplayNoDialogs);

        string GetEnumKey()
        {
            return mode switch
            {
                FlipMode.Vertical => "Vrtc",
                FlipMode.Horizontal => "Hrzn",
                _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
            };
        }
    }

    public static void CreateLayerMask(this ArtLayer artLayer)
    {
        CreateLayerMask(artLayer.AsWrapper());
    }

    public static void CreateLayerMask(this LayerSet layerSet)
    {
        CreateLayerMask(layerSet.AsWrapper());
    }

    public static void CreateLayerMask(this PsLayerOrSetWrapper layerOrSet)
    {
        ArgumentNullException.ThrowIfNull(layerOrSet);

        // Layers that already have a mask are rejected before any Photoshop state is changed.
        if (layerOrSet.HasLayerMask())
            throw new InvalidOperationException("Layer already has a mask.");

        var app = layerOrSet.Application;
        var doc = layerOrSet.GetParentDocument();

        // The Make request below names the mask channel with no layer id, so the parent document
        // and the layer are made active first. They stay active after the method returns.
        app.ActiveDocument = doc;
        doc.ActiveLayer = layerOrSet.UnderlyingObject;

        int cidNew = app.StringIDToTypeID("new"); // New
        int cidChnl = app.CharIDToTypeID("Chnl"); // Channel
        // Despite its name, cidNull holds the ID for mask and is used as the enumerated channel
        // value in the reference.
        int cidNull = app.StringIDToTypeID("mask");
        int cidAt = app.StringIDToTypeID("at"); // Target
        int cidUsng = app.CharIDToTypeID("Usng"); // From
        int cidMsk = app.StringIDToTypeID("userMaskEnabled"); // User Mask
        int cidRvlA = app.StringIDToTypeID("revealAll"); // RevealAll
        int cidMk = app.CharIDToTypeID("Mk  "); // @Make

        ActionDescriptor descriptor = PS.CreateActionDescriptor();
        {
            descriptor.PutClass(cidNew, cidChnl);
            {
                ActionReference reference = PS.CreateActionReference();
                reference.PutEnumerated(cidChnl, cidChnl, cidNull);
                descriptor.PutReference(cidAt, reference); // ActionReference
            }

            // The Usng value chooses revealAll, so the new mask starts out revealing the whole
            // layer.
            descriptor.PutEnumerated(cidUsng, cidMsk, cidRvlA);
        }
        app.ExecuteAction(cidMk, descriptor, PsDialogModes.psDisplayNoDialogs);
    }

    #endregion
}
