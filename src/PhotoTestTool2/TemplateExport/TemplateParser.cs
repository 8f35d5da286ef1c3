/*
 * Reads template layers out of open Photoshop documents into TemplateInfo frames and orientations,
 * and passes project save, restore, validation and persistent id work on to a fixed list of data
 * savers. ParseVHSULayers walks each project document, then each orientation layer set, then each
 * requested frame: it selects the timeline frame, builds a TemplateOrientationInfo through
 * CreateOrientationInfo, and copies the delay and frame id from the supplied timelines. A user
 * image region comes from the selected layer by type: a frame contour, face points, or a
 * displacement map inside a smart object. A region can instead be copied from an earlier frame
 * when the animation data says the layer is unchanged. ReparseLayer re-reads one layer across
 * frames, finding it in each frame by Photoshop layer id within its own collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photoshop;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using SpriteLib;
using PhotoTestTool2.TemplateExport.DataSavers;
using PhotoTestTool2.TemplateExport.Xml;
using GeometryPrimitives;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using MoreLinq;
using System.Collections;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport.Ratio;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Localization;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Implements both saver interfaces itself and acts as a composite: each interface call is
    /// handed on to the inner savers in the order they are listed in the constructor.
    /// </summary>
    public class TemplateParser : DataSavers.ICustomDataSaver, DataSavers.IPersistentIdSaver
    {
        /// <summary>
        /// Photoshop application used to find documents, switch the active document and select
        /// timeline frames. Parsing changes its active document, its selection and its timeline
        /// frame.
        /// </summary>
        readonly Photoshop.Application application;

        /// <summary>
        /// Both arrays are filtered from one object list, so a saver that implements both
        /// interfaces appears in both. The order in each array follows the literal list.
        /// </summary>
        readonly DataSavers.ICustomDataSaver[] dataSavers;
        readonly DataSavers.IPersistentIdSaver[] persistentIdSavers;

        public TemplateParser(Photoshop.Application application)
        {
            this.application = application;

            // The array is typed object so savers that implement only one of the two interfaces
            // can share one list. OfType below then picks each role.
            var ds = new object[]
            {
                new DataSavers.SpriteSaver(application),
                new DataSavers.UserImageSaver(application),
                new DataSavers.GraphicLayerSaver(application),
                new DataSavers.ImageLayerSaver(application),
                new DataSavers.FaceWarpMeshSaver(application), 
                new DataSavers.ProjectMethodSaver(),
            };

            this.dataSavers = ds.OfType<DataSavers.ICustomDataSaver>().ToArray();
            this.persistentIdSavers = ds.OfType<DataSavers.IPersistentIdSaver>().ToArray();
        }

        public void SaveToProject(TemplateFrameInfo templateFrame, Ptt2Project project)
        {
            // Savers run in list order and an exception from one stops the rest, unlike
            // RestoreFromProject, which keeps going.
            foreach (var saver in this.dataSavers)
                saver.SaveToProject(templateFrame, project);
        }

        public void RestoreFromProject(Ptt2Project project, TemplateFrameInfo templateFrame)
        {
            // The list is created only on the first failure, so a run with no failures allocates
            // nothing. Every saver gets a chance to restore even after an earlier one throws. All
            // failures are then raised together as one AggregateException.
            List<Exception> exceptions = null;
            foreach (var saver in this.dataSavers)
            {
                try
                {
                    saver.RestoreFromProject(project, templateFrame);
                }
                catch (Exception ex)
                {
                    if (exceptions == null)
                        exceptions = new List<Exception>();
                    exceptions.Add(ex);
                }
            }

            // Throws only when at least one saver failed. With no failures the method returns
            // normally.
            if (exceptions != null && exceptions.Count != 0)
                throw new AggregateException(exceptions);
        }

        public string Validate(Ptt2Project project, TemplateFrameInfo templateFrame, PSDParseContext context)
        {
            // Each saver's text is appended with no separator, and null or empty results add
            // nothing. An empty result therefore means no saver reported a problem.
            StringBuilder res = new StringBuilder();
            foreach (var saver in this.dataSavers)
                res.Append(saver.Validate(project, templateFrame, context));
            return res.ToString();
        }

        public bool SetupPersistentIds(TemplateFrameInfo templateFrame)
        {
            // Uses |= rather than || so every saver runs even after one has reported a change. The
            // result is true if any saver changed an id.
            var anyChanged = false;
            foreach (var saver in this.persistentIdSavers)
                anyChanged |= saver.SetupPersistentIds(templateFrame);
            return anyChanged;
        }

        public bool SetupPersistentIds(TemplateLayerInfoBase layerInfo)
        {
            // Same fan-out as the frame overload, but for a single layer. ReParseLayerInFrame and
            // ReParseUserImageLayer call it when Photoshop returns no persistent id for the layer.
            var anyChanged = false;
            foreach (var saver in this.persistentIdSavers)
                anyChanged |= saver.SetupPersistentIds(layerInfo);
            return anyChanged;
        }

        /// <summary>
        /// ToArray forces every saver to run before the results are combined. conflictsFound is
        /// true if any saver found a conflict. Warnings are joined with CRLF even when some are
        /// empty, so savers returning "" and "x" give "\r\nx".
        /// </summary>
        public (bool conflictsFound, string warnings) ResolveDuplicatedIds(TemplateInfo template, Ptt2Project project)
        {
            (bool, string)[] resolutions = (this.persistentIdSavers.Select(x => x.ResolveDuplicatedIds(template, project))).ToArray();
            bool conflictsFound = resolutions.Any(x => x.Item1);
            string warnings = string.Join("\r\n", resolutions.Select(x => x.Item2));
            return (conflictsFound, warnings);
        }

        /// <summary>
        /// Tells the caller of ParseVHSULayers whether assigning persistent ids changed anything
        /// during the parse.
        /// </summary>
        public struct ParseResult
        {
            public readonly bool LayerIdChanged;

            public ParseResult(bool layerIdChanged)
            {
                this.LayerIdChanged = layerIdChanged;
            }
        }


        /// <summary>
        /// Scans the top-level layer sets and skips those whose name does not parse as an
        /// orientation. The first set matching the requested orientation wins, and later sets with
        /// the same orientation are ignored. If none matches, it throws a PsExportException naming
        /// the orientation and the document.
        /// </summary>
        static OrientationActionData ExecuteWithOrientationBoundToDocument(Document doc, TemplateOrientation orientation)
        {
            OrientationActionData orientationData = null;
            foreach (LayerSet layerSet in doc.LayerSets)
            {
                TemplateOrientation? layerOrientation = layerSet.Name.FromLayerSetName();
                if (!layerOrientation.HasValue)
                    continue;
                if (layerOrientation.Value == orientation)
                {
                    orientationData = new OrientationActionData(orientation, layerSet.LayerSets, layerSet.ArtLayers);
                    break;
                }
            }
            if (orientationData == null)
                throw new PsExportException(StringResources.ParserExMissingLayerSetFmt2, orientation.GetFriendlyName(), doc.Name);
            return orientationData;
        }


        /// <summary>
        /// Holds the child layer sets and art layers of one orientation's layer set. For an
        /// all-in-one document with no orientation sets, it holds the whole document's layers
        /// instead.
        /// </summary>
        public class OrientationActionData
        {
            public readonly TemplateOrientation Orientation;
            public readonly LayerSets LayerSets;
            public readonly ArtLayers ArtLayers;

            public OrientationActionData(TemplateOrientation o, LayerSets layerSets, ArtLayers artLayers)
            {
                this.Orientation = o;
                this.LayerSets = layerSets;
                this.ArtLayers = artLayers;
            }
        }

        /// <summary>
        /// Pairs a project document entry with its open Photoshop document. Deconstruct lets
        /// callers write var (info, doc) = item.
        /// </summary>
        public class EnumerateDocumentsInfo
        {
            public PhotoTestTool2.Project.Xml.Document DocInfo;

            public Photoshop.Document Doc;

            public void Deconstruct(out PhotoTestTool2.Project.Xml.Document docInfo,
                out Photoshop.Document doc)
            {
                docInfo = DocInfo;
                doc = Doc;
            }
        }

        /// <summary>
        /// A lazy iterator: each document is looked up by path and made active only when the caller
        /// advances. The yielded document is therefore the active one while the loop body runs. A
        /// missing document throws when it is reached, after earlier documents have already been
        /// handed out and processed.
        /// </summary>
        public static IEnumerable<EnumerateDocumentsInfo> EnumerateDocuments(Photoshop.Application application, Ptt2Project project)
        {
            foreach (PhotoTestTool2.Project.Xml.Document docInfo in project.GetAllDocuments())
            {
                Photoshop.Document doc = PhotoUtils.FindDocumentByPath(application, docInfo.Path);
                if (doc != null)
                {
                    application.ActiveDocument = doc;
                    yield return new EnumerateDocumentsInfo()
                    {
                        DocInfo = docInfo,
                        Doc = doc
                    };
                }
                else
                {
                    throw new PsExportException(StringResources.ParserExMissingDocFmt1, docInfo.Path);
                }
            }
        }

        /// <summary>
        /// Yields every index from 0 to FramesCount-1 when allFrames is set, otherwise only
        /// currentFrame, with no range check. Example: FramesCount 3 gives 0, 1, 2; allFrames false
        /// with currentFrame 1 gives 1.
        /// </summary>
        public static IEnumerable<int> EnumerateFrames(TemplateInfo template, bool allFrames, int currentFrame)
        {
            if (allFrames)
            {
                for (int i = 0; i < template.FramesCount; i++)
                    yield return i;
            }
            else
            {
                yield return currentFrame;
            }
        }

        /// <summary>
        /// An AllInOne document yields one entry for each top-level layer set whose name parses as
        /// an orientation. Any other document type maps to exactly one orientation by its type, and
        /// a matching layer set must exist or ExecuteWithOrientationBoundToDocument throws.
        /// </summary>
        public static IEnumerable<OrientationActionData> EnumerateOrientations(Project.Xml.Document docInfo, Photoshop.Document doc)
        {
            if (docInfo.Type == Project.Xml.Document.TYPE.AllInOne)
            {
                bool orientationFound = false;
                foreach (LayerSet layerSet in doc.LayerSets)
                {
                    TemplateOrientation? layerOrientation = layerSet.Name.FromLayerSetName();
                    if (!layerOrientation.HasValue)
                        continue;
                    orientationFound = true;
                    yield return new OrientationActionData(layerOrientation.Value, layerSet.LayerSets, layerSet.ArtLayers);
                }
                // Reached only when no top-level set was named as an orientation. The whole
                // document's layers then form a single Universal orientation.
                if (!orientationFound)
                    yield return new OrientationActionData(TemplateOrientation.Universal, doc.LayerSets, doc.ArtLayers);
            }
            else
            {
                var orientationData = ExecuteWithOrientationBoundToDocument(doc, Ptt2Project.GetOrientationByDocType(docInfo.Type));
                yield return orientationData;
            }
        }

        /// <summary>
        /// Wraps any frame-selection failure in a PsExportException that shows the user the 1-based
        /// frame number and keeps the original as the inner exception. Example: frameIndex 0 is
        /// reported as frame 1.
        /// </summary>
        public static void CheckedSelectFrameByIndex(Photoshop.Application psApp, int frameIndex)
        {
            try
            {
                TimelineUtils.SelectFrameByIndex(psApp, frameIndex);
            }
            catch (Exception ex)
            {
                int frameIndex1 = frameIndex + 1;
                throw new PsExportException(StringResources.MainFormExSelectFrameFailedFmt1, ex, frameIndex1);
            }
        }

        /// <summary>
        /// Builds orientation info for every orientation in the document for the frame currently
        /// selected in Photoshop and adds it to that frame. The template-level DocumentInfo is
        /// created only the first time an orientation is seen, so later frames reuse it.
        /// </summary>
        public void ParseTemplateLayersInSelectedFrame(EnumerateDocumentsInfo t, TemplateFrameInfo templateFrame, DocumentParseContext docCtx)
        {
            foreach (OrientationActionData orientationData in EnumerateOrientations(t.DocInfo, t.Doc))
            {
                // create orientation for document
                TemplateInfo templateInfo = templateFrame.parent;
                if (!templateInfo.Documents.ContainsKey(orientationData.Orientation))
                    templateInfo.Documents[orientationData.Orientation] = new DocumentInfo(t.Doc);

                // create orientation for frame
                if (templateFrame.HasOrientationInfo(orientationData.Orientation))
                    throw new PsExportException(StringResources.ParserExOrientationSetDupFmt1, orientationData.Orientation.GetFriendlyName());

                TemplateOrientationInfo tempOrientationInfo = this.CreateOrientationInfo(templateFrame, orientationData, docCtx);
                templateFrame.AddOrientationInfo(orientationData.Orientation, tempOrientationInfo);
            }
        }

        /// <summary>
        /// Updates only frame delays from the timelines, without reading layers. Each document's
        /// timeline is looked up by document type and indexed by frame, so it needs an entry for
        /// every frame index. With several documents, the document enumerated last sets the delay.
        /// </summary>
        public void ReparseFrameDelays(
            TemplateInfo template, 
            Ptt2Project project,
            IDictionary<Project.Xml.Document.TYPE, FrameAnimation> timelines)
        {
            foreach (EnumerateDocumentsInfo t in EnumerateDocuments(this.application, project))
            {
                foreach (int frameIndex in EnumerateFrames(template, allFrames: true, currentFrame: -1))
                {
                    FrameInfo frameInfo = timelines[t.DocInfo.Type].ByIndex[frameIndex];
                    template.Frames[frameIndex].delay = frameInfo.delay;
                }
            }
        }

        /// <summary>
        /// The full parse. For each document it clears path selection and XMP data, gets the
        /// per-document context, and may seed animation data. Then, for each frame, it selects the
        /// frame (frame animation only), parses its layers, copies the delay and timeline id, and
        /// assigns persistent ids. The result reports whether any persistent id changed.
        /// </summary>
        public ParseResult ParseVHSULayers(
            TemplateInfo template, 
            Ptt2Project project,
            int currentFrame,
            TimelineType timelineType,
            bool parseAllFrames,
            IDictionary<Project.Xml.Document.TYPE, FrameAnimation> timelines,
            IDictionary<Project.Xml.Document.TYPE, IList<IDictionary<int, AnimatedLayerInfo>>> projectAnimationData)
        {
            // With using var, both scopes live until the method returns, whether normally or by
            // exception. They cover every document and frame parsed below and are disposed in
            // reverse order of declaration.
            using var ctx0 = new ParseContext();
            using var ctx1 = new RulerUnitsKeeper(this.application, PsUnits.psPixels);

            bool persistentIdChanged = false;
            foreach (EnumerateDocumentsInfo t in EnumerateDocuments(this.application, project))
            {
                foreach (PathItem path in t.Doc.PathItems)
                    path.Deselect();
                PhotoUtils.RemoveDocumentXmpData(t.Doc);
                // The per-document context carries the document and its animation data, and the
                // user image extraction code reads both.
                DocumentParseContext docCtx = ctx0.GetContextForDocument(t.Doc);

                // Animation data is seeded only when all frames of a frame-animation timeline are
                // parsed. User image extraction indexes it by frame to copy an unchanged region
                // from an earlier frame. Otherwise the list stays empty and every region is read
                // afresh.
                if (timelineType == TimelineType.FRAME_ANIMATION && parseAllFrames)
                {
                    IList<IDictionary<int, AnimatedLayerInfo>> animationData = projectAnimationData[t.DocInfo.Type];
                    for (int n = 0; n < animationData.Count; n++)
                    {
                        docCtx.AnimationData.Add(animationData[n]);
                    }
                }

                // The zoom scope is created only for full parses of templates with more than one
                // frame; otherwise it is null. using on a null value is allowed in C# and disposes
                // nothing.
                PhotoUtils.ZoomOptimizer zoomOptimizerScope = (template.FramesCount > 1 && parseAllFrames) ? new PhotoUtils.ZoomOptimizer(t.Doc) : null;
                using (zoomOptimizerScope)
                {
                    foreach (int frameIndex in EnumerateFrames(template, parseAllFrames, currentFrame))
                    {
                        // Frames are selected in the Photoshop timeline only for frame-animation
                        // timelines. For other timeline types each index is parsed from the
                        // document as it currently stands.
                        if (timelineType == TimelineType.FRAME_ANIMATION)
                            CheckedSelectFrameByIndex(this.application, frameIndex);

                        TemplateFrameInfo templateFrame = template.Frames[frameIndex];
                        ParseTemplateLayersInSelectedFrame(t, templateFrame, docCtx);

                        // The timeline is found by document type, so every document type in the
                        // project needs an entry in timelines. The delay is overwritten by each
                        // later document, while docType2ID keeps one id per document type.
                        FrameInfo timelineInfo = timelines[t.DocInfo.Type].ByIndex[frameIndex];
                        templateFrame.delay = timelineInfo.delay;
                        templateFrame.docType2ID[t.DocInfo.Type] = timelineInfo.id;

                        // Runs once per document for the same frame, so each later call sees the
                        // orientations added by the documents parsed before it.
                        persistentIdChanged |= SetupPersistentIds(templateFrame);
                    }
                }
            }
            return new ParseResult(persistentIdChanged);
        }

        /// <summary>
        /// Throws with the layer name and the 1-based frame number when no match exists. The cast
        /// to T holds because the lookup searches the collection that matches the selected layer's
        /// own type.
        /// </summary>
        public static T GetSameLayerInFrame<T>(TemplateInfo template, T selectedLayer, int frameIndex) where T : TemplateLayerInfoBase
        {
            TemplateLayerInfoBase res = TryGetSameLayerInFrame(template, selectedLayer, frameIndex);
            if (res == null)
                throw new Exception(string.Format(StringResources.MainFormExNoSelectedLayerInFrameFmt2, selectedLayer.Name, frameIndex + 1));
            return (T)res;
        }

        /// <summary>
        /// Finds the selected layer's orientation in the target frame and searches the collection
        /// for that layer kind by Photoshop layer id. For masks and displacement maps, the owning
        /// user image must exist in that frame, because its property is read directly.
        /// </summary>
        public static TemplateLayerInfoBase TryGetSameLayerInFrame(TemplateInfo template, TemplateLayerInfoBase selectedLayer, int frameIndex)
        {
            TemplateOrientationInfo orientationInfo = template.Frames[frameIndex].orientations[selectedLayer.Parent.Orientation];

            int psId = selectedLayer.PsLayerId;
            TemplateLayerInfoBase res;

            if (selectedLayer is TemplateUserImageInfo)
            {
                res = GetFromCollection(orientationInfo.UserImages);
            }
            else if (selectedLayer is TemplateMaskInfo)
            {
                res = GetFromCollection(orientationInfo.UserImages).Mask;
            }
            else if (selectedLayer is TemplateDisplacementMapInfo)
            {
                res = GetFromCollection(orientationInfo.UserImages).DisplacementMap;
            }
            else if (selectedLayer is TemplateSpriteInfo)
            {
                res = GetFromCollection(orientationInfo.Sprites);
            }
            else if (selectedLayer is TemplateLayerInfo)
            {
                res = GetFromCollection(orientationInfo.Layers);
            }
            else if (selectedLayer is TemplateImageLayerInfo)
            {
                res = GetFromCollection(orientationInfo.ImageLayers);
            }
            else if (selectedLayer is TemplateFaceWarpMeshInfo)
            {
                res = GetFromCollection(orientationInfo.FaceWarpMeshLayers);
            }
            else
                throw new InvalidOperationException($"Unsupported layer type {selectedLayer.GetType()}");


            return res;


            // NOTE: id is not universally unique. Only in it's collection group (user images, layers, sprites). Or, we cant find what we want!
            T GetFromCollection<T>(List<T> collection) where T: TemplateLayerInfoBase
            {
                // Captures psId from the enclosing method. List.Find returns the first match, or
                // null when none has that id.
                return collection.Find(x => x.PsLayerId == psId);
            }
        }

        /// <summary>
        /// Returns the layer itself first, followed by the layers that go with it: a user image's
        /// non-null mask and displacement map, or every sprite in a sprite's group. A sprite
        /// without a group, and any other layer kind, yields a list with just the layer.
        /// </summary>
        List<TemplateLayerInfoBase> FindRelatedLayers(TemplateLayerInfoBase info)
        {
            List<TemplateLayerInfoBase> related = new List<TemplateLayerInfoBase>() { info };
            if (info is TemplateUserImageInfo info1)
            {
                related.AddRange(new TemplateLayerInfoBase[] { info1.Mask, info1.DisplacementMap }.Where(x => x != null));
            }
            else if (info is TemplateSpriteInfo info2)
            {
                if (info2.group != null)
                    related.AddRange(info2.group.Sprites);
            }

            return related;
        }

        /// <summary>
        /// Re-reads one layer in the current frame or in all frames of its own document. The
        /// document comes from the template's DocumentInfo for the layer's orientation and is made
        /// active before the scopes open. Each frame's result is stored by frame index, together
        /// with the related layers.
        /// </summary>
        public ReparseLayerResult ReparseLayer(TemplateLayerInfoBase selectedLayer, TemplateInfo template, bool parseAllFrames, int currentFrame, TimelineType timelineType)
        {
            ReparseLayerResult res = new ReparseLayerResult();

            Document doc = selectedLayer.Parent.TemplateFrame.parent.Documents[selectedLayer.Parent.Orientation].Find(application);
            application.ActiveDocument = doc;

            using var ctx0 = new ParseContext();
            using var ctx1 = new RulerUnitsKeeper(this.application, PsUnits.psPixels);

            // The zoom scope is created only for full reparses of multi-frame templates; otherwise
            // it is null, which using var accepts.
            using var zoomOptimizerScope = template.FramesCount > 1 && parseAllFrames ? new PhotoUtils.ZoomOptimizer(doc) : null;

            foreach (PathItem path in doc.PathItems)
                path.Deselect();
            PhotoUtils.RemoveDocumentXmpData(doc);
            DocumentParseContext docCtx = ctx0.GetContextForDocument(doc);

            foreach (int frameIndex in EnumerateFrames(template, parseAllFrames, currentFrame))
            {
                if (timelineType == TimelineType.FRAME_ANIMATION)
                    CheckedSelectFrameByIndex(this.application, frameIndex);

                var item = new ReparseLayerInfo();
                // Throws if the layer is missing from a frame. That ends the whole reparse, and
                // the frames already reparsed are not returned.
                TemplateLayerInfoBase layerInfo = GetSameLayerInFrame(template, selectedLayer, frameIndex);

                item.reparsedLayerInfo = ReParseLayerInFrame(layerInfo, docCtx, out item.LayerIdChanged);
                item.relatedLayers = FindRelatedLayers(item.reparsedLayerInfo);

                // Dictionary.Add throws on a duplicate key. EnumerateFrames yields distinct
                // indices, so each frame is added once.
                res.ReparseLayerInfo.Add(frameIndex, item);
            }
            return res;
        }

        /// <summary>
        /// Per-frame reparse result: the layer object now in the frame (a user image is replaced by
        /// a new object), the layers related to it, and whether its persistent id was reassigned.
        /// </summary>
        public class ReparseLayerInfo
        {
            public TemplateLayerInfoBase reparsedLayerInfo;
            public List<TemplateLayerInfoBase> relatedLayers = new List<TemplateLayerInfoBase>();
            public bool LayerIdChanged;
        }

        public class ReparseLayerResult
        {
            /// <summary>
            /// True if any frame reported a changed id; false when no frames were reparsed.
            /// </summary>
            public bool LayerIdChanged => ReparseLayerInfo.Any(x => x.Value.LayerIdChanged);

            public readonly Dictionary<int, ReparseLayerInfo> ReparseLayerInfo = new Dictionary<int, ReparseLayerInfo>();
        }


        /// <summary>
        /// A user image is rebuilt as a new object that replaces the old one. A layer derived from
        /// TemplateLayerSetInfoBase has its layer info refreshed in place, and its persistent id is
        /// read from Photoshop, falling back to SetupPersistentIds when Photoshop returns none. Any
        /// other layer kind is returned unchanged.
        /// </summary>
        private TemplateLayerInfoBase ReParseLayerInFrame(TemplateLayerInfoBase layerInfo, DocumentParseContext documentParseContext, out bool persistentIdChanged)
        {
            persistentIdChanged = false;
            Document doc = documentParseContext.Document;

            if (layerInfo is TemplateUserImageInfo info)
            {
                var reparsedLayerInfo = ReParseUserImageLayer(documentParseContext, info, out persistentIdChanged);
                // The rebuilt object's index is taken from the replaced object's LayerInfo rather
                // than from Photoshop, so the layer keeps its stored position.
                reparsedLayerInfo.LayerInfo.UpdateIndex(layerInfo.LayerInfo);
                return reparsedLayerInfo;
            }

            try
            {
                // recompute sprite group size
                if (layerInfo is TemplateLayerSetInfoBase groupLayerInfo)
                {
                    groupLayerInfo.UpdateLayerInfo(doc, true);

                    ulong? persistentId = doc.GetLayerPersistentId(groupLayerInfo.PsLayerId);
                    if (persistentId != null)
                    {
                        groupLayerInfo.LayerPersistentId = persistentId;
                    }
                    else
                    {
                        persistentIdChanged = this.SetupPersistentIds(groupLayerInfo);
                    }
                }
                return layerInfo;
            }
            catch (PsExportException psEx)
            {
                // Keeps the original as the inner exception and adds the suffix asking the user to
                // reload the PSD.
                throw new PsExportException(psEx.Message + "\n" + StringResources.ParserExReloadPSDSuffix, psEx);
            }
        }

        /// <summary>
        /// Returns the input unchanged when its name no longer maps to a user image type. Otherwise
        /// it extracts a new region from the Photoshop layer, which adds the new object to
        /// UserImages. It then removes the old object and gives the new one the old Id.
        /// </summary>
        TemplateLayerInfoBase ReParseUserImageLayer(DocumentParseContext documentParseContext, TemplateUserImageInfo userImageInfo, out bool persistentIdChanged)
        {
            persistentIdChanged = false;
            Document doc = documentParseContext.Document;
            ArtLayer usableLayer = null;

            PhotoTestTool2.Entities.UserImage.UserImageType userPhotoType = GetUserPhotoRegionType(userImageInfo);
            if (userPhotoType == PhotoTestTool2.Entities.UserImage.UserImageType.NONE)
                return userImageInfo;

            try
            {
                usableLayer = userImageInfo.FindPsLayer(doc);
            }
            catch (PsExportException psEx)
            {
                throw new PsExportException(psEx.Message + "\n" + StringResources.ParserExReloadPSDSuffix,
                    psEx);
            }

            TemplateOrientationInfo orientationInfo = userImageInfo.Parent;
            // Extraction selects the layer and then reads the document's active layer, so this
            // document has to be active first.
            this.application.ActiveDocument = doc;
            TemplateUserImageInfo reParsedUserPhoto = ExtractUserPhotoRegionFromUsableLayer(orientationInfo, documentParseContext, usableLayer, userPhotoType);
            orientationInfo.UserImages.Remove(userImageInfo);
            // Keeps the old Id so other data that refers to this user image by Id still resolves
            // after the swap.
            reParsedUserPhoto.SetId(userImageInfo.Id);

            FixFaceInsertion(reParsedUserPhoto);

            // A persistent id read from the layer wins. Without one, the old object's id is
            // carried over first, so SetupPersistentIds starts from it, and the change flag is
            // reported.
            ulong? id = usableLayer.GetLayerPersistentId();
            if (id == null)
            {
                reParsedUserPhoto.LayerPersistentId = userImageInfo.LayerPersistentId;
                persistentIdChanged = this.SetupPersistentIds(reParsedUserPhoto);
            }
            else
            {
                reParsedUserPhoto.LayerPersistentId = id;
            }

            return reParsedUserPhoto;
        }

        /// <summary>
        /// Builds one orientation for one frame. User images are parsed from the art layers first,
        /// and at least one is required. Layer sets are then sorted by name, and gradient maps and
        /// face warp meshes are collected. Finally every collection is reversed and renumbered, and
        /// the layer indices are refreshed.
        /// </summary>
        TemplateOrientationInfo CreateOrientationInfo(
            TemplateFrameInfo templateFrame,
            OrientationActionData orientationData,
            DocumentParseContext docCtx
            )
        {
            TemplateOrientationInfo orientationInfo = new TemplateOrientationInfo(templateFrame, orientationData.Orientation);

            uint userPhotoRegionsCount = GetUserPhotoRegionsFromLayers(orientationInfo, orientationData.ArtLayers, docCtx);
            if (userPhotoRegionsCount == 0)
                throw new PsExportException(StringResources.ParserExNoUserPhotosFmt1, orientationData.Orientation.GetFriendlyName());

            // Names decide the kind: sticker names become sprites, image-layer names become image
            // layers, and every other set becomes a regular layer that records its visibility.
            // Everything is added with id 0, and real ids are assigned after reversing.
            foreach (LayerSet layerSetItem in orientationData.LayerSets)
            {
                if (Entities.Layers.IsStickerName(layerSetItem.Name))
                {
                    orientationInfo.AddSprite(0, layerSetItem);
                }
                else if (Entities.Layers.IsImageLayerName(layerSetItem.Name))
                {
                    orientationInfo.AddImageLayer(0, layerSetItem);
                }
                else
                {
                    TemplateLayerInfo layerInfo = orientationInfo.AddLayer(0, layerSetItem);
                    layerInfo.wasVisible = layerSetItem.Visible;
                }
            }

            // Read once per orientation and stored on it. Gradient map layers are collected only
            // when this is true.
            bool gradientMapSupported = AdjustmentLayerUtils.IsPsdGradientMapSupported(this.application);
            orientationInfo.PsdGradientMapSupported = gradientMapSupported;

            foreach (ArtLayer artLayerItem in orientationData.ArtLayers)
            {
                if (gradientMapSupported && artLayerItem.Kind == PsLayerKind.psGradientMapLayer && (AdjustmentLayerUtils.TryParseGradientMap(artLayerItem, out GradientMap gradientMap)))
                {
                    orientationInfo.GradientMap.Add(gradientMap);
                }

                if (Entities.Layers.IsFaceWarpMeshLayerName(artLayerItem.Name))
                {
                    // Any layer with a face warp mesh name that is not a smart object stops the
                    // whole parse.
                    if (artLayerItem.Kind != PsLayerKind.psSmartObjectLayer)
                        throw new PsExportException(string.Format(StringResources.FaceWarpMeshShouldBeSmartObjectFmt, artLayerItem.Name));

                    orientationInfo.AddFaceWarpMeshLayer(0, artLayerItem);
                }
            }

            // NOTE: Parsing was from bottom to top. But we need to preserve order of doc/frame (Z/index!) 
            uint userImageNewId = userPhotoRegionsCount - 1;
            // The count is at least 1 here, so count-1 cannot underflow. Each extraction adds
            // exactly one user image, so the list holds exactly count entries. With 3 images, ids
            // are 2, 1, 0 in parse order, and after Reverse the list reads 0, 1, 2.
            foreach (TemplateUserImageInfo userPhotoInfo in orientationInfo.UserImages)
            {
                userPhotoInfo.SetId(userImageNewId);
                --userImageNewId;

                FixFaceInsertion(userPhotoInfo);
            }
            orientationInfo.UserImages.Reverse();

            orientationInfo.Layers.Reverse();
            orientationInfo.Sprites.Reverse();
            orientationInfo.ImageLayers.Reverse();
            orientationInfo.FaceWarpMeshLayers.Reverse();

            // After reversing, each of these collections is numbered from 0 in list order; three
            // regular layers get 0, 1, 2. The numbering is separate per collection, so ids repeat
            // across kinds.
            uint layerNewId = 0;
            foreach (TemplateLayerInfo layerItem in orientationInfo.Layers)
                layerItem.SetId(layerNewId++);

            uint spriteNewId = 0;
            foreach (TemplateSpriteInfo spriteItem in orientationInfo.Sprites)
                spriteItem.SetId(spriteNewId++);

            uint imageLayerNewId = 0;
            foreach (TemplateImageLayerInfo imageLayerItem in orientationInfo.ImageLayers)
                imageLayerItem.SetId(imageLayerNewId++);

            uint faceWarpMeshNewId = 0;
            foreach (TemplateFaceWarpMeshInfo faceWarpMeshItem in orientationInfo.FaceWarpMeshLayers)
                faceWarpMeshItem.SetId(faceWarpMeshNewId++);

            // Runs last, once every collection has its final order.
            UpdateLayerIndices(orientationInfo);

            return orientationInfo;
        }

        static void FixFaceInsertion(TemplateUserImageInfo userPhotoInfo)
        {
            var face_insertion = SQMethodFaceInsertion.FirstOrNull(userPhotoInfo);
            if (face_insertion != null)
            {
                // odstran existujici method, z nejakeho duvodu musim pridat novy (nezapisuje se zmena v SQMethodFaceInsertion) - mozna se to syncne na konci
                userPhotoInfo.MethodsList.RemoveAll(x => x is SQMethodFaceInsertion);
                // Afterwards the list holds one SQMethodFaceInsertion, at its end. Nothing happens
                // when the user image has no such method.
                userPhotoInfo.MethodsList.Add(face_insertion);
            }
        }

        /// <summary>
        /// Layers whose name maps to no user image type are skipped. Each other layer adds one user
        /// image to the orientation, and the return value counts them.
        /// </summary>
        static uint GetUserPhotoRegionsFromLayers(TemplateOrientationInfo orientationInfo, ArtLayers layers, DocumentParseContext docCtx)
        {
            uint userPhotoFoundCount = 0;
            foreach (ArtLayer artLayerItem in layers)
            {
                PhotoTestTool2.Entities.UserImage.UserImageType userPhotoType = GetUserPhotoRegionType(artLayerItem);
                if (userPhotoType == PhotoTestTool2.Entities.UserImage.UserImageType.NONE)
                    continue;

                ExtractUserPhotoRegionFromUsableLayer(orientationInfo, docCtx, artLayerItem, userPhotoType);
                userPhotoFoundCount++;
            }
            return userPhotoFoundCount;
        }

        /// <summary>
        /// Selects the layer in Photoshop first, because the code that follows reads the document's
        /// active layer rather than the passed layer. Visibility and LayerInfo are captured for the
        /// same layer.
        /// </summary>
        static TemplateUserImageInfo ExtractUserPhotoRegionFromUsableLayer(
            TemplateOrientationInfo orientationInfo, 
            DocumentParseContext docCxt, 
            ArtLayer layer, 
            PhotoTestTool2.Entities.UserImage.UserImageType userPhotoType)
        {
            PhotoUtils.SelectLayer(layer, false);
            bool wasVisible = layer.Visible;
            LayerInfo layerInfo = new LayerInfo(layer);

            return ExtractUserPhotoRegionFromSelectedlayer(orientationInfo, docCxt, userPhotoType, layerInfo, wasVisible);
        }

        /// <summary>
        /// Every path adds exactly one user image to the orientation. Specific export exceptions
        /// are turned into user messages that include the layer name. Catch clauses are tried in
        /// order, so the general PsExportException comes last.
        /// </summary>
        static TemplateUserImageInfo ExtractUserPhotoRegionFromSelectedlayer(TemplateOrientationInfo orientationInfo, DocumentParseContext docCxt, PhotoTestTool2.Entities.UserImage.UserImageType userPhotoType, LayerInfo layerInfo, bool wasVisible)
        {
            try
            {
                int layerId = layerInfo.Id;
                int currFrameIndex = orientationInfo.TemplateFrame.index;
                bool animated = orientationInfo.TemplateFrame.parent.FramesCount > 1;

                // fix user image not visible in timeline
                if (!wasVisible && animated)
                {
                    // Applies only when the layer is hidden and the template has several frames.
                    // The placeholder has id 0, no mask and a region whose four corners are all at
                    // the origin. A hidden layer in a single-frame template is parsed normally.
                    var userPhotoInfo = new TemplateUserImageInfo(orientationInfo, 0, layerInfo, userPhotoType, hasMask: false)
                    {
                        Region = new Quadrangle(
                            new Point2D(0, 0),
                            new Point2D(0, 0),
                            new Point2D(0, 0),
                            new Point2D(0, 0)
                        ),
                        wasVisible = wasVisible
                    };

                    orientationInfo.AddUserImage(userPhotoInfo);
                    return userPhotoInfo;
                }


                // copy float stuff
                if (docCxt.AnimationData.Count > currFrameIndex)
                {
                    // Runs only when animation data has an entry for this frame. Earlier frames
                    // are checked from 0 upward, and the first whose properties allow copying
                    // supplies the region. For frame 2 that means frame 0, then frame 1. Every
                    // earlier frame's map must contain this layer id, and that frame must already
                    // hold the user image.
                    IDictionary<int, AnimatedLayerInfo> currentMap = docCxt.AnimationData[currFrameIndex];
                    if (currentMap.ContainsKey(layerId))
                    {
                        AnimatedLayerInfo currentLayer = currentMap[layerId];
                        for (int i = 0; i < currFrameIndex; i++)
                        {
                            if (docCxt.AnimationData[i][layerId].properties.Compare(currentLayer.properties).canCopyRegion)
                            {
                                var copied =
                                    orientationInfo.TemplateFrame.parent.Frames[i].orientations[orientationInfo.Orientation].UserImages.Find(x => x.PsLayerId == layerId).Copy(orientationInfo, (ArtLayer)docCxt.Document.ActiveLayer);
                                copied.wasVisible = wasVisible;
                                orientationInfo.AddUserImage(copied);
                                return copied;
                            }
                        }
                    }
                }
                // Fresh parse of the active layer. GetUserPhotoRegionFromLayer adds the result to
                // the orientation itself.
                var userPhotoInfo2 = GetUserPhotoRegionFromLayer(docCxt, (ArtLayer)docCxt.Document.ActiveLayer,
                    userPhotoType, orientationInfo);
                userPhotoInfo2.wasVisible = wasVisible;
                return userPhotoInfo2;                
            }
            catch (PsExportWrongFaceProportionsException psEx)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseUFRegionFmt2,
                    psEx, layerInfo.Name, psEx.Message);
            }
            catch (PsContourExportException exc)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseUPRegionFmt2,
                    exc, layerInfo.Name, exc.Message);
            }
            catch (PsExportWrongLayerTypeException exc)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseDMFmt2,
                    exc, layerInfo.Name, exc.Message);
            }
            catch (PsExportWrongDocumentModeException exc)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseWrongDocModeFmt2,
                    exc, layerInfo.Name, exc.Message);
            }
            catch (PsExportUnsuportedSmartFilterException exc)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseSmartFilterFmt2,
                    exc, layerInfo.Name, exc.Message);
            }
            catch (PsExportWrongResolutionException exc)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseSmartFilterFmt2,
                    exc, layerInfo.Name, exc.Message);
            }
            catch (PsExportException exc)
            {
                throw new PsExportException(StringResources.ParserExFailed2ParseGeneralFmt2,
                    exc, layerInfo.Name, exc.Message);
            }
        }

        /// <summary>
        /// Creates the user image, then picks a region source by type: frame and figure types read
        /// a contour, face types read face points, and displacement map types read a smart object.
        /// Any other type throws. Fixed-ratio types then get their ratio from the smart object's
        /// inner document, and figure types get a figure insertion method.
        /// </summary>
        static TemplateUserImageInfo GetUserPhotoRegionFromLayer(
            DocumentParseContext docCtx,
            ArtLayer layerToParse,
            PhotoTestTool2.Entities.UserImage.UserImageType userPhotoType,
            TemplateOrientationInfo orientationInfo)
        {
            // Takes the active document from the layer's application, so the layer's document has
            // to be the active one.
            Document doc = layerToParse.Application.ActiveDocument;

            TemplateUserImageInfo userPhotoInfo = orientationInfo.CreateUserImage(layerToParse, userPhotoType);

            // FRAME, FIGURE and FIGURE_CROPPED plus their FIXED_RATIO variants all read the
            // contour from the active layer.
            bool isUserFrame = userPhotoType switch
            {
                PhotoTestTool2.Entities.UserImage.UserImageType.FRAME or PhotoTestTool2.Entities.UserImage.UserImageType.FIGURE or PhotoTestTool2.Entities.UserImage.UserImageType.FIGURE_CROPPED or PhotoTestTool2.Entities.UserImage.UserImageType.FIXED_RATIO_FRAME or PhotoTestTool2.Entities.UserImage.UserImageType.FIXED_RATIO_FIGURE or PhotoTestTool2.Entities.UserImage.UserImageType.FIXED_RATIO_FIGURE_CROPPED => true,
                _ => false,
            };
            bool isDisplacementMap = userPhotoType switch
            {
                PhotoTestTool2.Entities.UserImage.UserImageType.DISPLACEMENT_MAP_FRAME or PhotoTestTool2.Entities.UserImage.UserImageType.DISPLACEMENT_MAP_FIGURE or PhotoTestTool2.Entities.UserImage.UserImageType.DISPLACEMENT_MAP_FIGURE_CROPPED => true,
                _ => false,
            };
            bool isFixedRatio = PhotoTestTool2.Entities.UserImage.IsFixedRatioType(userPhotoType);

            bool isFigure = PhotoTestTool2.Entities.UserImage.IsFigureType(userPhotoType);

            if (isUserFrame)
            {
                userPhotoInfo.Region = FrameExport.GetUserPhotoRegionFromActiveLayer(doc);
            }
            else if (PhotoTestTool2.Entities.UserImage.IsFaceType(userPhotoType))
            {
                // The face method is linked to this user image and added to its method list.
                // FixFaceInsertion later re-adds it at the end of the list.
                userPhotoInfo.Region = GetUserFaceRegionFromActiveLayer(orientationInfo, docCtx, out var face_insertion);
                face_insertion.UserImage = userPhotoInfo;
                userPhotoInfo.MethodsList.Add(face_insertion);
            }
            else if (isDisplacementMap)
            {
                DisplacementMapExport.ExportedData displacementMapData = DisplacementMapExport.ExtractDisplacementMapFromActiveSmartObject(docCtx);
                userPhotoInfo.DisplacementMap = displacementMapData.DisplacementMap;
                // The displacement map's own ratio becomes the ratio strategy. Its image rectangle
                // becomes the region, with corners ordered clockwise from the top-left.
                userPhotoInfo.RatioStrategy = new FixedRatio(displacementMapData.Ratio);
                RectangleD imgRect = displacementMapData.ImageRect;
                userPhotoInfo.Region = new Quadrangle(imgRect.TopLeft, imgRect.TopRight, imgRect.BottomRight, imgRect.BottomLeft);
            }
            else
            {
                throw new Exception($"Unknown userPhotoType: {userPhotoType}");
            }

            // Runs after the region branch, so for fixed-ratio types this ratio replaces any
            // strategy set above.
            if (isFixedRatio)
            {
                userPhotoInfo.RatioStrategy = GetFixedRatioForSmartObject(doc.ActiveLayerAsArtLayer(), docCtx);
            }

            if (isFigure)
            {
                // IsCropped tests the CROPPED bit of the type, so it is true for any type value
                // that contains that bit. Cropped figures use the FIT layout.
                var figureInsertionMethod = new SQMethodFigureInsertion() {
                    UserImage = userPhotoInfo,
                    IsCropped = userPhotoType.HasFlag(PhotoTestTool2.Entities.UserImage.UserImageType.CROPPED)
                };
                userPhotoInfo.MethodsList.Add(figureInsertionMethod);
                if (figureInsertionMethod.IsCropped)
                    userPhotoInfo.Layout = ImageLayouts.FIT;
            }

            orientationInfo.AddUserImage(userPhotoInfo);

            return userPhotoInfo;
        }

        /// <summary>
        /// Reads face points and a correction color from the active smart object, and sets the
        /// contour to the whole coordinate range of the converter. For a horizontal flip, points
        /// are mirrored in X and the left and right corners swap; a vertical flip mirrors Y and
        /// swaps the top and bottom corners. Points are stored relative to the converter.
        /// </summary>
        static Quadrangle GetUserFaceRegionFromActiveLayer(TemplateOrientationInfo orientationInfo, DocumentParseContext docCtx, out SQMethodFaceInsertion face_insertion)
        {
            var coordsConverter = new CoordConverter(docCtx.Document);
            System.Drawing.Color? correctionColor;
            Dictionary<FacePoint, Point2D> facePoints = FaceExport.GetFacePointsAndCorrectionColorFromActiveSmartObject(docCtx, out correctionColor);

            double docReprocessedWidth = coordsConverter.MaxXCoordinate;
            double docReprocessedHeight = coordsConverter.MaxYCoordinate;

            // Example: with a range of 100 by 50 the corners are (0,0), (100,0), (100,50), (0,50).
            // After a horizontal flip they become (100,0), (0,0), (0,50), (100,50).
            Point2D contourP1 = new Point2D(0, 0);
            Point2D contourP2 = new Point2D(docReprocessedWidth, 0);
            Point2D contourP3 = new Point2D(docReprocessedWidth, docReprocessedHeight);
            Point2D contourP4 = new Point2D(0, docReprocessedHeight);

            FaceExport.FlipMode flip = FaceExport.DetectFlipByCentersPositions(facePoints);

            if (flip == FaceExport.FlipMode.Horizontal)
            {
                // The loop walks a snapshot of the keys, so the value writes do not disturb the
                // enumeration.
                foreach (FacePoint p in facePoints.Keys.ToList())
                {
                    facePoints[p] = coordsConverter.ReflectX(facePoints[p]);
                }
                LangUtils.Swap(ref contourP1, ref contourP2);
                LangUtils.Swap(ref contourP4, ref contourP3);
            }
            else if (flip == FaceExport.FlipMode.Vertical)
            {
                foreach (FacePoint p in facePoints.Keys.ToList())
                {
                    facePoints[p] = coordsConverter.ReflectY(facePoints[p]);
                }
                LangUtils.Swap(ref contourP1, ref contourP4);
                LangUtils.Swap(ref contourP2, ref contourP3);
            }

            face_insertion = new SQMethodFaceInsertion() {
                FacePointsPosition = facePoints.ToDictionary(x => x.Key, x => coordsConverter.ToRelativeCoords(x.Value)),
                CorrectionColor = correctionColor,
                Flip = flip
            };

            return new Quadrangle(contourP1, contourP2, contourP3, contourP4);
        }

        /// <summary>
        /// Only smart object layers are accepted. The width-to-height ratio of the inner document
        /// is cached per layer in the context, so the smart object is opened once. Example: an
        /// inner document of 400 by 300 pixels gives 1.333.
        /// </summary>
        static IRatioStrategy GetFixedRatioForSmartObject(ArtLayer layer, DocumentParseContext ctx)
        {
            if (layer == null || layer.Kind != PsLayerKind.psSmartObjectLayer)
                throw new PsExportWrongLayerTypeException(StringResources.DMExportExWrongLayerTypeFmt1, layer?.Kind.ToString() ?? "null");

            if (
                !ctx.TryGetInnerDocumentRatio(layer, out double ratio))
            {
                using var layerSelectionKeeper = new ActiveLayerKeeper(layer);
                using var rulerKeeper = new RulerUnitsKeeper(layer.Application, PsUnits.psPixels);
                using SmartObjectEditor soEditor = new SmartObjectEditor(layer.Application, PsSaveOptions.psDoNotSaveChanges, keepUnsavedDocOpened: true);
                Document smartObjectDoc = soEditor.doc;

                // The ratio is read with ruler units set to pixels. The editor and the other
                // scopes are disposed when this block ends, in reverse order of declaration.
                ratio = smartObjectDoc.Width / smartObjectDoc.Height;

                ctx.AddInnerDocumentRatio(layer, ratio);
            }

            return new FixedRatio(ratio);
        }

        /// <summary>
        /// Refreshes each layer's index from Photoshop for every layer the orientation lists.
        /// </summary>
        private void UpdateLayerIndices(TemplateOrientationInfo orientationInfo)
        {
            foreach (TemplateLayerInfoBase item in orientationInfo.EnumerateLayers())
            {
                item.LayerInfo.UpdateIndex(application);
            }
        }

        public static PhotoTestTool2.Entities.UserImage.UserImageType GetUserPhotoRegionType(TemplateUserImageInfo userImage)
        {
            // The type comes from the name alone; NONE marks a layer that is not a user image.
            return PhotoTestTool2.Entities.UserImage.GetUserPhotoRegionType(userImage.Name);
        }

        public static PhotoTestTool2.Entities.UserImage.UserImageType GetUserPhotoRegionType(ArtLayer layer)
        {
            return PhotoTestTool2.Entities.UserImage.GetUserPhotoRegionType(layer.Name);
        }

        /// <summary>
        /// Maps a template blend mode to the Photoshop mode. Any value not listed throws a
        /// PsExportException.
        /// </summary>
        public static PsBlendMode GetOriginalBlending(BlendingModes blendingMode)
        {
            PsBlendMode res;
            switch (blendingMode)
            {
                // darken group
                case BlendingModes.NORMAL: res = PsBlendMode.psNormalBlend; break;
                case BlendingModes.DARKEN: res = PsBlendMode.psDarken; break;
                case BlendingModes.MULTIPLY: res = PsBlendMode.psMultiply; break;
                case BlendingModes.COLOR_BURN: res = PsBlendMode.psColorBurn; break;
                case BlendingModes.LINEAR_BURN: res = PsBlendMode.psLinearBurn; break;
                // lighten group
                case BlendingModes.LIGHTEN: res = PsBlendMode.psLighten; break;
                case BlendingModes.SCREEN: res = PsBlendMode.psScreen; break;
                case BlendingModes.COLOR_DODGE: res = PsBlendMode.psColorDodge; break;
                case BlendingModes.LINEAR_DODGE: res = PsBlendMode.psLinearDodge; break;
                // contrast
                case BlendingModes.OVERLAY: res = PsBlendMode.psOverlay; break;
                case BlendingModes.SOFT_LIGHT: res = PsBlendMode.psSoftLight; break;
                case BlendingModes.HARD_LIGHT: res = PsBlendMode.psHardLight; break;
                case BlendingModes.VIVID_LIGHT: res = PsBlendMode.psVividLight; break;
                case BlendingModes.LINEAR_LIGHT: res = PsBlendMode.psLinearLight; break;
                case BlendingModes.PIN_LIGHT: res = PsBlendMode.psPinLight; break;
                case BlendingModes.HARD_MIX: res = PsBlendMode.psHardMix; break;
                // Inversion
                case BlendingModes.DIFFERENCE: res = PsBlendMode.psDifference; break;
                case BlendingModes.EXCLUSION: res = PsBlendMode.psExclusion; break;
                case BlendingModes.SUBTRACT: res = PsBlendMode.psSubtract; break;
                case BlendingModes.DIVIDE: res = PsBlendMode.psDivide; break;
                // Color group
                case BlendingModes.HUE: res = PsBlendMode.psHue; break;
                case BlendingModes.SATURATION: res = PsBlendMode.psSaturationBlend; break;
                case BlendingModes.COLOR: res = PsBlendMode.psColorBlend; break;
                case BlendingModes.LUMINOSITY: res = PsBlendMode.psLuminosity; break;
                default: throw new PsExportException("Can't convert Photoshop blend mode: " + blendingMode.ToString());
            }
            return res;
        }

        /// <summary>
        /// Maps Photoshop blend modes back to template modes. Pass-through, dissolve, lighter
        /// color, darker color and every other unlisted mode throw with the mode's localized name.
        /// </summary>
        public static BlendingModes GetBlending(PsBlendMode mode)
        {
            BlendingModes res;
            switch (mode)
            {
                // darken group
                case PsBlendMode.psNormalBlend: res = BlendingModes.NORMAL; break;
                case PsBlendMode.psDarken: res = BlendingModes.DARKEN; break;
                case PsBlendMode.psMultiply: res = BlendingModes.MULTIPLY; break;
                case PsBlendMode.psColorBurn: res = BlendingModes.COLOR_BURN; break;
                case PsBlendMode.psLinearBurn: res = BlendingModes.LINEAR_BURN; break;
                // lighten group
                case PsBlendMode.psLighten: res = BlendingModes.LIGHTEN; break;
                case PsBlendMode.psScreen: res = BlendingModes.SCREEN; break;
                case PsBlendMode.psColorDodge: res = BlendingModes.COLOR_DODGE; break;
                case PsBlendMode.psLinearDodge: res = BlendingModes.LINEAR_DODGE; break;
                // contrast
                case PsBlendMode.psOverlay: res = BlendingModes.OVERLAY; break;
                case PsBlendMode.psSoftLight: res = BlendingModes.SOFT_LIGHT; break;
                case PsBlendMode.psHardLight: res = BlendingModes.HARD_LIGHT; break;
                case PsBlendMode.psVividLight: res = BlendingModes.VIVID_LIGHT; break;
                case PsBlendMode.psLinearLight: res = BlendingModes.LINEAR_LIGHT; break;
                case PsBlendMode.psPinLight: res = BlendingModes.PIN_LIGHT; break;
                case PsBlendMode.psHardMix: res = BlendingModes.HARD_MIX; break;
                // Inversion
                case PsBlendMode.psDifference: res = BlendingModes.DIFFERENCE; break;
                case PsBlendMode.psExclusion: res = BlendingModes.EXCLUSION; break;
                case PsBlendMode.psSubtract: res = BlendingModes.SUBTRACT; break;
                case PsBlendMode.psDivide: res = BlendingModes.DIVIDE; break;
                // Color group
                case PsBlendMode.psHue: res = BlendingModes.HUE; break;
                case PsBlendMode.psSaturationBlend: res = BlendingModes.SATURATION; break;
                case PsBlendMode.psColorBlend: res = BlendingModes.COLOR; break;
                case PsBlendMode.psLuminosity: res = BlendingModes.LUMINOSITY; break;
                // Unsupported mode
                case PsBlendMode.psPassThrough:
                    throw new PsExportException(string.Format(StringResources.ParserExUnsupportedBlendModeFmt1,
                        LocalizedBlendMode.GetLocalizedName(mode)));
                case PsBlendMode.psDissolve:
                case PsBlendMode.psLighterColor:
                case PsBlendMode.psDarkerColor:
                    throw new PsExportException(string.Format(StringResources.ParserExUnsupportedBlendModeFmt1,
                        LocalizedBlendMode.GetLocalizedName(mode)));
                default:
                    throw new PsExportException(string.Format(StringResources.ParserExUnsupportedBlendModeFmt1,
                        LocalizedBlendMode.GetLocalizedName(mode)));
            }
            return res;
        }

        /// <summary>
        /// True exactly when GetBlending can map the mode, because its exception is caught.
        /// Example: psMultiply gives true and psPassThrough gives false.
        /// </summary>
        public static bool IsBlendingSupported(PsBlendMode mode)
        {
            try
            {
                GetBlending(mode);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
