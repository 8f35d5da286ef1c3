/*
 * InsertMeshLayer adds an art layer, names it, selects it and converts it to a smart object with a
 * canvas background, then returns the new smart-object layer. ExtractMesh finds the mesh's layer
 * and requires it to be a smart object. It then makes that layer the active layer of the active
 * document and opens its content through SmartObjectEditor. After checking that the content is
 * RGB, it writes a PNG into the export folder and records the path on the mesh info.
 */
using Photoshop;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Face warp meshes: a smart object layer whose content is the warp image that the face warp method
    /// of the processing reads. Inserting makes such a layer; exporting writes its content, an RGB image,
    /// to the template's resources.
    /// </summary>
    public static class FaceWarpMeshExport
    {
        public static ArtLayer InsertMeshLayer(Document doc, ArtLayers layers, string layerName)
        {
            ArtLayer layer = layers.Add();
            // A null or empty name falls back to the default mesh layer name from the resources.
            layer.Name = string.IsNullOrEmpty(layerName) ? Entities.Layers.FaceWarpMeshDefaultName : layerName;
            // ConvertActiveLayerToSmartObject works on the active layer, so the selection has to
            // come first; callers get the converted layer, not the one added above.
            PhotoUtils.SelectLayer(layer, true);
            ArtLayer result = PhotoUtils.ConvertActiveLayerToSmartObject(doc.Application);
            PhotoUtils.AddCanvasBackgroundToSmartObject(result);
            return result;
        }

        public static void ExtractMesh(Document document, string path, TemplateFaceWarpMeshInfo meshInfo)
        {
            ArtLayer layer = meshInfo.FindPsLayer(document);
            // This throws before the active document or layer is touched, so a layer of the wrong
            // kind leaves Photoshop's state as it was.
            if (layer.Kind != PsLayerKind.psSmartObjectLayer)
                throw new PsExportException(StringResources.FaceWarpMeshShouldBeSmartObjectFmt, meshInfo.Name);

            Application app = document.Application;
            // SmartObjectEditor is given only the application, so the document and layer it opens
            // are the active ones set here.
            app.ActiveDocument = document;
            document.ActiveLayer = layer;
            try
            {
                // The editor is disposed at the end of the try with psDoNotSaveChanges, so the
                // smart object's content closes unchanged; this happens before the finally makes
                // the template document active again.
                using var editor = new SmartObjectEditor(app, PsSaveOptions.psDoNotSaveChanges);
                ValidateMesh(editor.doc, meshInfo);

                string pngPath = Path.Combine(path, meshInfo.ExportFileName);
                PhotoUtils.ExportAsPng24(editor.doc, PhotoUtils.Png24ExportOptions.DEFAULT, pngPath);
                meshInfo.LayerPngPath = pngPath;
            }
            finally
            {
                // This runs even when validation or export throws, so the template document is
                // active again for the caller either way.
                app.ActiveDocument = document;
            }
        }

        private static void ValidateMesh(Document meshDocument, TemplateFaceWarpMeshInfo meshInfo)
        {
            // Only RGB content passes; any other mode throws with the mesh's name, and no PNG is
            // written.
            if (meshDocument.Mode != PsDocumentMode.psRGB)
                throw new PsExportException(StringResources.FaceWarpMeshExport_ValidateMesh_WrongColorModeFmt, meshInfo.Name);
        }
    }
}
