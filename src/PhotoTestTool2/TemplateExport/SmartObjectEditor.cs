/*
 * Opens the contents of the active layer's smart object as its own Photoshop document and undoes
 * the session on Dispose, so it belongs in a using block. The constructor refuses cloud-linked,
 * non-Photoshop and position-locked layers, then runs placedLayerEditContents and exposes the
 * opened document as doc. Dispose closes that document with saveOptions, or only saves it when it
 * was already open and keepUnsavedDocOpened was set. It then disposes the active-document keeper
 * and gives the active layer back the name it had at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotoTestTool2.TemplateExport;
using Photoshop;
using PhotoTestTool2.Properties;
using PS = Photoshop.Impl.Fabric;

public class SmartObjectEditor : IDisposable {
    public readonly Document doc;
    public PsSaveOptions saveOptions;
    
    private readonly string savedLayerName;

    private readonly bool shouldCloseSmartObjectDocument;
    
    private readonly ActiveDocKeeper activeDocKeeper;
    
    private bool disposed;
    
    private static void EditActiveSmartObject(Application app) {
        var placedLayerEditContents = app.StringIDToTypeID("placedLayerEditContents");
        var paramsList = PS.CreateActionDescriptor();
        app.ExecuteAction(placedLayerEditContents, paramsList, PsDialogModes.psDisplayNoDialogs);
    }
    
    public SmartObjectEditor(Application app, PsSaveOptions saveOptions = PsSaveOptions.psSaveChanges, bool keepUnsavedDocOpened = false) {
        this.saveOptions = saveOptions;

        var initialDocument = app.ActiveDocument;
        var initialLayer = initialDocument.ActiveLayerAsArtLayer();
        savedLayerName = initialLayer.Name;
        activeDocKeeper = new ActiveDocKeeper(app);
        
        var layerInfo = PsSmartObjectInfo.ForLayer(initialLayer);
        if (layerInfo != null) {
            if (layerInfo.IsCloudLinked) {
                throw new PsExportException(StringResources.ParserExFailed2ParseCloudLinkedLayer, savedLayerName);
            }
            if (layerInfo.IsGraphicImage) {
                throw new PsExportException(StringResources.ParserExNestedNotPSDFmt1, savedLayerName);
            }
        }
        
        if (initialLayer.PositionLocked) {
            throw new PsExportException(StringResources.SmartObjectEditorCanTEditLockedSmartObject, savedLayerName);
        }

        var openDocsBeforeOpening = new List<int>();
        if (keepUnsavedDocOpened) {
            openDocsBeforeOpening = app.Documents.Cast<Document>().Select(x => x.id).ToList();
        }
        
        EditActiveSmartObject(app);
        this.doc = app.ActiveDocument;
        // With keepUnsavedDocOpened, a contents document that was already open stays open;
        // otherwise it is closed on Dispose. For example, with ids [3, 7] open beforehand and
        // doc.id 7, the document stays open.
        shouldCloseSmartObjectDocument = !keepUnsavedDocOpened || !openDocsBeforeOpening.Contains(doc.id);

        // If the action opened nothing, the active document is still the original one and there is
        // no contents document to edit.
        if (this.doc.id == initialDocument.id) {
            throw new PsExportException(StringResources.SmartObjectEditorEx);
        }
    }
    
    private void Dispose(bool disposing) {
        if (disposed) {
            return;
        }

        if (disposing) {
            var app = this.doc.Application;
            if (shouldCloseSmartObjectDocument) {
                this.doc.Close(this.saveOptions);
            } else if (this.saveOptions == PsSaveOptions.psSaveChanges) {
                this.doc.SaveCorrected();
            }
            
            activeDocKeeper.Dispose();
            var wrapper = app.ActiveDocument.ActiveLayerAsWrapper();
            if (wrapper.Name != savedLayerName) {
                wrapper.Name = savedLayerName;
            }
        }

        disposed = true;
    }

    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
