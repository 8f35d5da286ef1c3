/*
 * Turns a face smart object placed on a Photoshop layer into document coordinates for a fixed set
 * of face points, and builds and inspects such smart objects. The public entry point reads the
 * face's placement from the active layer, and the placement of the embedded mesh layer and the
 * correction colour from inside the smart object, caching those inner values per smart object in
 * the parse context. Two affine matrices, each built from three corners of a quadrangle, carry the
 * unit-square reference points first into the inner document and then into the outer one. The
 * result is checked against the reference proportions before it is returned. Other members create
 * and fill a new face smart object, test for its special layers, and classify how the computed
 * points are flipped.
 */
using GeometryPrimitives;
using PhotoTestTool2.Core;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Properties;
using static PhotoTestTool2.TemplateExport.PhotoUtils;
using Photoshop;
using SpriteLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using static PhotoTestTool2.TemplateExport.PhotoUtils.ZoomOptimizer;
using Math = System.Math;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Stateless helpers over the Photoshop object model; the only static data is the lazily built
    /// reference point table, which is never modified after creation.
    /// </summary>
    public static class FaceExport
    {
        /// <summary>
        /// Структура данных, кэшируемая клиентским кодом между вызовами GetFacePointsAndCorrection*FromActiveSmartObject
        /// </summary>
        public class FaceSMOData
        {
            public FaceSMOData(
                // Размер внутреннего документа в наиболее приближенном виде (не нужно кэшировать матрицу преобразований)
                SizeD innerDocSize,
                // Координаты точек лица на внутреннем документе
                // (в качестве опорных точек при расчетах используются (0,0) и (1,1) внутреннего документа)
                Quadrangle faceFixedRegion,
                // Цвет коррекции
                Color? correctionColor)
            {
                InnerDocSize = innerDocSize;
                FaceFixedRegion = faceFixedRegion;
                CorrectionColor = correctionColor;
            }
            public SizeD InnerDocSize { get; }
            public Quadrangle FaceFixedRegion { get; }
            public Color? CorrectionColor { get; }

            /// <summary>
            /// Two instances are equal when the inner size, the face region and the optional
            /// correction colour all match; a missing colour only equals another missing colour.
            /// </summary>
            public override bool Equals(object obj)
            {
                // Same reference is an early success; the exact runtime type must match, so a
                // derived type is never equal to this one.
                if (this == obj) return true;
                if (obj == null || obj.GetType() != GetType()) return false;
                FaceSMOData other = (FaceSMOData)obj;
                // The region is compared with ==, so equality here follows whatever Quadrangle
                // defines for that operator.
                if (InnerDocSize.Equals(other.InnerDocSize) && FaceFixedRegion == other.FaceFixedRegion)
                {
                    // Nullable colours are compared by hand: differing HasValue fails, two nulls
                    // succeed, otherwise System.Drawing.Color equality decides.
                    Color? c = CorrectionColor, oc = other.CorrectionColor;
                    if (c.HasValue != oc.HasValue) return false;
                    return !c.HasValue || c.GetValueOrDefault() == oc.GetValueOrDefault();
                }
                return false;
            }
            /// <summary>
            /// Combines the three parts with fixed multipliers; a null region or a null colour
            /// contributes 0, so such instances still hash without throwing.
            /// </summary>
            public override int GetHashCode()
            {
                var h1 = InnerDocSize.GetHashCode();
                var h2 = FaceFixedRegion != null ? FaceFixedRegion.GetHashCode() : 0;
                var h3 = CorrectionColor.HasValue ? CorrectionColor.Value.GetHashCode() : 0;
                return h1 + 17 * h2 + 37 * h3;
            }
        }

        /// <summary>
        /// Layer name given to the embedded mesh in FillFSO and searched for by
        /// SelectFaceLayerInDocument, so both sides depend on this one value.
        /// </summary>
        private const string InnerFaceSmartObjectName = "faceMultipoint";

        /// <summary>
        /// Словарь размещения внутренних точек лица на единичном квадрате
        /// </summary>
        private static IReadOnlyDictionary<FacePoint, PointF> FacePoints => lazyFacePoints.Value;

        /// <summary>
        /// Рассчитывает координаты точек лица на документе по смарт-объекту с точками на слое лица.
        /// Также выдает цвет коррекции, если это необходимо.
        /// </summary>
        /// <param name="docCtx">Контекст разбора документа. Используется в качестве кэша данных смарт-объектов лица.</param>
        public static Dictionary<FacePoint, Point2D> GetFacePointsAndCorrectionColorFromActiveSmartObject(
            DocumentParseContext docCtx, out Color? correctionColor)
        {
            // The active layer must be a smart object layer; its inner size, mesh region and
            // correction colour come from the context cache or, on the first request for that
            // smart object, from opening it, while the outer region is read from the active layer
            // on every call.
            Document doc = docCtx.Document;
            Application app = doc.Application;
            ArtLayer layer = doc.ActiveLayer as ArtLayer;
            if (layer == null || layer.Kind != PsLayerKind.psSmartObjectLayer)
                throw new PsExportException(StringResources.ParserExFaceNotSM);

            // The smart object info is the cache key, so two layers sharing the same key reuse one
            // FaceSMOData and skip reopening the inner document.
            PsSmartObjectInfo psdPathSMO = docCtx.GetSmartObjectInfoForActiveLayer(doc);
            FaceSMOData data = docCtx.GetFaceSmartObjectData(psdPathSMO);
            Quadrangle innerQuad;
            SizeD innerSize;
            // A cache miss is the only path that opens the smart object; the out parameter is
            // assigned in both branches.
            if (data == null)
            {
                //Відкриваємо смарт-об'єкт
                using (var seditor = new SmartObjectEditor(app, PsSaveOptions.psDoNotSaveChanges))
                {
                    // An unsaved inner document is saved with SaveCorrected before anything is
                    // read from it.
                    if (!seditor.doc.Saved)
                        seditor.doc.SaveCorrected();

                    //Підганяємо параметри масштабування лайоута (профайла) таким чином, щоб картинка займала все можливе місце
                    if (ZoomOptimizationEnabled)
                        ZoomKeeper.TryZoom(doc: seditor.doc, zoomLevel: 0.0001);

                    // The colour is read before the face layer is selected, because
                    // GetCorrectionColorFromDocument changes the selection and hides every other
                    // layer in the inner document.
                    correctionColor = GetCorrectionColorFromDocument(seditor.doc);
                    SelectFaceLayerInDocument(seditor.doc);
                    // With the mesh layer active, its region in inner document pixels becomes the
                    // quadrangle that places the unit square.
                    innerQuad = FrameExport.GetUserPhotoRegionFromActiveLayer(seditor.doc);
                    innerSize = new SizeD(seditor.doc.Width, seditor.doc.Height);
                    data = new FaceSMOData(innerSize, innerQuad, correctionColor);
                    // Stored right away so later calls for the same smart object take the else
                    // branch.
                    docCtx.AddFaceSmartObjectData(psdPathSMO, data);
                }
            }
            else
            {
                // Cached values stand in for everything the first branch would have read from the
                // inner document.
                innerQuad = data.FaceFixedRegion;
                innerSize = data.InnerDocSize;
                correctionColor = data.CorrectionColor;
            }

            // Only the outer region is read live, so moving or transforming the layer changes the
            // result even when the inner data comes from the cache.
            var result = CalculateFacePoints(FrameExport.GetUserPhotoRegionFromActiveLayer(doc), innerSize, innerQuad);

            //Проверяем корректность сопоставления точек по их относительным координатам
            double outer = result[FacePoint.LeftEyeCenter].DistanceTo(result[FacePoint.RightEyeCenter]) /
                           result[FacePoint.RightEyeCenter].DistanceTo(result[FacePoint.LipsLeftCorner]);
            // The reference ratio (distance between eye centres divided by distance from right eye
            // centre to left lip corner) is computed from the unit-square points scaled through a
            // 412 by 633 converter, and the same ratio is computed from the transformed points
            // above.
            CoordConverter coordConverter = new CoordConverter(width: 412, height: 633);
            var leftEyeCenter = coordConverter.FromRelativeCoords(new Point2D(FacePoints[FacePoint.LeftEyeCenter].X, FacePoints[FacePoint.LeftEyeCenter].Y));
            var rightEyeCenter = coordConverter.FromRelativeCoords(new Point2D(FacePoints[FacePoint.RightEyeCenter].X, FacePoints[FacePoint.RightEyeCenter].Y));
            var lipsLeftCorner = coordConverter.FromRelativeCoords(new Point2D(FacePoints[FacePoint.LipsLeftCorner].X, FacePoints[FacePoint.LipsLeftCorner].Y));
            // A distance ratio does not change under translation, rotation or uniform scaling, so
            // a mismatch arises when the combined transform stretches the face differently from
            // this reference frame.
            double inner = leftEyeCenter.DistanceTo(rightEyeCenter) / rightEyeCenter.DistanceTo(lipsLeftCorner);
            // Absolute tolerance of 0.02: for example, outer 1.000 and inner 0.970 differ by 0.030
            // and the method throws, while outer 0.985 passes.
            if (Math.Abs(outer - inner) > 0.02)
                throw new PsExportWrongFaceProportionsException(StringResources.ParserExFaceBadProportions);

            return result;
        }


        /// <summary>
        /// Рассчитывает координаты точек лица на стоковом фото по координатам опорных точек внутренних точек лица и координатам сетки Меша
        /// </summary>
        /// <param name="faceRegion">Опорные точки ("верх-лево", "верх-право", "низ-лево") слоя головы</param>
        /// <param name="faceRegionSize">Размер документа FaceSMO</param>
        /// <param name="faceMultipointRegion">Опорные точки ("верх-лево", "верх-право", "низ-лево") слоя меша FaceSMO</param>
        private static Dictionary<FacePoint, Point2D> CalculateFacePoints(Quadrangle faceRegion, SizeD faceRegionSize, Quadrangle faceMultipointRegion)
        {
            // Maps (0,0) and (1,1) of the unit square onto the mesh layer corners, so the
            // reference points land in inner document pixels.
            Matrix3x2 inner = BuildTransformationMatrix(1, 1, faceMultipointRegion); //Матрица, переводящая координаты единичного квадрата меша в координаты документа fso
            Matrix3x2 outer = BuildTransformationMatrix(faceRegionSize.Width, faceRegionSize.Height, faceRegion);  //Матрица, переводящая координаты документа fso в координаты в стоковом фото
            // Vector2.Transform treats the point as a row vector, so v × (inner × outer) equals (v
            // × inner) × outer: unit square to inner document first, then inner document to the
            // outer document.
            Matrix3x2 transformationMatrix = inner * outer;

            // Every entry of the reference table is transformed, so the result has exactly the
            // table's keys; they are already unique, so ToDictionary cannot meet a duplicate.
            Dictionary<FacePoint, Point2D> faceRegionCoords =
                FacePoints.Select(kv => (kv.Key, new Vector2(kv.Value.X, kv.Value.Y)))
                    .Select(kv =>
                    {
                        // The tuple is a value copy, so assigning Item2 changes only this copy,
                        // which is then returned to the next stage.
                        kv.Item2 = Vector2.Transform(kv.Item2, transformationMatrix);
                        return kv;
                    })
                    .ToDictionary(kv => kv.Key, kv => new Point2D(kv.Item2.X, kv.Item2.Y));
            return faceRegionCoords;
        }


        /// <summary>
        /// Build affine transformation matrix
        /// </summary>
        /// <param name="innerWidth">Width of an inner rect</param>
        /// <param name="innerHeight">Height of an inner rect</param>
        /// <param name="outerRect">Outer rect, consisting of three points - Top-Left, Top-Right, Bottom-Left</param>
        /// <returns>Transformation matrix to pass to Vector2.Transform</returns>
        private static Matrix3x2 BuildTransformationMatrix(double innerWidth, double innerHeight, Quadrangle outerRect)
        {
            // Only three corners are used; the bottom-right corner of the quadrangle never affects
            // the matrix, so the mapping is always affine (a parallelogram).
            Point2D[] outerCornerVectors = new Point2D[3]
            {
                    outerRect.TopLeft,
                    outerRect.TopRight,
                    outerRect.BottomLeft,
            };
            // Row one is the top edge vector divided by the inner width, row two the left edge
            // vector divided by the inner height, and the translation is the top-left corner; so
            // (0,0) maps to TopLeft, (w,0) to TopRight and (0,h) to BottomLeft.
            float m11 = (float)((outerCornerVectors[1].X - outerCornerVectors[0].X) / innerWidth);
            float m12 = (float)((outerCornerVectors[1].Y - outerCornerVectors[0].Y) / innerWidth);
            float m21 = (float)((outerCornerVectors[2].X - outerCornerVectors[0].X) / innerHeight);
            float m22 = (float)((outerCornerVectors[2].Y - outerCornerVectors[0].Y) / innerHeight);
            // Example: width 100, height 200, TopLeft (10,20), TopRight (110,20), BottomLeft
            // (10,420) give m11=1, m12=0, m21=0, m22=2, m31=10, m32=20, and point (50,100) becomes
            // (50+10, 200+20) = (60,220).
            return new Matrix3x2(
                m11: m11, m12: m12,
                m21: m21, m22: m22,
                m31: (float)outerCornerVectors[0].X, m32: (float)outerCornerVectors[0].Y);
        }

        /// <summary>
        /// Выбирает текущий слой лица в активном документе
        /// </summary>
        private static void SelectFaceLayerInDocument(Document doc)
        {
            // Throws when the mesh layer is absent, and also when more than one top-level layer
            // has that name, because the lookup rejects duplicates.
            var layer = GetSingleLayerByName(doc, InnerFaceSmartObjectName);
            if (layer == null)
                throw new PsExportException(StringResources.FaceExportExMissingFaceLayer);
            // Selecting it makes it the active layer, which
            // FrameExport.GetUserPhotoRegionFromActiveLayer reads next.
            doc.ActiveLayer = layer;
        }

        /// <summary>
        /// Creates an empty layer, places it in the given collection, turns it into a smart object,
        /// fills that smart object with the face mesh and a correction colour layer, and returns
        /// the resulting smart object layer.
        /// </summary>
        public static ArtLayer InsertFSO(Document doc, ArtLayers layers, string layerName = null)
        {
            // A null or empty name falls back to the default face layer name.
            if (string.IsNullOrEmpty(layerName))
                layerName = UserImage.FaceDefaultName;

            Application app = doc.Application;
            PsColorProfileInfoWrapper colorInfo = new PsColorProfileInfoWrapper(doc);

            //Перемещаем слой лица в переданную коллекцию слоёв через временный слой, который затем удаляем
            ArtLayer faceLayer = doc.ArtLayers.Add();
            // The temporary layer only marks the target position inside the given collection; the
            // new layer is moved in front of it and the marker is then deleted.
            ArtLayer tempLayer = layers.Add();
            tempLayer.Name = "__delete_me__";
            faceLayer.Move(tempLayer, PsElementPlacement.psPlaceBefore);
            tempLayer.Delete();
            //Имя нашему созданному слою
            faceLayer.Name = layerName;

            //Выбираем слой лица
            PhotoUtils.SelectLayer(faceLayer, makeVisible: true);

            // Pixel ruler units stay in force while the layer is converted and the smart object is
            // edited, and are restored when the block ends.
            using (new RulerUnitsKeeper(app, PsUnits.psPixels))
            {
                //Преобразуем слой лица в смарт-объект
                faceLayer = PhotoUtils.ConvertActiveLayerToSmartObject(app);

                //Открываем смарт-объект
                using (var seditor = new SmartObjectEditor(app, Photoshop.PsSaveOptions.psSaveChanges))
                {
                    // The outer document's colour profile captured before the conversion is
                    // applied to the inner document.
                    colorInfo.RestoreTo(seditor.doc);

                    // The layer active when the editor opens is captured before FillFSO adds
                    // layers, so it is the one deleted afterwards and only the mesh and the
                    // correction layer remain.
                    ArtLayer tmpLayer = seditor.doc.ActiveLayerAsArtLayer();
                    FillFSO(doc: seditor.doc);
                    // Deleted only after FillFSO has added content, then transparent edges are
                    // trimmed so the inner canvas fits that content.
                    tmpLayer.Delete();

                    //Убираем лишние прозрачные пиксели
                    PhotoUtils.TrimTransparentPixels(app);
                }
            }

            //Исправление для задачи PTT-3052
            PhotoUtils.AddCanvasBackgroundToSmartObject(faceLayer);
            // The variable now holds the smart object layer returned by the conversion, not the
            // plain layer created at the start.
            return faceLayer;
        }

        /// <summary>
        /// Embeds the face mesh file from the Data folder as a centred smart object and adds an
        /// empty layer named for the correction colour.
        /// </summary>
        public static void FillFSO(Document doc)
        {
            string faceWitMeshPsbPath = FileResourcesPathResolver.Resolve(new[] { "Data", "face.psb" });
            ArtLayer smo = doc.Application.EmbedSmartObjectFromFile(faceWitMeshPsbPath, forcePSD: true);
            // The name must equal InnerFaceSmartObjectName, otherwise SelectFaceLayerInDocument
            // will not find this layer.
            smo.Name = InnerFaceSmartObjectName;
            PhotoUtils.CenterLayer(doc, smo);

            //Добавляем correction color
            doc.ArtLayers.Add().Name = UserImage.FaceCorrectionColorDefaultName;
        }

        /// <summary>
        /// Presence test that also selects the face layer as a side effect when it exists; absence
        /// or duplicate names both yield false.
        /// </summary>
        public static bool IsFaceLayerPresent(Document doc)
        {
            try
            {
                SelectFaceLayerInDocument(doc);
                return true;
            }
            catch (PsExportException)
            {
                return false;
            }
        }

        /// <summary>
        /// Duplicate correction colour layers make the lookup throw PsExportException, which is
        /// reported here as false.
        /// </summary>
        public static bool IsCorrectionColorLayerPresent(Document doc)
        {
            try
            {
                return GetFaceCorrectionColorLayer(doc) != null;
            }
            catch (PsExportException)
            {
                return false;
            }
        }

        /// <summary>
        /// Рассчитывает цвет коррекции внутри открытого документа.
        /// Возвращает null, если слой цвета коррекции пуст.
        /// </summary>
        private static Color? GetCorrectionColorFromDocument(Document doc)
        {
            // A missing layer is an error, whereas an existing but empty layer gives null further
            // below.
            ArtLayer layer = GetFaceCorrectionColorLayer(doc);

            // Thrown here rather than returning null, so callers can tell a missing layer from an
            // empty one.
            if (layer == null)
                throw new PsExportException(StringResources.FaceExportErrNoCorrectionColor);

            PhotoUtils.SelectLayer(layer, makeVisible: true);
            layer.Visible = true;

            // Ids of every top-level art layer and layer set; everything except the correction
            // layer is hidden, so the sampler reads only its pixels.
            IEnumerable<int> allLayerIds = doc.ArtLayers.Cast<ArtLayer>().Select(x => x.id)
                .Concat(doc.LayerSets.Cast<LayerSet>().Select(x => x.id));
            IEnumerable<int> layersToHideIds = allLayerIds.Except(new[] { layer.id });
            // These visibility changes are made on the document passed in and are not reverted by
            // this method.
            PhotoUtils.SetLayersVisibilityByIds(doc, ids: layersToHideIds, visible: false);

            // Full bounds, not just visible pixels: a layer with no content has zero width or
            // height and yields null.
            RectangleD layerBoundsRect = layer.GetBoundsRect(onlyVisiblePixels: false);
            if (layerBoundsRect.Width == 0 || layerBoundsRect.Height == 0)
                return null;

            Color correctionColor;
            using (new RulerUnitsKeeper(doc.Application, PsUnits.psPixels))
            {
                // The sampler is placed at pixel (1,1) in pixel units, so the colour is read from
                // the correction layer near its top-left corner while it is the only visible
                // layer.
                ColorSampler colorSampler = doc.ColorSamplers.Add(new object[] { 1d, 1d });
                SolidColor sampleColor;
                try
                {
                    // Reading the colour can throw a COMException; only the error code tested here
                    // becomes a PsExportException, other errors propagate unchanged.
                    sampleColor = colorSampler.Color;
                }
                catch (COMException ex) when (ex.ErrorCode == -2147212704)
                {
                    throw new PsExportException(StringResources.FaceExportErrWrongCorrectionColor, ex);
                }
                // Convert.ToByte rounds a fractional channel value to the nearest integer and
                // throws for values outside 0 to 255; the alpha channel is fully opaque.
                correctionColor = Color.FromArgb(
                    (int)Convert.ToByte(((_RGBColor)sampleColor.RGB).Red),
                    (int)Convert.ToByte(((_RGBColor)sampleColor.RGB).Green),
                    (int)Convert.ToByte(((_RGBColor)sampleColor.RGB).Blue));
                // The sampler is removed so it does not remain in the document.
                colorSampler.Delete();
            }

            return correctionColor;
        }

        /// <summary>
        /// Возвращает слой цвета коррекции лица.
        /// Если слоёв с таким именем несколько, выбрасывает исключение.
        /// </summary>
        private static ArtLayer GetFaceCorrectionColorLayer(Document doc)
        {
            // Accepts either of the two names; a document holding one layer with each name is
            // treated as a duplicate and throws.
            return GetSingleLayerByName(doc,
                "Цвет Коррекции",
                "Correction Color");
        }

        /// <summary>
        /// Searches only the document's own ArtLayers collection, not layers inside layer sets.
        /// </summary>
        private static ArtLayer GetSingleLayerByName(Document doc, params string[] layerNames)
        {
            return GetSingleLayerByName(doc.ArtLayers, layerNames);
        }

        /// <summary>
        /// Returns the first layer found, trying the names in the given order, or null when none
        /// exists; throws when two or more layers in the collection carry any of the names.
        /// </summary>
        private static ArtLayer GetSingleLayerByName(ArtLayers artLayers, params string[] layerNames)
        {
            ArtLayer result = null;
            foreach (string name in layerNames)
            {
                try
                {
                    // The indexer raises a COMException for an unknown name, which is treated as
                    // not found so the next name is tried.
                    result = artLayers[name];
                }
                catch (COMException)
                {
                }
                if (result != null)
                    break;
            }

            // Without any match there is nothing to check for duplicates.
            if (result == null)
                return null;
            // Take(2) stops the scan once a second match is seen, which is enough to detect a
            // duplicate.
            ArtLayer[] multipleLayers = artLayers.Cast<ArtLayer>().Where(layer => layerNames.Contains(layer.Name))
                .Take(2).ToArray();
            if (multipleLayers.Length > 1)
            {
                string namesJoined = string.Join(separator: ", ", layerNames);
                throw new PsExportException(
                    string.Format(StringResources.FaceExportErrMultipleSpecialLayersFmt, namesJoined));
            }

            return result;
        }

        /// <summary>
        /// Result of DetectFlipByCentersPositions: which mirroring, if any, the four key points
        /// show.
        /// </summary>
        public enum FlipMode
        {
            None,
            Horizontal,
            Vertical,
        }

        /// <summary>
        /// Reads four points from the dictionary, so it throws when any of the eye centres or lip
        /// corners is missing.
        /// </summary>
        public static FlipMode DetectFlipByCentersPositions(IDictionary<FacePoint, Point2D> centers)
        {
            var leftEyeCenter = centers[FacePoint.LeftEyeCenter];
            var rightEyeCenter = centers[FacePoint.RightEyeCenter];
            var lipsLeftCorner = centers[FacePoint.LipsLeftCorner];
            var lipsRightCorner = centers[FacePoint.LipsRightCorner];

            // Mirrored across a vertical axis: left eye right of right eye, left lip corner right
            // of right lip corner, lips below eyes (larger Y). Example: eyes (70,40) and (30,40),
            // lips (65,80) and (35,80) give Horizontal.
            bool flipHorizontal = (leftEyeCenter.X > rightEyeCenter.X) && (lipsLeftCorner.X > lipsRightCorner.X) && (lipsRightCorner.Y > rightEyeCenter.Y) && (lipsLeftCorner.Y > leftEyeCenter.Y);
            // Upside down: both eyes have larger Y than the lip corners while left stays left of
            // right. This test and the previous one require opposite X order of the eyes, so at
            // most one of them holds.
            bool flipVertical = (leftEyeCenter.Y > lipsLeftCorner.Y) && (rightEyeCenter.Y > lipsRightCorner.Y) && (rightEyeCenter.X > leftEyeCenter.X) && (lipsRightCorner.X > lipsLeftCorner.X);
            if (!flipHorizontal && !flipVertical)
            {
                // Fallback for a face turned a quarter: left-side points lie lower (larger Y) than
                // right-side points and the eyes have larger X than the lips.
                flipHorizontal = (leftEyeCenter.Y > rightEyeCenter.Y) && (lipsLeftCorner.Y > lipsRightCorner.Y) && (leftEyeCenter.X > lipsLeftCorner.X) && (rightEyeCenter.X > lipsRightCorner.X);
            }

            if (!flipHorizontal && !flipVertical)
            {
                // Last fallback for the other quarter turn, tried only when every earlier test
                // failed: lips have larger X than eyes and right-side points lie lower.
                flipVertical = (lipsLeftCorner.X > leftEyeCenter.X) && (lipsRightCorner.X > rightEyeCenter.X) && (rightEyeCenter.Y > leftEyeCenter.Y) && (lipsRightCorner.Y > lipsLeftCorner.Y);
            }


            // When a fallback succeeds the other flag is still false, so the order of these checks
            // only matters in principle; Horizontal is checked first.
            if (flipHorizontal)
                return FlipMode.Horizontal;
            if (flipVertical)
                return FlipMode.Vertical;
            return FlipMode.None;
        }

        /// <summary>
        /// Lazy&lt;T&gt; with the default mode builds the table once, on the first access through
        /// FacePoints, even under concurrent access.
        /// </summary>
        private static readonly Lazy<IReadOnlyDictionary<FacePoint, PointF>> lazyFacePoints = new Lazy<IReadOnlyDictionary<FacePoint, PointF>>(() => CreateFacePoints());

        /// <summary>
        /// Reference positions on the unit square, with X and Y in 0 to 1; CalculateFacePoints maps
        /// each through the mesh and layer matrices, and the proportion check reads three of these
        /// entries.
        /// </summary>
        private static IReadOnlyDictionary<FacePoint, PointF> CreateFacePoints()
        {
            // DO NOT TOUCH THIS METHOD! This coords are needed for correct mirror realization 
            return new Dictionary<FacePoint, PointF>
            {
                [FacePoint.Face0] = new PointF(0.08450704f, 0.49693722f),
                [FacePoint.Face1] = new PointF(0.08450704f, 0.5765697f),
                [FacePoint.Face2] = new PointF(9.389672E-02f, 0.65773356f),
                [FacePoint.Face3] = new PointF(0.112676054f, 0.7327718f),
                [FacePoint.Face4] = new PointF(0.15727699f, 0.7986218f),
                [FacePoint.Face5] = new PointF(0.23239437f, 0.8506891f),
                [FacePoint.Face6] = new PointF(0.31690142f, 0.8874426f),
                [FacePoint.Face7] = new PointF(0.40610328f, 0.91500765f),
                [FacePoint.Face8] = new PointF(0.5f, 0.92266464f),
                [FacePoint.Face9] = new PointF(0.5938967f, 0.91500765f),
                [FacePoint.Face10] = new PointF(0.6830986f, 0.8874426f),
                [FacePoint.Face11] = new PointF(0.7699531f, 0.8506891f),
                [FacePoint.Face12] = new PointF(0.842723f, 0.7986218f),
                [FacePoint.Face13] = new PointF(0.8873239f, 0.7327718f),
                [FacePoint.Face14] = new PointF(0.9061033f, 0.65773356f),
                [FacePoint.Face15] = new PointF(0.91784036f, 0.5765697f),
                [FacePoint.Face16] = new PointF(0.91784036f, 0.49693722f),
                [FacePoint.Face17] = new PointF(0.15258215f, 0.4555896f),
                [FacePoint.Face18] = new PointF(0.21361503f, 0.4264931f),
                [FacePoint.Face19] = new PointF(0.29107982f, 0.42189893f),
                [FacePoint.Face20] = new PointF(0.36150235f, 0.4280245f),
                [FacePoint.Face21] = new PointF(0.42957747f, 0.44333842f),
                [FacePoint.Face22] = new PointF(0.57042253f, 0.44333842f),
                [FacePoint.Face23] = new PointF(0.63849765f, 0.4280245f),
                [FacePoint.Face24] = new PointF(0.7112676f, 0.42189893f),
                [FacePoint.Face25] = new PointF(0.786385f, 0.4264931f),
                [FacePoint.Face26] = new PointF(0.84741783f, 0.4555896f),
                [FacePoint.Face27] = new PointF(0.5f, 0.5f),
                [FacePoint.Face28] = new PointF(0.5f, 0.5444104f),
                [FacePoint.Face29] = new PointF(0.5f, 0.5888208f),
                [FacePoint.Face30] = new PointF(0.5f, 0.63476264f),
                [FacePoint.Face31] = new PointF(0.42488262f, 0.67611027f),
                [FacePoint.Face32] = new PointF(0.46713614f, 0.6807044f),
                [FacePoint.Face33] = new PointF(0.5f, 0.6852986f),
                [FacePoint.Face34] = new PointF(0.53521127f, 0.6807044f),
                [FacePoint.Face35] = new PointF(0.57746476f, 0.67611027f),
                [FacePoint.Face36] = new PointF(0.23474178f, 0.50612557f),
                [FacePoint.Face37] = new PointF(0.28169015f, 0.48774886f),
                [FacePoint.Face38] = new PointF(0.33802816f, 0.48928025f),
                [FacePoint.Face39] = new PointF(0.3826291f, 0.51225114f),
                [FacePoint.Face40] = new PointF(0.33568075f, 0.51990813f),
                [FacePoint.Face41] = new PointF(0.2793427f, 0.5183767f),
                [FacePoint.Face42] = new PointF(0.6173709f, 0.51225114f),
                [FacePoint.Face43] = new PointF(0.6619718f, 0.48928025f),
                [FacePoint.Face44] = new PointF(0.7206573f, 0.48774886f),
                [FacePoint.Face45] = new PointF(0.7652582f, 0.50612557f),
                [FacePoint.Face46] = new PointF(0.7206573f, 0.5183767f),
                [FacePoint.Face47] = new PointF(0.6666667f, 0.51990813f),
                [FacePoint.Face48] = new PointF(0.32629108f, 0.7557427f),
                [FacePoint.Face49] = new PointF(0.38732395f, 0.7358346f),
                [FacePoint.Face50] = new PointF(0.44366196f, 0.72817767f),
                [FacePoint.Face51] = new PointF(0.5f, 0.7358346f),
                [FacePoint.Face52] = new PointF(0.556338f, 0.72817767f),
                [FacePoint.Face53] = new PointF(0.6126761f, 0.7358346f),
                [FacePoint.Face54] = new PointF(0.6737089f, 0.7557427f),
                [FacePoint.Face55] = new PointF(0.6150235f, 0.787902f),
                [FacePoint.Face56] = new PointF(0.5586854f, 0.8032159f),
                [FacePoint.Face57] = new PointF(0.5f, 0.8062787f),
                [FacePoint.Face58] = new PointF(0.44366196f, 0.8032159f),
                [FacePoint.Face59] = new PointF(0.38497654f, 0.787902f),
                [FacePoint.Face60] = new PointF(0.44366196f, 0.7588055f),
                [FacePoint.Face61] = new PointF(0.5f, 0.7618683f),
                [FacePoint.Face62] = new PointF(0.556338f, 0.7588055f),
                [FacePoint.Face63] = new PointF(0.5586854f, 0.76033694f),
                [FacePoint.Face64] = new PointF(0.5f, 0.7633997f),
                [FacePoint.Face65] = new PointF(0.44366196f, 0.76033694f),
                [FacePoint.Face66] = new PointF(0.15492958f, 0.39280245f),
                [FacePoint.Face67] = new PointF(0.30751175f, 0.3315467f),
                [FacePoint.Face68] = new PointF(0.5f, 0.30398163f),
                [FacePoint.Face69] = new PointF(0.69483566f, 0.3315467f),
                [FacePoint.Face70] = new PointF(0.84741783f, 0.39280245f),
                [FacePoint.Face71] = new PointF(0.20892018f, 0.49081165f),
                [FacePoint.Face72] = new PointF(0.26056337f, 0.46937212f),
                [FacePoint.Face73] = new PointF(0.34741783f, 0.46630934f),
                [FacePoint.Face74] = new PointF(0.3967136f, 0.49081165f),
                [FacePoint.Face75] = new PointF(0.6032864f, 0.49081165f),
                [FacePoint.Face76] = new PointF(0.6549296f, 0.46630934f),
                [FacePoint.Face77] = new PointF(0.74178404f, 0.46937212f),
                [FacePoint.Face78] = new PointF(0.7934272f, 0.49081165f),
                [FacePoint.Face79] = new PointF(0.4342723f, 0.56431854f),
                [FacePoint.Face80] = new PointF(0.42488262f, 0.60566616f),
                [FacePoint.Face81] = new PointF(0.36384976f, 0.67611027f),
                [FacePoint.Face82] = new PointF(0.63849765f, 0.67611027f),
                [FacePoint.Face83] = new PointF(0.57511735f, 0.60566616f),
                [FacePoint.Face84] = new PointF(0.5680751f, 0.56431854f),
                [FacePoint.Face85] = new PointF(0.39906102f, 0.6470138f),
                [FacePoint.Face86] = new PointF(0.6032864f, 0.6470138f),
                [FacePoint.Face87] = new PointF(0.14319248f, 0.38973966f),
                [FacePoint.Face88] = new PointF(0.18075117f, 0.22588055f),
                [FacePoint.Face89] = new PointF(0.5f, 0.13705972f),
                [FacePoint.Face90] = new PointF(0.82159626f, 0.22588055f),
                [FacePoint.Face91] = new PointF(0.85915494f, 0.38973966f),
                [FacePoint.Face92] = new PointF(0.30985916f, 0.50612557f),
                [FacePoint.Face93] = new PointF(0.69248825f, 0.50612557f),

                //Значения начиная с 3000 - неидеальные координаты
                [FacePoint.Face3000] = new PointF(0.11700933f, 0.48737392f),
                [FacePoint.Face3001] = new PointF(0.12327425f, 0.5581468f),
                [FacePoint.Face3002] = new PointF(0.14099969f, 0.6276129f),
                [FacePoint.Face3003] = new PointF(0.16491918f, 0.6946585f),
                [FacePoint.Face3004] = new PointF(0.20515735f, 0.75985557f),
                [FacePoint.Face3005] = new PointF(0.26740903f, 0.81856024f),
                [FacePoint.Face3006] = new PointF(0.33416912f, 0.86659485f),
                [FacePoint.Face3007] = new PointF(0.41596746f, 0.90603316f),
                [FacePoint.Face3008] = new PointF(0.5f, 0.9150778f),
                [FacePoint.Face3009] = new PointF(0.58403254f, 0.90603316f),
                [FacePoint.Face3010] = new PointF(0.6658309f, 0.86659485f),
                [FacePoint.Face3011] = new PointF(0.732591f, 0.81856024f),
                [FacePoint.Face3012] = new PointF(0.79484266f, 0.75985557f),
                [FacePoint.Face3013] = new PointF(0.8350808f, 0.6946585f),
                [FacePoint.Face3014] = new PointF(0.8590003f, 0.6276129f),
                [FacePoint.Face3015] = new PointF(0.87672573f, 0.5581468f),
                [FacePoint.Face3016] = new PointF(0.88299066f, 0.48737392f),

                [FacePoint.Face3017] = new PointF(0.16534907f, 0.43683738f),
                [FacePoint.Face3018] = new PointF(0.21994756f, 0.41448617f),
                [FacePoint.Face3019] = new PointF(0.2903239f, 0.41259038f),
                [FacePoint.Face3020] = new PointF(0.35762328f, 0.42232457f),
                [FacePoint.Face3021] = new PointF(0.42143425f, 0.4386015f),
                [FacePoint.Face3022] = new PointF(0.5785657f, 0.4386015f),
                [FacePoint.Face3023] = new PointF(0.6423767f, 0.42232457f),
                [FacePoint.Face3024] = new PointF(0.7096761f, 0.41259038f),
                [FacePoint.Face3025] = new PointF(0.7800524f, 0.41448617f),
                [FacePoint.Face3026] = new PointF(0.83465093f, 0.43683738f),

                [FacePoint.Face3027] = new PointF(0.5f, 0.5f),
                [FacePoint.Face3028] = new PointF(0.5f, 0.54743654f),
                [FacePoint.Face3029] = new PointF(0.5f, 0.59554756f),
                [FacePoint.Face3030] = new PointF(0.5f, 0.6446135f),
                [FacePoint.Face3031] = new PointF(0.4319703f, 0.67800266f),
                [FacePoint.Face3032] = new PointF(0.4699558f, 0.6850148f),
                [FacePoint.Face3033] = new PointF(0.5f, 0.6910338f),
                [FacePoint.Face3034] = new PointF(0.5300442f, 0.6850148f),
                [FacePoint.Face3035] = new PointF(0.5680297f, 0.67800266f),

                [FacePoint.Face3048] = new PointF(0.35452935f, 0.76525545f),
                [FacePoint.Face3049] = new PointF(0.4099876f, 0.7321975f),
                [FacePoint.Face3050] = new PointF(0.46345976f, 0.721236f),
                [FacePoint.Face3051] = new PointF(0.5f, 0.7285326f),
                [FacePoint.Face3052] = new PointF(0.5365402f, 0.721236f),
                [FacePoint.Face3053] = new PointF(0.5900124f, 0.7321975f),
                [FacePoint.Face3054] = new PointF(0.6454707f, 0.76525545f),
                [FacePoint.Face3055] = new PointF(0.5916087f, 0.80877525f),
                [FacePoint.Face3056] = new PointF(0.5371242f, 0.82334536f),
                [FacePoint.Face3057] = new PointF(0.5f, 0.82545626f),
                [FacePoint.Face3058] = new PointF(0.46287578f, 0.82334536f),
                [FacePoint.Face3059] = new PointF(0.40839133f, 0.80877525f),

                [FacePoint.Face3060] = new PointF(0.46393126f, 0.7559952f),
                [FacePoint.Face3061] = new PointF(0.5f, 0.75753516f),
                [FacePoint.Face3062] = new PointF(0.53606874f, 0.7559952f),
                [FacePoint.Face3063] = new PointF(0.53879905f, 0.77794534f),
                [FacePoint.Face3064] = new PointF(0.5f, 0.7807608f),
                [FacePoint.Face3065] = new PointF(0.46120095f, 0.77794534f),

                [FacePoint.Face3066] = new PointF(0.42845416f, 0.56986415f),
                [FacePoint.Face3067] = new PointF(0.4298671f, 0.6133252f),
                [FacePoint.Face3068] = new PointF(0.40636364f, 0.6544211f),
                [FacePoint.Face3069] = new PointF(0.5936364f, 0.6544211f),
                [FacePoint.Face3070] = new PointF(0.57154584f, 0.56986415f),
                [FacePoint.Face3071] = new PointF(0.5701329f, 0.6133252f),

                [FacePoint.Face3072] = new PointF(1.31360400E-01f, 4.43589180E-01f),
                [FacePoint.Face3073] = new PointF(1.56776010E-01f, 3.96830140E-01f),
                [FacePoint.Face3074] = new PointF(0.19375537f, 0.35583782f),
                [FacePoint.Face3075] = new PointF(0.24279618f, 0.32934928f),
                [FacePoint.Face3076] = new PointF(0.33106285f, 0.30119312f),
                [FacePoint.Face3077] = new PointF(0.4087642f, 0.28475037f),
                [FacePoint.Face3078] = new PointF(0.5f, 0.28135484f),
                [FacePoint.Face3079] = new PointF(5.91235800E-01f, 2.84750370E-01f),
                [FacePoint.Face3080] = new PointF(0.66893715f, 0.30119312f),
                [FacePoint.Face3081] = new PointF(0.7572038f, 0.32934928f),
                [FacePoint.Face3082] = new PointF(0.8062446f, 0.35583782f),
                [FacePoint.Face3083] = new PointF(0.843224f, 0.39683014f),
                [FacePoint.Face3084] = new PointF(0.8686396f, 0.44358918f),

                [FacePoint.Face3085] = new PointF(0.08715003f, 0.6467555f),
                [FacePoint.Face3086] = new PointF(0.04792879f, 0.5697757f),
                [FacePoint.Face3087] = new PointF(0.021262046f, 0.48421764f),
                [FacePoint.Face3088] = new PointF(0.021812113f, 0.42306238f),
                [FacePoint.Face3089] = new PointF(0.038887337f, 0.35298812f),
                [FacePoint.Face3090] = new PointF(0.07462789f, 0.28653154f),
                [FacePoint.Face3091] = new PointF(0.11852857f, 0.22905725f),
                [FacePoint.Face3092] = new PointF(0.23513684f, 0.16313642f),
                [FacePoint.Face3093] = new PointF(0.35992986f, 0.13520141f),
                [FacePoint.Face3094] = new PointF(0.5f, 0.12947288f),
                [FacePoint.Face3095] = new PointF(0.64007014f, 0.13520141f),
                [FacePoint.Face3096] = new PointF(0.7648632f, 0.16313642f),
                [FacePoint.Face3097] = new PointF(0.88147146f, 0.22905725f),
                [FacePoint.Face3098] = new PointF(0.9253721f, 0.28653154f),
                [FacePoint.Face3099] = new PointF(0.9611127f, 0.35298812f),
                [FacePoint.Face3100] = new PointF(0.97818786f, 0.42306238f),
                [FacePoint.Face3101] = new PointF(0.97873795f, 0.48421764f),
                [FacePoint.Face3102] = new PointF(0.9520712f, 0.5697757f),
                [FacePoint.Face3103] = new PointF(0.91284996f, 0.6467555f),

                [FacePoint.Face3104] = new PointF(0.24200113f, 0.50152284f),
                [FacePoint.Face3105] = new PointF(0.25462958f, 0.488942f),
                [FacePoint.Face3106] = new PointF(0.2770668f, 0.48061106f),
                [FacePoint.Face3107] = new PointF(0.3088706f, 0.4770296f),
                [FacePoint.Face3108] = new PointF(0.34123063f, 0.48302248f),
                [FacePoint.Face3109] = new PointF(0.36512238f, 0.4938915f),
                [FacePoint.Face3110] = new PointF(0.38316524f, 0.5088486f),

                [FacePoint.Face3111] = new PointF(0.3631147f, 0.51781684f),
                [FacePoint.Face3112] = new PointF(0.33456355f, 0.5215742f),
                [FacePoint.Face3113] = new PointF(0.30552244f, 0.52314734f),
                [FacePoint.Face3114] = new PointF(0.27786958f, 0.52043134f),
                [FacePoint.Face3115] = new PointF(0.25618887f, 0.5136795f),

                [FacePoint.Face3116] = new PointF(0.6348776f, 0.4938915f),
                [FacePoint.Face3117] = new PointF(0.61683476f, 0.5088486f),
                [FacePoint.Face3118] = new PointF(0.65876937f, 0.48302248f),
                [FacePoint.Face3119] = new PointF(0.6911294f, 0.4770296f),
                [FacePoint.Face3120] = new PointF(0.7229332f, 0.48061106f),
                [FacePoint.Face3121] = new PointF(0.74537045f, 0.488942f),
                [FacePoint.Face3122] = new PointF(0.7579989f, 0.50152284f),

                [FacePoint.Face3123] = new PointF(0.74381113f, 0.5136795f),
                [FacePoint.Face3124] = new PointF(0.7221304f, 0.52043134f),
                [FacePoint.Face3125] = new PointF(0.69447756f, 0.52314734f),
                [FacePoint.Face3126] = new PointF(0.66543645f, 0.5215742f),
                [FacePoint.Face3127] = new PointF(0.6368853f, 0.51781684f),
                [FacePoint.Face3128] = new PointF(0.68897843f, 0.49935567f),
                [FacePoint.Face3129] = new PointF(0.31102157f, 0.49935567f)
            };
        }

    }
}
