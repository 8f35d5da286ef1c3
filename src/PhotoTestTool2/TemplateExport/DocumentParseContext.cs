/*
 * Per-document state for one template parse. Smart-object info is cached by layer id. Displacement
 * map data, face data and inner document ratios are cached by content document id, so layers
 * sharing one content reuse that work. An empty content id is never stored. Dispose opens each
 * smart object that received a displacement map, deletes the map layer, saves the content and
 * clears the caches.
 */
using System;
using System.Collections.Generic;
using Photoshop;
using MyTuple = System.Tuple<int, string>;

namespace PhotoTestTool2.TemplateExport
{
    public class DocumentParseContext : IDisposable
    {
        public Document Document { get; private set; }

        public ParseContext Parent { get; }

        /// <summary>
        /// One entry per content document; the first insertion for an id is kept.
        /// </summary>
        private Dictionary<string,
                DisplacementMapExport.DMInsertionData> smContentId2DMData = new ();
        /// <summary>
        /// Pairs of a layer id and a map layer name, one per stored content id, used by Dispose to
        /// find and delete each inserted map.
        /// </summary>
        private List<MyTuple> dmRemoveQueue = new ();

        private Dictionary<string, FaceExport.FaceSMOData> faceSMOcache = new();

        /// <summary>
        /// Keyed by layer id; prefilled in the constructor and filled on demand by
        /// GetSmartObjectInfo.
        /// </summary>
        private Dictionary<int, PsSmartObjectInfo> smoInfoCache = new();

        private Dictionary<string, double> innerDocRatioCache = new();

        public List<IDictionary<int, AnimatedLayerInfo>> AnimationData { get; } = new();

        internal DocumentParseContext(ParseContext parent, Document doc)
        {
            Parent = parent;
            Document = doc;

            // Prescans art layers at the top level and directly inside top-level layer sets. Smart
            // objects in deeper groups are looked up when first requested.
            ScanLayerForUserPhotoSmartObjects(Document.ArtLayers);
            foreach (LayerSet lset in Document.LayerSets)
            {
                ScanLayerForUserPhotoSmartObjects(lset.ArtLayers);
            }
        }

        protected void ScanLayerForUserPhotoSmartObjects(ArtLayers artLayers)
        {
            foreach (ArtLayer l in artLayers)
            {
                if (l.Kind == PsLayerKind.psSmartObjectLayer
                     && TemplateParser.GetUserPhotoRegionType(l) != PhotoTestTool2.Entities.UserImage.UserImageType.NONE)
                {
                    smoInfoCache[l.id] = PsSmartObjectInfo.ForLayer(l);
                }
            }
        }

        public PsSmartObjectInfo GetSmartObjectInfo(ArtLayer smoLayer)
        {
            int layerId = smoLayer.id;

            // A stored null is treated like a missing entry and recomputed.
            if (!smoInfoCache.TryGetValue(layerId, out var smoInfo) || smoInfo == null)
            {
                smoInfo = PsSmartObjectInfo.ForLayer(smoLayer);
                smoInfoCache[layerId] = smoInfo;
            }
            return smoInfo;
        }

        public PsSmartObjectInfo GetSmartObjectInfoForActiveLayer(Document doc)
        {
            var clayer = doc.ActiveLayerAsArtLayer();
            return GetSmartObjectInfo(clayer);
        }

        public DisplacementMapExport.DMInsertionData GetDisplacementMapInsertionData(PsSmartObjectInfo smoInfo)
        {
            return GetDisplacementMapInsertionData(smoInfo.ContentDocumentId);
        }

        public DisplacementMapExport.DMInsertionData GetDisplacementMapInsertionData(string smContentDocId)
        {
            // Returns null when no map has been inserted for this content id.
            smContentId2DMData.TryGetValue(smContentDocId, out var dm_data);
            return dm_data;
        }

        public void AddDisplacementMapInsertionData(PsSmartObjectInfo smoInfo, DisplacementMapExport.DMInsertionData data)
        {
            var content_doc_id = smoInfo.ContentDocumentId;
            // An empty id is not recorded, so nothing is queued for removal and the next export
            // inserts another map.
            if (content_doc_id == "")
            {
                return;
            }
            // A repeated content id is ignored, so only the first layer's id is queued for
            // cleanup.
            if (!smContentId2DMData.ContainsKey(content_doc_id))
            {
                smContentId2DMData.Add(content_doc_id, data);
                dmRemoveQueue.Add(new MyTuple(smoInfo.LayerId, data.DmLayerName));
            }
        }

