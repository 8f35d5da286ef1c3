/*
 * Builds a displacement map for a smart object layer. A default gradient map is first placed
 * inside the smart object's content and saved. Then a rasterised copy of the layer is moved into a
 * 256×256 temporary document, stretched to fill it and exported as a PNG. The insertion is
 * recorded per content document in the DocumentParseContext, so later layers sharing that content
 * skip it. The generated gradient document is cached per colour profile in the ParseContext. The
 * result carries the layer bounds, the content's width-to-height ratio and the PNG path.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

using Photoshop;
using GeometryPrimitives;

using RectF = GeometryPrimitives.RectangleF;

using System.Xml.Linq;
using System.Xml.XPath;

using PhotoTestTool2.Methods;
using IOLib;
using OneOf;

namespace PhotoTestTool2.TemplateExport
{
    public class DisplacementMapExport
    {
        /// <summary>
        /// The active layer of docCtx.Document must be a smart object. On success the caller owns
        /// the PNG named in the result. On failure the PNG is deleted and the exception rethrown.
        /// Either way the rasterised copy is removed and innerDoc is made active again.
        /// </summary>
        public static ExportedData ExtractDisplacementMapFromActiveSmartObject(DocumentParseContext docCtx
        )
        {
            var ctx        = docCtx.Parent;
            var innerDoc   = docCtx.Document;
            var app        = innerDoc.Application;
            var activeLayerIface = innerDoc.ActiveLayer;
            var activeLayer = activeLayerIface as ArtLayer;
            // ActiveLayer is not an ArtLayer when a layer set is active, so activeLayer is null
            // and the message gets a null kind.
            if (activeLayer == null || activeLayer.Kind != PsLayerKind.psSmartObjectLayer)
            {
                throw new PsExportWrongLayerTypeException(Properties.StringResources.DMExportExWrongLayerTypeFmt1, activeLayer?.Kind);
            }

            // The visibility, mask, blending and opacity changes made through state stay in force
            // until the method returns. That is after the finally block below has deleted the
            // rasterised copy.
            using var state = new RestorableState(activeLayer);

            using var colorpol = new RgbColorManagementPolicyKeeper(app, ColorManagementPolicy.OFF);

            state.SetVisibility(true);
            state.DisableMask();
            state.DisableBlending();
            state.DisableOpacity();
            state.DisableFillOpacity();


            ArtLayer bitmapMap  = null;

            var doinfo  = docCtx.GetSmartObjectInfoForActiveLayer(innerDoc);
            var dm_data = docCtx.GetDisplacementMapInsertionData(doinfo);
            // The map is inserted only once per content document; a later layer sharing the same
            // content reuses the stored layer name and ratio. A smart object with an empty content
            // id is never stored, so it gets a new map on every call.
            if (dm_data == null)
            {
                String dm_name = "dm_" + LangUtils.CreateRandomAlphaNumericString(8);
                double innerRatio = InsertDisplacementMapIntoActiveSmartObject(ctx, app, dm_name);
                // Opening the smart object for editing switches the active document, so innerDoc
                // is reselected before the layer work below.
                app.ActiveDocument = innerDoc;

                dm_data = new (dm_name, innerRatio);
                docCtx.AddDisplacementMapInsertionData(doinfo, dm_data);
            }

            var innerDocRatio    = dm_data.InnerDocRatio;
            // Bounds are taken from the original layer in the parent document, before any copy is
            // made.
            var rect             = PhotoUtils.GetBoundsRect(activeLayer);


            string pngPath = null;
            try {
                // The copy is rasterised, so the smart object layer itself is left unchanged.
                bitmapMap = CopyAndRasterizeLayer(activeLayer);
                
                // The 8-bit transparent document has no colour profile and is disposed when the
                // try block exits, after the PNG is written.
                using var mapDocInfo = new TemporaryDocument(
                        app, 
                        w: 256, h: 256, 
                        bitsPerChannel: PsBitsPerChannelType.psBits8,
                        colorProfile: PsColorProfileInfoWrapper.NO_COLOR_PROFILE,
                        initialFill: PsDocumentFill.psTransparent
                );
                Document mpdoc = mapDocInfo.Doc;

                // insert displacement map into mapPsdDoc, 
                InsertDefaultMapIntoActiveDocument(ctx, app);

                // InsertDefaultMapIntoActiveDocument leaves the cached map document active;
                // innerDoc must be active again before its layer is selected and duplicated.
                app.ActiveDocument      = innerDoc;
                innerDoc.ActiveLayer    = bitmapMap;

                // Placed at the beginning of mpdoc, above the layers already in it.
                var layerInNewDoc = bitmapMap.DuplicateTyped(mpdoc, PsElementPlacement.psPlaceAtBeginning);

                {
                    app.ActiveDocument = mpdoc;
                    // Stretches the copy to exactly 256×256 and moves it to the origin.
                    FitLayerSize(mpdoc, layerInNewDoc);

                    pngPath = FilePathUtils.GetTempFilePath(".png");

                    // No sRGB conversion and no transparency, so pixel values are written without
                    // conversion and with no alpha channel.
                    var options = new PhotoUtils.Png24ExportOptions() 
                    { 
                        convertTosRGB = PhotoUtils.Png24ExportOptions.sRGBConversionType.DO_NOT_CONVERT,
                        exportTransparency = false 
                    };

                    PhotoUtils.ExportAsPng24(mpdoc, options, pngPath);
                }

                // The PNG is not deleted on this path; TemplateDisplacementMapInfo holds its path
                // for the caller.
                return new ( 
                    rect, 
                    innerDocRatio,
                    new TemplateDisplacementMapInfo( pngPath )
                );
            } 
            catch (Exception) {
                // pngPath is set only once the export step is reached; earlier failures leave
                // nothing to delete. The bare throw keeps the original stack trace.
                if (!string.IsNullOrEmpty(pngPath))
                {
                    FilesystemUtils.DeleteFile(pngPath, false);
                }
                throw;
            } 
            finally {
                // Runs on success and failure alike, so innerDoc keeps no rasterised copy and ends
                // up active.
                app.ActiveDocument = innerDoc;

                if (bitmapMap != null)
                {
                    bitmapMap.Delete();
                }
            }
        }

        private static ArtLayer CopyAndRasterizeLayer([DisallowNull] ArtLayer srcLayer)
        {
            // Duplicates and then rasterises the whole layer; the caller owns the returned layer
            // and must delete it.
            var smoLayer = PhotoshopInterop.LayerUtils.DuplicateDoneRight(srcLayer);
            smoLayer.Rasterize(PsRasterizeType.psEntireLayer);
            return smoLayer;
        }

        /// <summary>
        /// Returns the four corners in the order top-left, top-right, bottom-right, bottom-left,
        /// each as a two-element object array of x and y.
        /// </summary>
        static object[] ToArray(RectangleD rect)
        {
            object[] l = new object[] { rect.TopLeft.X  , rect.TopLeft.Y };
            object[] r = new object[] { rect.TopRight.X , rect.TopRight.Y };
            object[] b = new object[] { rect.BottomRight.X, rect.BottomRight.Y };
            object[] t = new object[] { rect.BottomLeft.X, rect.BottomLeft.Y };
            return new object[] { l, r, b, t };
        }

        /// <summary>
        /// Names the map layer placed inside a smart object's content and stores that content's
        /// width-to-height ratio; two instances are equal when both values match.
        /// </summary>
        public class DMInsertionData
        {
            public DMInsertionData(string dmLayerName, double innerDocRatio)
            {
                DmLayerName = dmLayerName;
                InnerDocRatio = innerDocRatio;
            }

            public string DmLayerName { get; }

            public double InnerDocRatio { get; }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(this, obj)) return true;

                if (obj == null || obj.GetType() != GetType()) return false;

                var other = (DMInsertionData)obj;
                return 
                    DmLayerName == other.DmLayerName &&
                    InnerDocRatio.Equals(other.InnerDocRatio);
            }

            public override int GetHashCode()
            {
                int h1 = DmLayerName != null ? DmLayerName.GetHashCode() : 0;
                int h2 = InnerDocRatio.GetHashCode();
                // Combines the two hashes linearly; a null name contributes 0, so the hash is 37
                // times the ratio's hash.
                return h1 + 37 * h2;
            }
        }

        /// <summary>
        /// Opens the active smart object's content, adds the default map at the top, fits it to the
        /// content and renames it. Changes are saved when the editor is disposed. Returns width
        /// divided by height, so 1200×800 content gives 1.5.
        /// </summary>
        private static double InsertDisplacementMapIntoActiveSmartObject(ParseContext ctx, Application app, string layerName)
        {
            using SmartObjectEditor editor = new (app, PsSaveOptions.psSaveChanges);
            try {
                Document childDoc = editor.doc;
                InsertDefaultMapIntoActiveDocument(ctx, app);

                app.ActiveDocument = childDoc;
                ArtLayer smdLayer = childDoc.ActiveLayerAsArtLayer();
                FitLayerSize(childDoc, smdLayer);
                smdLayer.Name = layerName;
                return 1f * childDoc.Width / childDoc.Height;
            } 
            catch (Exception)
            {
                // Switches to discarding, so a failed insertion is not saved into the smart object
                // when the editor is disposed.
                editor.saveOptions = PsSaveOptions.psDoNotSaveChanges;
                throw;
            }
        }

        /// <summary>
        /// Scales the layer to the document size by percentages, then moves it to the origin. A
        /// 128×64 layer at (10,20) in a 256×256 document is scaled 200% and 400% with its top-left
        /// corner kept at (10,20). It is then moved by (-10,-20).
        /// </summary>
        private static void FitLayerSize(Document doc, ArtLayer layer)
        {
            RectangleD bounds    = PhotoUtils.GetBoundsRect(layer);
            double layerWidth  = bounds.Width;
            double layerHeight = bounds.Height;
            double docWidth    = doc.Width;
            double docHeight   = doc.Height;

            layer.Resize(100 * docWidth / layerWidth,
                            100 * docHeight / layerHeight,
                            PsAnchorPosition.psTopLeft);

            layer.Translate(-bounds.TopLeft.X, -bounds.TopLeft.Y);
        }

        /// <summary>
        /// Draws a 256×256 map: a horizontal black-to-blue gradient from left to right. A vertical
        /// black-to-red gradient rising from bottom to top is added on top of it. Blue therefore
        /// grows with x and red grows toward the top; the top-right pixel is roughly full red plus
        /// full blue. The caller owns the returned document; on failure it is disposed before
        /// rethrowing.
        /// </summary>
        public static TemporaryDocument CreateDefaultMap(Application app, PsColorProfileInfoWrapper mainDocColorProfile)
        {
            // Does not have external dependencies
            using var _ = new RulerUnitsKeeper(app, PsUnits.psPixels);

            var docInfo = new TemporaryDocument(
                app, 
                w: 256, h: 256, 
                bitsPerChannel: PsBitsPerChannelType.psBits8, 
                colorProfile: mainDocColorProfile
            );
            try {
                var doc = docInfo.Doc;
                doc.ActiveLayer = doc.ArtLayers.Add();
                PhotoUtils.DrawLinearGradientInActiveLayer(app,
                    new Point(0, 0),
                    new Point(255, 0),
                    Color.Black, Color.Blue);

                ArtLayer redLayer = doc.ArtLayers.Add();
                // Linear dodge adds the red layer's values onto the blue gradient instead of
                // covering it.
                redLayer.BlendMode = PsBlendMode.psLinearDodge;
                doc.ActiveLayer = redLayer;
                PhotoUtils.DrawLinearGradientInActiveLayer(app,
                    new Point(0, 255),
                    new Point(0, 0),
                    Color.Black,
                    Color.Red);

                // After the background is removed and the image flattened, the document has one
                // layer, so callers can duplicate the whole map from its active layer.
                docInfo.RemoveBackgroundLayer();
                doc.Flatten();

                return docInfo;
            } 
            catch (Exception ex)
            {
                docInfo.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The active document must be in RGB mode. The map document matching its colour profile is
        /// created and cached on first use. Its layer is duplicated to the top of the active
        /// document. The map document is left active, so callers must reselect their own document.
        /// </summary>
        public static void InsertDefaultMapIntoActiveDocument(ParseContext ctx, Application app)
        {
            Document childDoc = app.ActiveDocument;
            if (childDoc.Mode != PsDocumentMode.psRGB)
            {
                throw new PsExportWrongDocumentModeException(
                    Properties.StringResources.DMExportExWrongDocModeFmt1,
                    childDoc.Name);
            }

            var colorProfile = new PsColorProfileInfoWrapper(app.ActiveDocument);

            // The cache is keyed by colour profile, so documents with different profiles each get
            // their own map document; the ParseContext keeps it after this call.
            var defaultMapInfo = ctx.GetCachedDisplacementMapDoc(colorProfile);
            if (defaultMapInfo == null)
            {
                defaultMapInfo = CreateDefaultMap(app, colorProfile);
                ctx.CacheDisplacementMapDoc(colorProfile, defaultMapInfo);
            }

            app.ActiveDocument = defaultMapInfo.Doc;

            defaultMapInfo.Doc.ActiveLayerAsArtLayer()
                .Duplicate(childDoc,
                        PsElementPlacement.psPlaceAtBeginning);
        }

        /// <summary>
        /// The layer bounds in the parent document, the content's width-to-height ratio and the
        /// exported map's PNG.
        /// </summary>
        public struct ExportedData
        {
            public readonly RectangleD ImageRect;
            public readonly double Ratio;
            public readonly TemplateDisplacementMapInfo DisplacementMap;

            public ExportedData(RectangleD imageRect, double ratio, TemplateDisplacementMapInfo displacementMap)
            {
                ImageRect = imageRect;
                Ratio = ratio;
                DisplacementMap = displacementMap;
            }

        }

    }


}
