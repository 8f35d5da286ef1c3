using Photoshop;
using PhotoTestTool2.Project;

namespace PhotoTestTool2.TemplateExport.DataSavers
{
    /// <summary>
    /// Persistent ids of the template layers of one kind: each layer's id is kept in the XMP data of its
    /// Photoshop layer. A layer without one takes the id its Photoshop layer holds, or a new one that is
    /// written there. When a Photoshop layer is copied its copy holds the same id: the copy gets a new id,
    /// and <see cref="LayerIdChanged"/> lets the saver tell the user what referred to the old one.
    /// </summary>
    public class PersistentIdSaver<T> : IPersistentIdSaver
        where T : TemplateLayerInfoBase
    {
        protected readonly Application app;
        protected readonly GetTemplateOrientationInfoCollectionDelegate<T> collectionGetter;

        /// <summary>
        /// Raised for each copied Photoshop layer that is given a new id. A handler may set
        /// WarningMessage for the user.
        /// </summary>
        public event EventHandler<LayerIdChangedEventArgs<T>>? LayerIdChanged;

        public PersistentIdSaver(Application app, GetTemplateOrientationInfoCollectionDelegate<T> collectionGetter)
        {
            this.app = app;
            this.collectionGetter = collectionGetter;
        }

        public bool SetupPersistentIds(TemplateFrameInfo templateFrame)
        {
            var anyChanged = false;
            // |= keeps every remaining layer processed after the first change instead of stopping.
            foreach (var orientationInfo in templateFrame.orientations.Values)
            {
                foreach (T layer in collectionGetter(orientationInfo).ToList())
                {
                    anyChanged |= SetupPersistentIds(layer);
                }
            }
            return anyChanged;
        }

        /// <summary>
        /// Layers of another kind, and layers without a document, give false. A layer's own id wins
        /// and is written only when its Photoshop layer holds another one. Otherwise a stored id is
        /// adopted without saving. Otherwise a fresh id goes to both.
        /// </summary>
        public bool SetupPersistentIds(TemplateLayerInfoBase layerInfo)
        {
            if (layerInfo is not T layer)
                return false;

            Document? doc = FindDocument(layer);
            if (doc == null)
                return false;

            ulong? stored = PhotoUtils.GetLayerPersistentId(doc, layer.PsLayerId);
            if (layer.LayerPersistentId is ulong id)
            {
                if (stored == id)
                    return false;

                PhotoUtils.SetLayerPersistentId(doc, layer.PsLayerId, id);
                return true;
            }

            if (stored.HasValue)
            {
                layer.LayerPersistentId = stored;
                return false;
            }

            ulong newId = NewPersistentId(GetUsedIds(layer));
            PhotoUtils.SetLayerPersistentId(doc, layer.PsLayerId, newId);
            layer.LayerPersistentId = newId;
            return true;
        }

        public (bool, string) ResolveDuplicatedIds(TemplateInfo template, Ptt2Project project)
        {
            var conflictsFound = false;
            var warnings = new List<string>();
            // These are the ids of all template layers, so a new id clashes with none of them.
            var usedIds = template.GetLayers()
                .Where(x => x.LayerPersistentId.HasValue)
                .Select(x => x.LayerPersistentId!.Value)
                .ToHashSet();

            // Every instance (one per frame) of every layer of this kind, by the PSD it lives in
            var byDocument = template.Frames
                .SelectMany(frame => frame.orientations.Values
                    .SelectMany(orientationInfo => collectionGetter(orientationInfo))
                    .Where(layer => layer.LayerPersistentId.HasValue)
                    .Select(layer => (Frame: frame, Layer: layer)))
                .GroupBy(x => GetDocumentKey(template, x.Layer.Orientation));

            // Ids are compared only within one PSD. Instances of the same Photoshop layer in
            // several frames fall into one group and all get the same new id.
            foreach (var documentLayers in byDocument)
            {
                foreach (var sameId in documentLayers.GroupBy(x => x.Layer.LayerPersistentId!.Value).ToList())
                {
                    // The Photoshop layer made first keeps the id; its copies get new ones
                    var psLayers = sameId.GroupBy(x => x.Layer.PsLayerId).OrderBy(x => x.Key).ToList();
                    if (psLayers.Count < 2)
                        continue;

                    conflictsFound = true;
                    ulong oldId = sameId.Key;
                    foreach (var copy in psLayers.Skip(1))
                    {
                        ulong newId = NewPersistentId(usedIds);
                        // Each id is added at once, so two copies resolved in the same run never
                        // get the same id.
                        usedIds.Add(newId);

                        var (frame, layer) = copy.First();
                        Document? doc = FindDocument(layer);
                        // Without an open document, only the project side takes the new id.
                        if (doc != null)
                        {
                            PhotoUtils.SetLayerPersistentId(doc, layer.PsLayerId, newId);
                        }

                        foreach (var instance in copy)
                        {
                            instance.Layer.LayerPersistentId = newId;
                        }

                        var args = new LayerIdChangedEventArgs<T>(frame, project, layer, oldId, newId);
                        LayerIdChanged?.Invoke(this, args);
                        // Each distinct non-empty warning is reported once.
                        if (!string.IsNullOrEmpty(args.WarningMessage) && !warnings.Contains(args.WarningMessage))
                        {
                            warnings.Add(args.WarningMessage);
                        }
                    }
                }
            }

            return (conflictsFound, string.Join(Environment.NewLine, warnings));
        }

        /// <summary>The open PSD of the layer's orientation, else the active document (the one being parsed).</summary>
        protected Document? FindDocument(TemplateLayerInfoBase layer)
        {
            // Falls back to the active document when the template, the orientation's document
            // info, its path or the open PSD is missing.
            TemplateInfo? template = layer.Parent?.TemplateFrame?.parent;
            if (template != null
                && template.Documents.TryGetValue(layer.Orientation, out DocumentInfo? info)
                && info.Path != null)
            {
                Document? doc = info.TryFind(app);
                if (doc != null)
                    return doc;
            }
            return app.ActiveDocument;
        }

        private static string GetDocumentKey(TemplateInfo template, TemplateOrientation orientation)
        {
            // The key is the path first, then the name, then the orientation's name when the
            // template has no document for it. Layers with equal keys count as one PSD.
            return template.Documents.TryGetValue(orientation, out DocumentInfo? info)
                ? info.Path ?? info.Name
                : orientation.ToString();
        }

        private static ISet<ulong> GetUsedIds(TemplateLayerInfoBase layer)
        {
            // Parent and its TemplateFrame must be set here. The frame's layers are included
            // whether or not the template holds the frame.
            TemplateFrameInfo frame = layer.Parent.TemplateFrame;
            IEnumerable<TemplateLayerInfoBase> layers = frame.parent != null
                ? frame.parent.GetLayers().Concat(frame.orientations.Values.SelectMany(x => x.EnumerateAllLayers()))
                : frame.orientations.Values.SelectMany(x => x.EnumerateAllLayers());
            return layers
                .Where(x => x.LayerPersistentId.HasValue)
                .Select(x => x.LayerPersistentId!.Value)
                .ToHashSet();
        }

        /// <summary>
        /// A random id above the 32-bit range, where the ids the editors give their stand-in layers (0, 1,
        /// 0xFFFFFFFF) are not.
        /// </summary>
        private static ulong NewPersistentId(ISet<ulong> usedIds)
        {
            ulong id;
            do
            {
                // The lower bound 4294967296 is 2^32 and the upper bound is exclusive, so ids lie
                // in [2^32, long.MaxValue) and the cast to ulong keeps them. A new id is drawn
                // while the current one is already used.
                id = (ulong)Random.Shared.NextInt64((long)uint.MaxValue + 1, long.MaxValue);
            } while (usedIds.Contains(id));
            return id;
        }
    }
}