        public FaceExport.FaceSMOData GetFaceSmartObjectData(PsSmartObjectInfo smoInfo)
        {
            return GetFaceSmartObjectData(smoInfo.ContentDocumentId);
        }
        public FaceExport.FaceSMOData GetFaceSmartObjectData(string smContentDocId)
        {
            faceSMOcache.TryGetValue(smContentDocId, out FaceExport.FaceSMOData data);
            return data;
        }
        public void AddFaceSmartObjectData(PsSmartObjectInfo smoInfo, FaceExport.FaceSMOData data)
        {
            AddFaceSmartObjectData(smoInfo.ContentDocumentId, data);
        }
        public void AddFaceSmartObjectData(string smContentDocId, FaceExport.FaceSMOData data)
        {
            if (smContentDocId == "")
            {
                return;
            }
            // Dictionary.Add throws on a content id that is already present, unlike the silent
            // skip used for displacement map data.
            faceSMOcache.Add(smContentDocId, data);
        }

        public bool TryGetInnerDocumentRatio(ArtLayer layer, out double ratio)
        {
            var smoInfo = GetSmartObjectInfo(layer);
            return TryGetInnerDocumentRatio(smoInfo.ContentDocumentId, out ratio);
        }

        public bool TryGetInnerDocumentRatio(PsSmartObjectInfo smartObjectInfo, out double ratio)
        {
            return TryGetInnerDocumentRatio(smartObjectInfo.ContentDocumentId, out ratio);
        }

        public bool TryGetInnerDocumentRatio(string smContentDocId, out double ratio)
        {
            // The explicit ratio cache is checked first; a ratio stored with a displacement map
            // insertion is the fallback.
            if (innerDocRatioCache.TryGetValue(smContentDocId, out ratio))
                return true;

            var dmInsertionData = GetDisplacementMapInsertionData(smContentDocId);
            if (dmInsertionData != null)
            {
                ratio = dmInsertionData.InnerDocRatio;
                return true;
            }

            return false;
        }

        public void AddInnerDocumentRatio(ArtLayer layer, double innerDocRatio)
        {
            var smoInfo = GetSmartObjectInfo(layer);
            if (smoInfo.ContentDocumentId != "")
            {
                // Add throws if a ratio was already stored for this content id.
                innerDocRatioCache.Add(smoInfo.ContentDocumentId, innerDocRatio);
            }
        }


        /// <summary>
        /// Cleanup runs only once and only when called from Dispose(). Each queued smart object is
        /// selected by layer id and opened for editing. Its map layer is selected by name and
        /// deleted. The editor is disposed at the end of each loop pass, which saves the change
        /// before the next layer is selected.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed) { return; }
            if (disposing)
            {
                if (Document != null)
                {
                    if (dmRemoveQueue.Count > 0)
                    {
                        // docKeeper is declared inside this branch and is disposed when the branch
                        // ends, after every queued map has been removed.
                        using var docKeeper = new ActiveDocKeeper(Document);

                        var app = Document.Application;
                        foreach (MyTuple t in dmRemoveQueue)
                        {
                            (int layerId, string dmLayerName) = t;
                            PhotoUtils.SelectLayerById(app, layerId, Document.id);
                            using SmartObjectEditor _ = new (app, PsSaveOptions.psSaveChanges);

                            PhotoUtils.SelectLayerByName(app, dmLayerName, _.doc.id);
                            _.doc.ActiveLayerAsWrapper().Delete();
                        }
                    }
                    dmRemoveQueue.Clear();

                    smContentId2DMData.Clear();
                    faceSMOcache.Clear();

                    Document = null;
                }
            }

            // Set even when Document was already null, so later calls return at once.
            disposed = true;
        }

        #region IDisposable Support
        private bool disposed = false; // Для определения избыточных вызовов

        // Код, добавленный для корректной реализации шаблона высвобождаемого класса.
        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable Support
    }

}
