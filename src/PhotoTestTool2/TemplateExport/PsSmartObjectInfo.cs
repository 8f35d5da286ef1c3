/*
 * Reads, through a Photoshop action descriptor, what kind of smart object a layer holds: its
 * document and file references, the ID of its contents document, and whether it is embedded,
 * linked locally or linked to the cloud. ForLayer fetches the layer's descriptor with ruler units
 * set to pixels and hands it to the protected constructor. The constructor stores each value, or
 * the empty marker when a key is absent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Photoshop;

namespace PhotoTestTool2.TemplateExport;

public class PsSmartObjectInfo {
    /// <summary>
    /// Empty-string marker stored for any reference or ID that the descriptor lacks or returns as
    /// null; FileReference uses it too.
    /// </summary>
    public const string InvalidContentDocumentId = "";

    private enum SmartObjectLinkType {
        None,
        LocalLinked,
        CloudLinked
    }
    
    private readonly SmartObjectLinkType linkType;
    
    protected PsSmartObjectInfo(ArtLayer layer, ActionDescriptor layerDescriptor) {
        LayerName = layer.Name;
        LayerId = layer.id;

        var app = layerDescriptor.Application;
        var keySmartObject = app.StringIDToTypeID("smartObject");
        var keyDocumentId = app.CharIDToTypeID("DocI");
        var keyFileReference = app.CharIDToTypeID("FilR");
        var keyLinked = app.CharIDToTypeID("Lnkd");
        var keyLink = app.StringIDToTypeID("link");
        var keySmartObjectMore = app.StringIDToTypeID("smartObjectMore");
        var keyContentsId = app.CharIDToTypeID("Idnt");
        
        var smartObject = layerDescriptor.GetObjectValue(keySmartObject);
        if (smartObject.HasKey(keyDocumentId))
            DocumentId = smartObject.GetString(keyDocumentId) ?? InvalidContentDocumentId;
        else
            DocumentId = InvalidContentDocumentId;

        if (smartObject.HasKey(keyFileReference))
            FileReference = smartObject.GetString(keyFileReference) ?? InvalidContentDocumentId;
        else
            FileReference = InvalidContentDocumentId;

        // A linked smart object counts as local when its link value is an alias (a file
        // reference); any other linked case, including a missing link key, is treated as
        // cloud-linked.
        if (smartObject.HasKey(keyLinked) && smartObject.GetBoolean(keyLinked)) {
            linkType = smartObject.HasKey(keyLink) && smartObject.GetType(keyLink) == PsDescValueType.psAliasType
                ? SmartObjectLinkType.LocalLinked
                : SmartObjectLinkType.CloudLinked;
        } else {
            linkType = SmartObjectLinkType.None;
        }
            
        // Without a smartObjectMore entry the contents ID stays empty and the constructor stops
        // here; the link type and both references are already set.
        if (!layerDescriptor.HasKey(keySmartObjectMore)) {
            ContentDocumentId = InvalidContentDocumentId;
            return;
        }
        
        var smartObjectMore = layerDescriptor.GetObjectValue(keySmartObjectMore);
        if (smartObjectMore.HasKey(keyContentsId))
            ContentDocumentId = smartObjectMore.GetString(keyContentsId) ?? InvalidContentDocumentId;
        else
            ContentDocumentId = InvalidContentDocumentId;
    }

    public int LayerId { get; }

    public string LayerName { get; }

    public string ContentDocumentId { get; }

    public string DocumentId { get; }
    
    public string FileReference { get; }

    
    public bool IsCloudLinked => linkType == SmartObjectLinkType.CloudLinked;
    
    public bool IsLocalLinked => linkType == SmartObjectLinkType.LocalLinked;
    
    public bool IsLinked => linkType != SmartObjectLinkType.None;
    
    /// <summary>
    /// True for a placed raster file rather than a Photoshop document: both references must be
    /// non-empty, the file must not end in .psd or .psb, and the document ID must not start with
    /// adobe:docid:. Case is ignored, so "scene.PSB" gives false.
    /// </summary>
    public bool IsGraphicImage
        => !string.IsNullOrEmpty(FileReference)
           && !string.IsNullOrEmpty(DocumentId)
           && !FileReference.EndsWith(".psd", StringComparison.OrdinalIgnoreCase)
           && !FileReference.EndsWith(".psb", StringComparison.OrdinalIgnoreCase)
           && !DocumentId.StartsWith("adobe:docid:", StringComparison.OrdinalIgnoreCase);

    
    public static PsSmartObjectInfo? ForActiveLayer(Document doc) {
        return ForLayer(doc.ActiveLayerAsArtLayer());
    }

    public static PsSmartObjectInfo? ForLayer([NotNullWhen(true)] ArtLayer? layer) {
        if (layer?.Kind != PsLayerKind.psSmartObjectLayer)
            return null;
        
        var app = layer.Application;
        // Pixel units hold only while the descriptor is read; the previous units come back when
        // the method returns.
        using var _ = new RulerUnitsKeeper(app, PsUnits.psPixels);
        
        var actionReference = PS.CreateActionReference();
        actionReference.PutIdentifier(app.CharIDToTypeID("Lyr "), layer.id);
        
        var layerDescriptor = app.ExecuteActionGet(actionReference);
        return new PsSmartObjectInfo(layer, layerDescriptor);
    }
}
