/*
 * Copies, splits and joins the per-orientation layer sets of a template's Photoshop documents and
 * keeps the matching project document records in step. Each public operation first works on the
 * open Photoshop documents and then rebuilds the project side from XML-cloned copies of the
 * project's Document records. Those copies are filtered by orientation, using the orientations
 * stored on the layers of the first template frame. Animated projects are copied through timeline
 * frames instead of plain layer-set duplication. Photoshop acts on the active document, so the
 * code keeps reassigning psApp.ActiveDocument before each step that depends on it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using GeometryPrimitives;

using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport.Xml;

namespace PhotoTestTool2.TemplateExport.OrientationManager
{
    /// <summary>
    /// Works on one template and its project; each call leaves both the open Photoshop documents
    /// and the project's document list changed.
    /// </summary>
    public class TemplateOrientationManager
    {
        // --------------------------------

        private readonly TemplateInfo template;
        /// <summary>
        /// Both references are set once by the constructor; the template gives orientation, size
        /// and frame data, and the project is read and mutated by Copy, Split and Join.
        /// </summary>
        private readonly Ptt2Project project;

        // --------------------------------

        public TemplateOrientationManager(TemplateInfo template, Ptt2Project project)
        {
            this.template = template;
            this.project = project;
        }

        /// <summary>
        /// Duplicates the layer set of settings.Source, either inside the same document or into a
        /// new document saved at settings.NewDocPath. It then renames the copy to the target
        /// orientation and adds or merges the project entries for the copy. Photoshop changes
        /// happen before any project change, so a validation failure throws before anything is
        /// modified.
        /// </summary>
        public void Copy(Photoshop.Application psApp, CopySettings settings)
        {
            // Only the first template frame is consulted for orientation data here and throughout
            // the class.
            TemplateFrameInfo templateFrame = template.Frames.First();
            TemplateOrientationInfo sourceOrientation = templateFrame.GetOrientationInfo(settings.Source);
            // Throws if the open document's size or user image layers no longer match the template
            // data.
            Photoshop.Document doc = FindAndValidateDocument(psApp, sourceOrientation);
            Photoshop.Document newDoc = null;

            Document projectDocument = project.GetDocumentInfoByOrientation(settings.Source);
            if (projectDocument == null)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExNoDocFmt1, settings.Source.GetFriendlyName()));
            }
            // An all-in-one document holding several orientations cannot have its set pasted into
            // a new document here, so this case is rejected before anything is touched.
            if (projectDocument.Type == Document.TYPE.AllInOne && settings.PasteInNewDocument && templateFrame.orientations.Count > 1)
            {
                throw new TemplateOrientationManagerException(StringResources.OrientationManagerExUnable2PasteNewDoc);
            }

            psApp.ActiveDocument = doc;
            // Photoshop's scripting collections start at 1, so this selects the first top-level
            // layer of the source document.
            PhotoUtils.SelectLayer(PsLayerOrSetWrapper.FromObject(doc.Layers[1]));

            Photoshop.LayerSet layerSet;
            // When the source must change orientation, every top-level layer is grouped into a new
            // set named after settings.NewSource, and that set becomes the one that is copied.
            if (settings.IsSourceChangeRequired)
            {
                layerSet = MoveUvLayersIntoSet(doc, settings.NewSource.Value);
            }
            else
            {
                layerSet = FindLayerSet(doc, sourceOrientation);
            }

            Photoshop.LayerSet newLayerSet;
            if (settings.PasteInNewDocument)
            {
                // prepare target document and paste copied set into it
                newDoc = CopyDocument(doc, settings.NewDocPath);
                // The duplicated document keeps only the set with the source set's name; every
                // other top-level set and art layer is removed before saving.
                newLayerSet = LeaveOnlyLayerSet(newDoc, layerSet.Name);
                newDoc.SaveAs(settings.NewDocPath);
            }
            else
            {
                if (project.IsAnimated)
                {
                    // Animated projects duplicate through timeline frames so that per-frame
                    // visibility carries over to the copy.
                    newLayerSet = DuplicateFrames(doc, layerSet);
                }
                else
                {
                    newLayerSet = LayerUtils.DuplicateDoneRight(layerSet);
                }
            }

            // The copy takes the target orientation's name; FindLayerSet later locates sets
            // through the parent of their layers, not by this name.
            newLayerSet.Name = settings.Target.GetFriendlyName();

            // copy ptk project entries and update orientation
            Document projectDocumentCopy = CloneProjectDocument(projectDocument);
            // Filtering only changes all-in-one documents; the copy keeps just the entries whose
            // template layer has the source orientation.
            projectDocumentCopy = FilterLayersByOrientation(projectDocumentCopy, settings.Source);
            if (settings.PasteInNewDocument)
            {
                // The copy's project record now points at the new file.
                newDoc.SaveCorrected();
                newDoc = null;
                projectDocumentCopy.XmlPath = settings.NewDocPath;

                if (settings.IsSourceChangeRequired)
                {
                    // The source project record is reoriented to the new source orientation that
                    // the grouped set was named after.
                    projectDocument = project.ChangeDocumentOrientation(settings.Source, settings.NewSource.Value);
                }
                else if (projectDocument.Type == Document.TYPE.AllInOne)
                {
                    // An all-in-one source is passed through ChangeDocumentOrientation with the
                    // same orientation on both sides.
                    projectDocument = project.ChangeDocumentOrientation(settings.Source, settings.Source);
                }
            }
            else if (projectDocument.Type != Document.TYPE.AllInOne)
            {
                // source is not an all in one doc, need to convert it
                TemplateOrientation allInOneDocOrientation = Ptt2Project.GetOrientationByDocType(projectDocument.Type);
                // A single-orientation source is turned into the universal all-in-one document, so
                // the copied entries can be merged into it below.
                projectDocument = project.ChangeDocumentOrientation(allInOneDocOrientation, TemplateOrientation.Universal);
            }

            // merging is not needed when source document isn't present in project
            if (projectDocument.Type == Document.TYPE.AllInOne && !settings.PasteInNewDocument)
            {
                // Entries of the filtered copy are appended into the frames of the all-in-one
                // record, because both sets now live in one document.
                MergeNewDocument(projectDocument, projectDocumentCopy);
            }
            else
            {
                // Otherwise the copy becomes a separate project document whose type comes from the
                // target orientation.
                projectDocumentCopy.Type = Ptt2Project.GetDocTypeByOrientation(settings.Target);
                project.AddDocument(projectDocumentCopy);
            }
        }

        /// <summary>
        /// Splits the source document into one saved document per entry of paths, keyed by
        /// orientation. It then replaces the project's all-in-one record with one record per
        /// orientation, optionally deleting the copied sets from the source. The all-in-one record
        /// must exist, otherwise an exception is thrown before any Photoshop document is created.
        /// </summary>
        public void Split(Photoshop.Application psApp, IDictionary<TemplateOrientation, string> paths, bool deleteSourceSets = false)
        {
            TemplateFrameInfo templateFrame = template.Frames.First();
            KeyValuePair<TemplateOrientation, DocumentInfo> first = template.Documents.First();
            Photoshop.Document sourceDoc = first.Value.Find(psApp);
            psApp.ActiveDocument = sourceDoc;

            // Sets are gathered and deleted only after every copy has been made, so each later
            // copy still finds the full source document.
            List<Photoshop.LayerSet> toDeleteLayerSets = deleteSourceSets
                ? new List<Photoshop.LayerSet>(paths.Count)
                : null;

            // process documents
            Document allInOneDocument = project.GetDocument(Document.TYPE.AllInOne);
            if (allInOneDocument == null)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExNoDocFmt1, TemplateOrientation.Universal.GetFriendlyName()));
            }

            // Each orientation gets its own duplicate of the whole source document, which is then
            // reduced to that orientation's set.
            foreach (KeyValuePair<TemplateOrientation, string> kvp in paths)
            {
                TemplateOrientationInfo sourceOrientation = FindTemplateOrientation(templateFrame, kvp.Key);
                psApp.ActiveDocument = sourceDoc; // restoring active doc after other doc was saved
                Photoshop.LayerSet sourceSet = FindLayerSet(sourceDoc, sourceOrientation);

                string path = kvp.Value;
                // The duplicate becomes the active document, which is why the source is made
                // active again at the start of each pass.
                Photoshop.Document newDoc = CopyDocument(sourceDoc, path);
                LeaveOnlyLayerSet(newDoc, sourceSet.Name);
                newDoc.SaveAs(path);

                if (deleteSourceSets)
                {
                    toDeleteLayerSets.Add(sourceSet);
                }
            }

            // update project file
            List<Document> newDocuments = new List<Document>(paths.Count);
            // Each new record is a fresh clone of the all-in-one record, filtered to one
            // orientation and pointed at the absolute path of its file.
            foreach (KeyValuePair<TemplateOrientation, string> kvp in paths)
            {
                TemplateOrientation orientation = kvp.Key;
                string path = kvp.Value;
                Document document = CloneProjectDocument(allInOneDocument);
                document = FilterLayersByOrientation(document, orientation);
                document.Type = Ptt2Project.GetDocTypeByOrientation(orientation);
                document.XmlPath = Path.GetFullPath(path);
                newDocuments.Add(document);
            }

            // The all-in-one record is removed before the split records are added.
            project.RemoveDocumentForOrientation(Document.TYPE.AllInOne);
            foreach (Document document in newDocuments)
            {
                project.AddDocument(document);
            }

            // remove copied layer set from source document if needed
            if (deleteSourceSets && toDeleteLayerSets?.Count > 0)
            {
                // Set deletion happens in the source document, so it must be active again after
                // the last SaveAs.
                psApp.ActiveDocument = sourceDoc;
                foreach (Photoshop.LayerSet set in toDeleteLayerSets)
                {
                    set.Delete();
                }
            }
        }

        /// <summary>
        /// Joins every orientation's document into one all-in-one document saved at path, with a
        /// canvas of canvasSize. The base document comes from SelectDocument2Scale; the other
        /// orientations' sets are duplicated into it. Finally every project record is replaced by
        /// one all-in-one record whose frames merge the entries of all former records.
        /// </summary>
        public void Join(Photoshop.Application psApp, Size canvasSize, string path)
        {
            TemplateFrameInfo firstFrame = template.Frames.First();
            Photoshop.Document result = null;

            // Picks the orientation whose document becomes the base of the joined file.
            var sourceOrientation = SelectDocument2Scale(canvasSize);
            // Every template document is validated up front, so a mismatch throws before the
            // joined document is created.
            var docAndSizes = template.Documents.Select(x => FindTemplateOrientation(firstFrame, x.Key))
                .ToDictionary(x => x.Orientation, x => (Info: x, doc: FindAndValidateDocument(psApp, x)));

            if (template.Documents.ContainsKey(sourceOrientation))
            {
                var (sourceOrientationInfo, doc) = docAndSizes[sourceOrientation];
                psApp.ActiveDocument = doc;
                Photoshop.LayerSet sourceSet = FindLayerSet(doc, sourceOrientationInfo);

                result = CopyDocument(doc, path);
                LeaveOnlyLayerSet(result, sourceSet.Name);

                // The canvas is resized only when the base document's recorded size differs from
                // the requested one.
                Size originalSize = template.Documents[sourceOrientation].IntegerSize;
                if (!originalSize.Equals(canvasSize))
                {
                    // resize canvas of the doc
                    using var _ = new RulerUnitsKeeper(psApp, Photoshop.PsUnits.psPixels);
                    // The ruler units are set to pixels for the duration of the resize, so the
                    // width and height are read as pixels.
                    PhotoUtils.ResizeCanvas(psApp, canvasSize.Width, canvasSize.Height);
                }
            }
            else
            {
                throw new TemplateOrientationManagerException($"Could not scale template to {canvasSize.Width}x{canvasSize.Height}");
            }

            // process other docs
            foreach (var (orientation, dummy) in template.Documents.Where(e => e.Key != sourceOrientation))
            {
                // Each remaining orientation's set is found in its own document, which must be
                // active first.
                var (sourceOrientationInfo, doc) = docAndSizes[orientation];
                psApp.ActiveDocument = doc;
                Photoshop.LayerSet sourceSet = FindLayerSet(doc, sourceOrientationInfo);

                if (project.IsAnimated)
                {
                    // Animated sets are pasted as timeline frames into the joined document.
                    DuplicateFrames(doc, sourceSet, result);
                }
                else
                {
                    // Non-animated sets are placed inside the joined document with a plain
                    // duplicate.
                    sourceSet.Duplicate(result, Photoshop.PsElementPlacement.psPlaceInside);
                }
            }

            // save resulted doc
            psApp.ActiveDocument = result;
            result.SaveAs(path);
            result = null;

            // process documents
            Document allInOneDocument;
            Dictionary<int, int> newFrameIds;
            {
                Document projectCopiedDoc = project.GetDocumentInfoByOrientation(sourceOrientation);
                allInOneDocument = CloneProjectDocument(projectCopiedDoc);
                allInOneDocument.Type = Document.TYPE.AllInOne;
                allInOneDocument.XmlPath = Path.GetFullPath(path);
                // Maps every frame id known to the template to the id the base record uses for the
                // same frame index, so frames of other records land in matching base frames.
                newFrameIds = GetNewFramesIds(projectCopiedDoc);

                foreach (Document document in project.GetAllDocuments().Where(d => d.Type != projectCopiedDoc.Type))
                {
                    Document documentCopy = CloneProjectDocument(document);
                    foreach (DocumentFrame documentFrame in document.FrameDict.Values)
                    {
                        // A frame id missing from newFrameIds would throw here; the map covers the
                        // ids listed in each template frame's docType2ID.
                        int id = newFrameIds[documentFrame.frameId];
                        documentFrame.frameId = id;
                        MergeNewDocumentFrame(allInOneDocument.FrameDict[id], documentFrame);
                    }
                }
            }

            // The types are copied to an array first because removal changes the collection being
            // enumerated.
            foreach (Document.TYPE orientation in project.GetAllDocuments().Select(d => d.Type).ToArray())
            {
                project.RemoveDocumentForOrientation(orientation);
            }
            project.AddDocument(allInOneDocument);
            return;
        }

        // ------------------------------------------------------------
        #region -- CHECKS --

        public static bool CanJoinProject(Ptt2Project project)
        {
            // Joining needs more than one project document and no existing all-in-one document.
            return project.DocumentsCount > 1 && project.GetDocument(Document.TYPE.AllInOne) == null;
        }

        public static bool CanSplitProject(Ptt2Project project)
        {
            return project.GetDocument(Document.TYPE.AllInOne) != null;
        }

        public static bool CanSplitTemplate(TemplateInfo template)
        {
            // Splitting and joining a template both need at least two orientations in its first
            // frame.
            return template.Frames.First().orientations.Count > 1;
        }

        public static bool CanJoinTemplate(TemplateInfo template)
        {
            return template.Frames.First().orientations.Count > 1;
        }

        /// <summary>
        /// Returns the size shared by every template document, or null when there is at most one
        /// document or any sizes differ. For example, two documents of 1080x1920 give 1080x1920,
        /// but 1080x1920 and 1920x1080 give null.
        /// </summary>
        public static Size? GetDefaultJoinCanvasSize(TemplateInfo template)
        {
            if (template.Documents.Count <= 1)
            {
                return null;
            }

            // The first document's size is the reference; the loop below also compares it with
            // itself.
            var (_, first) = template.Documents.First();

            Size size = first.IntegerSize;

            foreach (var (_, second) in template.Documents)
            {
                if (!size.Equals(second.IntegerSize))
                {
                    return null;
                }
            }
            return size;
        }
        #endregion
        // ------------------------------------------------------------
        #region -- PRIVATE --

        private TemplateOrientation SelectDocument2Scale(Size canvasSize)
        {
            // for the most simple case
            foreach (var (orientation, currentDoc) in template.Documents)
            {
                // An exact size match wins at once and needs no resize.
                Size size = currentDoc.IntegerSize;
                if (size.Equals(canvasSize))
                {
                    return orientation;
                }
            }

            // Candidates are ordered with DocEntryAreaComparer before a larger document is chosen.
            List<KeyValuePair<TemplateOrientation, DocumentInfo>> candidates = template.Documents.ToList();
            // from lowest size to highest
            candidates.Sort(new DocEntryAreaComparer());
            // small enough -> smaller document
            try
            {
                // Chooses the last candidate that is strictly larger than the canvas in both width
                // and height. For a 1000x1000 canvas, both 1080x1920 and 1920x1080 qualify, so the
                // later one in sorted order is used.
                return candidates.Last(e => e.Value.IntegerSize.Height > canvasSize.Height && e.Value.IntegerSize.Width > canvasSize.Width).Key;
            }
            catch (InvalidOperationException)
            {
                // Last throws InvalidOperationException when no candidate qualifies; then the last
                // candidate in sorted order is used. For example, a 2000x500 canvas fits neither
                // 1080x1920 nor 1920x1080.
                return candidates.Last().Key;
            }
        }

        private TemplateOrientationInfo FindTemplateOrientation(TemplateFrameInfo frameInfo, TemplateOrientation orientation)
        {
            // Returns the orientation data of the frame, or throws with the orientation's name
            // when the frame has none.
            TemplateOrientationInfo orientationInfo = frameInfo.GetOrientationInfo(orientation);

            if (orientationInfo == null)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExNoTemplateDataFmt1, orientation.GetFriendlyName()));
            }

            return orientationInfo;
        }

        #endregion
        // ------------------------------------------------------------
        #region -- PHOTOSHOP --

        private static Photoshop.LayerSet MoveUvLayersIntoSet(Photoshop.Document doc, TemplateOrientation newOrientation)
        {
            // Any failure while selecting or grouping is rethrown as a
            // TemplateOrientationManagerException naming the document and the target orientation.
            try
            {
                var app = doc.Application;
                // The flag passed as !first is false only for the very first layer selected, and
                // true for every later one.
                bool first = true;
                foreach (Photoshop.LayerSet s in doc.LayerSets)
                {
                    PhotoUtils.SelectLayerById(app, s.id, doc.id, false, !first);
                    first = false;
                }
                foreach (Photoshop.ArtLayer a in doc.ArtLayers)
                {
                    PhotoUtils.SelectLayerById(app, a.id, doc.id, false, !first);
                    first = false;
                }
                // The selected top-level sets and art layers are grouped under the new
                // orientation's name.
                PhotoUtils.GroupSellectedLayers(app, newOrientation.GetFriendlyName());
                // The returned set is taken from the document's active layer after grouping; if
                // that layer is not a LayerSet, the result is null.
                return doc.ActiveLayer as Photoshop.LayerSet;
            }
            catch (Exception ex)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExFailed2MoveFmt2, doc.Name, newOrientation.GetFriendlyName()), ex);
            }
        }

        private static Photoshop.LayerSet FindLayerSet(Photoshop.Document doc, TemplateOrientationInfo orientationInfo)
        {
            Photoshop.LayerSet set = null;

            // The orientation's set is the parent of its first graphic layer, or failing that of
            // its first user image layer.
            if (orientationInfo.Layers.Count > 0)
            {
                set = orientationInfo.Layers[0].FindPsLayerSet(doc).Parent as Photoshop.LayerSet;
            }
            else if (orientationInfo.UserImages.Count > 0)
            {
                set = orientationInfo.UserImages[0].FindPsLayer(doc).Parent as Photoshop.LayerSet;
            }

            // Throws when the orientation has no layers or the parent is not a layer set, for
            // example when the layer sits at the document's top level.
            if (set == null)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExUnable2FindSetFmt1, orientationInfo.Orientation.GetFriendlyName()));
            }

            return set;
        }

        /// <summary>
        /// Snapshots the ids of the top-level art layers and sets, so layers added later by a paste
        /// can be told apart.
        /// </summary>
        private static HashSet<int> GetTopLevelIds(Photoshop.Document doc)
        {
            IEnumerable<int> docIds = doc.ArtLayers.Cast<Photoshop.ArtLayer>().Select(a => a.id);
            IEnumerable<int> docSetIds = doc.LayerSets.Cast<Photoshop.LayerSet>().Select(s => s.id);
            return docIds.Concat(docSetIds).ToHashSet();
        }

        /// <summary>
        /// After frames are pasted, removes whatever the paste added at top level except the set
        /// named like the source set, and returns that set.
        /// </summary>
        private static Photoshop.LayerSet FindCopiedSetAndDeleteSpareLayers(Photoshop.Document doc, ISet<int> originalTopLevelIds, Photoshop.LayerSet sourceSet)
        {
            // remove copied layers at top level first 
            foreach (Photoshop.ArtLayer layer in doc.ArtLayers.Cast<Photoshop.ArtLayer>()
                                                     .Where(a => !originalTopLevelIds.Contains(a.id))
                                                     .ToArray())
            {
                // New top-level art layers are deleted; the array snapshot keeps the enumeration
                // valid while deleting.
                layer.Delete();
            }

            // find target set (find by name with delete for all other new sets)
            Photoshop.LayerSet[] newSets = doc.LayerSets.Cast<Photoshop.LayerSet>()
                                             .Where(s => !originalTopLevelIds.Contains(s.id))
                                             .ToArray();
            // Names are compared ignoring case; if several new sets match, the last one is
            // returned and only the non-matching sets are deleted.
            string sourceSetName = sourceSet.Name;
            Photoshop.LayerSet targetSet = null;
            foreach (Photoshop.LayerSet set in newSets)
            {
                if (sourceSetName.Equals(set.Name, StringComparison.OrdinalIgnoreCase))
                {
                    targetSet = set;
                }
                else
                {
                    // Each spare set is selected on its own before deletion.
                    PhotoUtils.DeselectAllLayers(doc.Application);
                    PhotoUtils.SelectLayer(set);
                    set.Delete();
                }
            }

            if (targetSet == null)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExFailed2FindSetFmt1, sourceSetName));
            }

            return targetSet;
        }

        /// <summary>
        /// Copies animation frames with layers and its visibility in <paramref name="sourceSet"/> to <paramref name="targetDoc"/>.
        /// Could be used for both duplicating in the same <paramref name="sourceDoc"/> (targetDoc is null)
        /// or between documents.
        /// </summary>
        /// <returns>A duplicated set</returns>
        private Photoshop.LayerSet DuplicateFrames(Photoshop.Document sourceDoc, Photoshop.LayerSet sourceSet,
            Photoshop.Document targetDoc = null)
        {
            // Stays null until the paste succeeds; the finally block restores visibility on the
            // copy only when it is set.
            Photoshop.LayerSet foundCopiedSet = null;
            var psApp = sourceDoc.Application;
            // Source and target are treated as different documents only when their ids differ; a
            // null target means duplication inside the source.
            bool copyToOtherDoc = targetDoc != null && targetDoc.id != sourceDoc.id;

            // Layers hidden on every frame are found by walking all frames; they are shown
            // temporarily on frame 0 so that they are part of the copy.
            Dictionary<int, List<string>> layersToUnhide = FindLayerInvisibleOnAllFrames(sourceDoc, sourceSet);
            Dictionary<int, AnimationProtection> layerId2Animation = layersToUnhide
                .Select(e => new KeyValuePair<int, AnimationProtection>(e.Key, TimelineUtils.GetAnimationProtectionInfoById(psApp, e.Key)))
                .ToDictionary(e => e.Key, e => e.Value);
            // Frame 0 is selected, so the visibility changes below apply to the first frame.
            TimelineUtils.SelectFrameByIndex(psApp, 0);
            if (layersToUnhide.Count > 0)
            {
                foreach (var (layerId, animationProtection) in layerId2Animation)
                {
                    PhotoUtils.SelectLayerById(psApp, layerId, sourceDoc.id, addToSelection: false, makeVisible: false);
                }
                // The selection above runs before the layers are shown again.
                PhotoUtils.SetLayersVisibilityByIds(sourceDoc, layersToUnhide.Keys, visible: true);
            }
            try
            {
                // All template frames are selected so that the whole animation is copied.
                TimelineUtils.SelectFrames(psApp, 0, template.FramesCount);

                // Nested sets that contain no art layer at any depth get a new empty art layer
                // before the copy.
                FixEmptySetFrameCopyBug(sourceSet);
                TimelineUtils.CopyAnimationFrame(psApp);

                if (copyToOtherDoc) // paste from selection
                {
                    psApp.ActiveDocument = targetDoc;
                    // The same frame range is selected in the target, so the paste covers every
                    // frame.
                    TimelineUtils.SelectFrames(psApp, 0, template.FramesCount);
                }
                else
                {
                    // Without another document the paste goes back into the source.
                    targetDoc = sourceDoc;
                }
                // The top-level ids are captured just before the paste, so only what the paste
                // adds is treated as new.
                ISet<int> originalTopLevelIds = GetTopLevelIds(targetDoc);
                // The copied frames are pasted over the selected frames of the active document.
                TimelineUtils.PasteAnimationFramesOverSelection(psApp);

                // The paste can bring in extra top-level layers; only the set named like the
                // source set is kept.
                foundCopiedSet = FindCopiedSetAndDeleteSpareLayers(targetDoc, originalTopLevelIds, sourceSet);
            }
            finally
            {
                // Runs even when the copy fails, so the source always returns to its hidden state
                // on frame 0.
                if (layersToUnhide.Count > 0)
                {
                    using var _ = new ActiveDocKeeper(sourceDoc);
                    
                    TimelineUtils.SelectFrameByIndex(psApp, 0);
                    // The temporarily shown layers are hidden again in the source on frame 0.
                    PhotoUtils.SetLayersVisibilityByIds(sourceDoc, layersToUnhide.Keys, visible: false);
                    foreach (var (layerId, animationProtection) in layerId2Animation)
                    {
                        PhotoUtils.SelectLayerById(psApp, layerId, sourceDoc.id, addToSelection: false, makeVisible: false);
                    }

                    // In the copy, layers are matched to hidden source layers by their name path
                    // under the set, because the copy's layer ids differ from the source ids. The
                    // copied set itself has an empty path, so it matches a hidden source set.
                    if (foundCopiedSet is not null)
                    {
                        using var __ = new ActiveDocKeeper(targetDoc);
                        TimelineUtils.SelectFrameByIndex(psApp, 0);

                        // restoring visibility and selection on other doc
                        foreach (var (layerOrSetId, layerPathInDoc) in GetLayersAndSets(foundCopiedSet))
                        {
                            // hide again only layers that were hidden on all frames of the source
                            // (this should not affect visibility of newly added layers with multiple UvSets cause those should be visible)

                            var changedInDoc = layersToUnhide.Cast<KeyValuePair<int, List<string>>?>()
                                .FirstOrDefault(e => layerPathInDoc.SequenceEqual(e.Value.Value));
                            // Only copied layers whose path equals the path of a layer hidden on
                            // all source frames are hidden again.
                            if (changedInDoc.HasValue)
                            {
                                PhotoUtils.SetLayerVisibilityById(targetDoc, layerOrSetId, false);
                                var animationProtection = layerId2Animation[changedInDoc.Value.Key];
                                PhotoUtils.SelectLayerById(psApp, layerOrSetId, targetDoc.id, addToSelection: false, makeVisible: false);
                            }
                        }
                    }
                }
            }
            return foundCopiedSet;
        }

        /// <summary>
        /// Returns, keyed by id, each set and layer under rootSet that is hidden on every template
        /// frame, with its name path. The candidates shrink frame by frame, and the walk stops as
        /// soon as none are left. With a FramesCount of zero the result is null.
        /// </summary>
        private Dictionary<int, List<string>> FindLayerInvisibleOnAllFrames(Photoshop.Document doc, Photoshop.LayerSet rootSet)
        {
            Dictionary<int, List<string>> res = null;
            for (int i = 0; i < template.FramesCount; i++)
            {
                TimelineUtils.SelectFrameByIndex(doc.Application, i);
                if (res == null)
                {
                    // On the first frame, every layer and set under rootSet that is hidden there
                    // is a candidate.
                    res = GetLayersAndSets(rootSet).Where(e => !PhotoUtils.GetLayerVisibilityById(doc, e.Key))
                              .ToDictionary(e => e.Key, e => e.Value);
                }
                else
                {
                    // Each later frame keeps only the candidates that are still hidden on it.
                    res = res.Where(e => !PhotoUtils.GetLayerVisibilityById(doc, e.Key))
                        .ToDictionary(e => e.Key, e => e.Value);
                }
                // Once nothing is hidden everywhere, the remaining frames need not be checked.
                if (res.Count == 0)
                {
                    return res;
                }
            }

            return res;
        }

        /// <summary>
        /// Maps each set and layer id under rootSet, rootSet included, to its list of names below
        /// the root. For example, a root holding layer L and set S with layer M gives root to [], L
        /// to [L], S to [S] and M to [S, M].
        /// </summary>
        private static Dictionary<int, List<string>> GetLayersAndSets(Photoshop.LayerSet rootSet)
        {
            const int startSize = 16;
            List<string> rootPath = new List<string>(startSize);
            Dictionary<int, List<string>> res = new Dictionary<int, List<string>>(startSize);
            GetLayersAndSetsRecursive(res, rootPath, rootSet);
            return res;
        }

        private static void GetLayersAndSetsRecursive(Dictionary<int, List<string>> res, List<string> rootPath, Photoshop.LayerSet rootSet)
        {
            // Sets are recorded when visited, so each nested set gets its own path.
            res[rootSet.id] = rootPath;

            foreach (Photoshop.ArtLayer layer in rootSet.ArtLayers)
            {
                // Each child gets a new list, so entries never share a list that a later step
                // changes.
                List<string> layerPath = new List<string>(rootPath.Count + 1);
                layerPath.AddRange(rootPath);
                layerPath.Add(layer.Name);

                res[layer.id] = layerPath;
            }

            foreach (Photoshop.LayerSet set in rootSet.LayerSets)
            {
                List<string> setPath = new List<string>(rootPath.Count + 1);
                setPath.AddRange(rootPath);
                setPath.Add(set.Name);

                GetLayersAndSetsRecursive(res, setPath, set);
            }
        }

        /// <summary>
        /// Walks the direct child sets of sourceSet and adds a new art layer to each one that
        /// contains no art layer at any depth; the ToArray snapshot keeps the enumeration valid
        /// while layers are added.
        /// </summary>
        private static void FixEmptySetFrameCopyBug(Photoshop.LayerSet sourceSet)
        {
            // CAVEAT
            foreach (var s in sourceSet.LayerSets.Cast<Photoshop.LayerSet>()
                                     .Where(s => !ContainsAtLeastOneArtLayer(s))
                                     .ToArray())
            // empty set seems to cause weird error durings actions on set copied from animation
            {
                s.ArtLayers.Add();
            }
        }

        /// <summary>
        /// Recurses through nested sets; a set is empty only if it and every set under it hold no
        /// art layers.
        /// </summary>
        private static bool ContainsAtLeastOneArtLayer(Photoshop.LayerSet layerSet)
        {
            return layerSet.ArtLayers.Count > 0 || layerSet.LayerSets.Cast<Photoshop.LayerSet>().Any(s => ContainsAtLeastOneArtLayer(s));
        }
        #endregion
        // ------------------------------------------------------------
        #region -- XML --

        private Document FilterLayersByOrientation(Document document, TemplateOrientation orientation)
        {
            // Records that are not all-in-one hold a single orientation already and are returned
            // unchanged.
            if (document.Type != Document.TYPE.AllInOne)
            {
                return document;
            }

            // remove layers with non-matching orientation
            foreach (var (id, documentFrame) in document.FrameDict)
            {
                // layers
                {
                    // Entries are changed in place; an entry whose persistent id is not found
                    // among the template's layers has a null orientation, so it is removed as
                    // well.
                    documentFrame.UserImages.RemoveAll(u => GetLayerOrientationById(TemplateLayerType.USER_IMAGE, u.PersitentLayerId) != orientation);
                    // Method lists are matched against user image layers through their Photoshop
                    // layer id.
                    documentFrame.MethodLists.RemoveAll(m => GetLayerOrientationById(TemplateLayerType.USER_IMAGE, m.PsLayerId) != orientation);
                    documentFrame.Sprites.RemoveAll(s => GetLayerOrientationById(TemplateLayerType.SPRITE, s.LayerPersistentId) != orientation);
                    documentFrame.Layers.RemoveAll(g => GetLayerOrientationById(TemplateLayerType.GRAPHIC, g.PersitentLayerId) != orientation);
                }
            }
            return document;
        }

        /// <summary>
        /// Looks up the layer of the given type with this persistent id in the first template
        /// frame; returns null when there is none.
        /// </summary>
        private TemplateOrientation? GetLayerOrientationById(TemplateLayerType layerType, ulong presistentLayerId)
        {
            var orientationLayer = template.Frames.First().EnumerateLayers(layerType)
                                              .FirstOrDefault(layer => layer.LayerPersistentId == presistentLayerId);
            if (orientationLayer != null)
            {
                return orientationLayer.Orientation;
            }
            return null;
        }

        private TemplateOrientation? GetLayerOrientationByPath(string layerPath)
        {
            // The orientation is read from the first segment of the layer path, which names the
            // top-level set.
            return GetFirstPathItem(layerPath).FromLayerSetName();
        }

        /// <summary>
        /// Maps every frame id of every document type to the index of the frame that lists it; the
        /// keys are ids and the values are indexes. If an id appeared in two frames, the later
        /// frame would win.
        /// </summary>
        private Dictionary<int, int> GroupFramesIndex2Id()
        {
            Dictionary<int, int> res = new Dictionary<int, int>(template.FramesCount);
            foreach (TemplateFrameInfo frame in template.Frames)
            {
                foreach (int frameId in frame.docType2ID.Values)
                {
                    res[frameId] = frame.index;
                }
            }
            return res;
        }

        /// <summary>
        /// Builds the old-id to new-id map used by Join. Ids that already belong to baseDocument
        /// map to themselves, and any other id maps to baseDocument's id for the same frame index.
        /// For example, if frame index 2 lists id 7 for one type and id 12 for the base type, then
        /// 12 maps to 12 and 7 maps to 12.
        /// </summary>
        private Dictionary<int, int> GetNewFramesIds(Document baseDocument)
        {
            var index2id = GroupFramesIndex2Id();

            Dictionary<int, int> res = new Dictionary<int, int>(index2id.Count);
            foreach (var (oldId, index) in index2id)
            {
                if (baseDocument.FrameDict.ContainsKey(oldId))
                {
                    res[oldId] = oldId;
                }
                else
                {
                    // template.Frames is indexed by the frame index stored in GroupFramesIndex2Id.
                    res[oldId] = template.Frames[index].docType2ID[baseDocument.Type];
                }
            }
            return res;
        }

        /// <summary>
        /// Finds the value of parameter name in a parameter string and returns its start and
        /// end-exclusive positions, or null when the string is empty or the parameter is absent. A
        /// match counts only at the very start or right after a parameter delimiter.
        /// </summary>
        private static Tuple<int, int> FindParameterValue(string methodParamsString, string name)
        {
            if (string.IsNullOrEmpty(methodParamsString))
            {
                return null;
            }
            // value start index->end index
            // find the entry starting with a parameter
            var expr = name + MethodFactory.Chars.KeyValueDelimiter;
            int startIndex = 0;
            int endIndex = 0;
            do
            {
                // Each retry searches past the previous match, so a name that only ends another
                // parameter's name is skipped. In "ab", delimiter, "1", delimiter, "b", delimiter,
                // "2", searching for "b" first hits position 1, preceded by 'a', and then position
                // 5.
                startIndex = methodParamsString.IndexOf(expr, endIndex);
                endIndex = startIndex + expr.Length;
            } while (startIndex > 0 && methodParamsString[startIndex - 1] != MethodFactory.Chars.ParametersDelimiter);

            // When the name is never found, IndexOf returns -1, which also ends the loop.
            if (startIndex < 0)
            {
                return null;
            }

            // value can't have delimiters in it
            int valueEndIndex = methodParamsString.IndexOf(MethodFactory.Chars.ParametersDelimiter, endIndex);
            // The last parameter has no trailing delimiter, so its value runs to the end of the
            // string; in the example above the result is (7, 8).
            if (valueEndIndex < 0)
            {
                valueEndIndex = methodParamsString.Length;
            }

            return new Tuple<int, int>(endIndex, valueEndIndex);
        }

        /// <summary>
        /// Makes an independent copy of a project Document by serializing it to an in-memory XML
        /// string and reading it back, so edits to the clone leave the project's record alone.
        /// </summary>
        private static Document CloneProjectDocument(Document document)
        {
            StringBuilder tempXml = new StringBuilder(2048);

            // serialize
            var writer = XmlWriter.Create(new StringWriter(tempXml), XmlUtils.GetWriterSettings());
            XmlSerializer serializer = new XmlSerializer(typeof(Document));
            // The same serializer instance writes and reads, so both use the same mapping for
            // Document.
            serializer.Serialize(writer, document, XmlUtils.GetNamespaces());

            // deserialize
            var reader = XmlReader.Create(new StringReader(tempXml.ToString()), XmlUtils.GetReaderSettings());
            return (Document)serializer.Deserialize(reader);
        }

        /// <summary>
        /// Appends the entries of each matching frame of newDocument into the frame with the same
        /// id in originalDocument. Only the frame ids present in originalDocument are visited;
        /// GetOrCreateFrame may add empty frames to newDocument along the way.
        /// </summary>
        private static void MergeNewDocument(Document originalDocument, Document newDocument)
        {
            foreach (var (frameId, newFrame) in originalDocument.FrameDict)
            {
                DocumentFrame originalFrame = newDocument.GetOrCreateFrame(frameId);
                MergeNewDocumentFrame(newFrame, originalFrame);
            }
        }

        /// <summary>
        /// Appends every user image, sprite, method list and graphic layer entry of newFrame to
        /// originalFrame; nothing is deduplicated.
        /// </summary>
        private static void MergeNewDocumentFrame(DocumentFrame originalFrame, DocumentFrame newFrame)
        {
            originalFrame.UserImages.AddRange(newFrame.UserImages);
            originalFrame.Sprites.AddRange(newFrame.Sprites);
            originalFrame.MethodLists.AddRange(newFrame.MethodLists);
            originalFrame.Layers.AddRange(newFrame.Layers);
        }
        #endregion
        // ------------------------------------------------------------
        #region -- STATIC --

        private static Photoshop.Document CopyDocument(Photoshop.Document sourceDoc, string path)
        {
            // The path is passed to Photoshop's Duplicate; the file is written later by an
            // explicit SaveAs.
            return sourceDoc.Duplicate(path);
        }

        /// <summary>
        /// Strips a document down to one top-level set whose name matches layerSetName ignoring
        /// case, and throws if there is none. Every top-level art layer and every other set is
        /// removed, including later sets with the same name.
        /// </summary>
        private static Photoshop.LayerSet LeaveOnlyLayerSet(Photoshop.Document doc, string layerSetName)
        {
            foreach (var a in doc.ArtLayers.Cast<Photoshop.ArtLayer>().ToArray())
            {
                try
                {
                    a.Delete(); // it's possible to lock the last layer in doc so that it can't be deleted
                }
                catch (Exception)
                {

                }
            }

            Photoshop.LayerSet foundSet = null;
            foreach (var s in doc.LayerSets.Cast<Photoshop.LayerSet>().ToArray())
            {
                // Only the first matching set is kept; duplicates by name are deleted like any
                // other set.
                if (foundSet == null && s.Name.Equals(layerSetName, StringComparison.OrdinalIgnoreCase))
                {
                    foundSet = s;
                }
                else
                {
                    s.Delete();
                }
            }

            // The check runs after all deletions, so a missing set still leaves the document
            // stripped.
            if (foundSet == null)
            {
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExFailed2FindSetFmt1, layerSetName));
            }

            return foundSet;
        }

        /// <summary>
        /// Returns the largest persistent id among the layers of one type across all orientations
        /// of the frame; layers without an id are skipped, and the result is 0 when none remain.
        /// </summary>
        private static ulong FindMaxPersistentId(TemplateFrameInfo templateFrame, TemplateLayerType layerType)
        {
            ulong id = 0;
            var layers = templateFrame.orientations.Values.SelectMany(o => o.EnumerateLayers(layerType)).Where(i => i.LayerPersistentId.HasValue);
            foreach (TemplateLayerInfoBase layer in layers)
            {
                id = Math.Max(id, layer.LayerPersistentId.Value);
            }
            return id;
        }

        private static ulong FindMaxUserImageId(TemplateFrameInfo templateFrame) => FindMaxPersistentId(templateFrame, TemplateLayerType.USER_IMAGE);

        private static ulong FindMaxSpriteId(TemplateFrameInfo templateFrame) => FindMaxPersistentId(templateFrame, TemplateLayerType.SPRITE);

        private static ulong FindMaxGraphicLayerId(TemplateFrameInfo templateFrame) => FindMaxPersistentId(templateFrame, TemplateLayerType.GRAPHIC);

        /// <summary>
        /// Replaces or adds the first path segment, so the path starts with the orientation's name.
        /// With name X, "A/B" becomes "X/B" and "B" becomes "X/B"; a path already starting with X
        /// in any case is returned as is.
        /// </summary>
        private static string SetLayerPathOrientation(string layerPath, TemplateOrientation orientation)
        {
            string firstItem = GetFirstPathItem(layerPath);
            string orientationName = orientation.GetFriendlyName();
            if (!string.IsNullOrEmpty(firstItem))
            {
                if (!firstItem.Equals(orientationName, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the first segment is replaced, and the rest of the path, starting at
                    // the slash, is kept.
                    layerPath = orientationName + layerPath.Substring(firstItem.Length);
                }
            }
            else
            {
                // A path without a slash, or one starting with a slash, gets the orientation name
                // plus a slash added in front.
                layerPath = orientationName + '/' + layerPath;
            }
            return layerPath;
        }

        /// <summary>
        /// Returns the text before the first slash, or an empty string when there is no slash or
        /// the path starts with one. For example, "A/B/C" gives "A".
        /// </summary>
        private static string GetFirstPathItem(string layerPath)
        {
            int splitIndex = layerPath.IndexOf('/');
            if (splitIndex <= 0) // starts with slash should be handled outside of the method
            {
                return string.Empty;
            }
            return layerPath.Substring(0, splitIndex);
        }

        /// <summary>
        /// Finds the open Photoshop document recorded for the orientation and throws when its pixel
        /// size or its user image layers no longer match the template data.
        /// </summary>
        private Photoshop.Document FindAndValidateDocument(Photoshop.Application psApp, TemplateOrientationInfo templateOrientation)
        {
            DocumentInfo template = this.template.Documents[templateOrientation.Orientation];
            Photoshop.Document doc = template.Find(psApp);
            SizeD docSize = PhotoUtils.GetDocSizeInPixels(doc);
            // The size is rounded to whole pixels before comparing, so 1079.6 x 1920.2 counts as
            // 1080 x 1920.
            Size sze = new Size((int)Math.Round(docSize.Width), (int)Math.Round(docSize.Height));
            if (template.IntegerSize != sze)
            {
                // The exception names the template document's path and appends the shared message
                // suffix.
                throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExPSDSizeChangedFmt1, template.Path) + '\n' +
                    StringResources.OrientationManagerExPSDChangedSuffix);
            }

            // Every user image layer of the orientation must still be found in the document.
            foreach (TemplateUserImageInfo userImage in templateOrientation.UserImages)
            {
                if (userImage.LayerInfo.TryFindLayer(doc) == null)
                {
                    throw new TemplateOrientationManagerException(string.Format(StringResources.OrientationManagerExPSDChangedFmt2, userImage.LayerPath, template.Path) + '\n' +
                        StringResources.OrientationManagerExPSDChangedSuffix);
                }
            }

            return doc;
        }
        #endregion
        // ------------------------------------------------------------
    }
}
