/*
 * Keeps a template's frame list, the frames stored in the project documents and the open PSD
 * timelines in step when frames are duplicated or tweened. Each operation first changes every open
 * PSD through the timeline helpers, then reads the timeline back to learn the new frame ids. It
 * then clones the project document frames under those ids. Duplicate can also rebuild the template
 * frame, but only when the copy lands at the end of the timeline. In any other case it returns a
 * reason saying the PSD must be parsed again. CompareFrameAnimationStructure checks that the PSD
 * timelines still match the template's frame id order.
 */
using Autofac;
using OneOf.Types;
using OneOf;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Xml;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace PhotoTestTool2.TemplateExport
{
    [Serializable]
    public class TemplateFramesManagerException : Exception
    {
        public TemplateFramesManagerException(string message)
            : base(message)
        {
        }

        public TemplateFramesManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    public static class TweenParamsExtensions
    {
        /// <summary>
        /// A tween is valid only if at least one of position, opacity or effects is animated;
        /// otherwise errorMessage holds the localized reason.
        /// </summary>
        public static bool IsValid(this PhotoshopInterop.DataStructs.TweenParams tweenParams, [System.Diagnostics.CodeAnalysis.NotNullWhen(false)] out string? errorMessage)
        {
            if (!tweenParams.animatePosition && !tweenParams.animateOpacity && !tweenParams.animateEffects)
            {
                errorMessage = Properties.StringResources.MainFormTweenNoPropertiesSelectedToAnimate;
                return false;
            }

            errorMessage = null;
            return true;
        }
    }

    public class TemplateFramesManager
    {
        /// <summary>
        /// Result of CompareFrameAnimationStructure; it stops at the first document that differs.
        /// </summary>
        public enum AnimationChangeType
        {
            NONE,
            ANIMATION_UNEXPECTED,
            ANIMATION_MISSING,
            FRAMES_SEQUENCE_CHANGED,
            VIDEO_NOT_SUPPORTED,
            // TestTool's name for no change
            SAME = NONE
        }

        /// <summary>
        /// Why Duplicate could not rebuild the template frame by itself. INDEX_MISSMATCH means the
        /// documents placed the copy at different indices. RESOURCES_UPDATE_REQUIRED means the copy
        /// went into the middle of the timeline. RESOURCES_UPDATE_FAILED means copying the exported
        /// PNGs failed.
        /// </summary>
        public enum PSDReparseReason
        {
            NONE,
            INDEX_MISSMATCH,
            RESOURCES_UPDATE_REQUIRED,
            RESOURCES_UPDATE_FAILED
        }

        public class FrameCopyResult
        {
            public FrameCopyResult(PSDReparseReason psdReparseReason)
            {
                ReparseReason = psdReparseReason;
            }

            public bool IsPSDReparseRequired => ReparseReason != PSDReparseReason.NONE;

            public PSDReparseReason ReparseReason { get; }
        }

        /// <summary>
        /// Id and timeline index of the frame pasted into one document.
        /// </summary>
        protected struct NewFrameInfo
        {
            public readonly int Id;
            public readonly int Index;
            public readonly Document.TYPE DocType;
            internal NewFrameInfo(int id, int index, Document.TYPE docType)
            {
                Id = id;
                Index = index;
                DocType = docType;
            }
        }
        public enum PastePosition
        {
            AFTER,
            BEFORE,
            AT_END
        }

        private readonly TemplateInfo template;
        private readonly Ptt2Project project;

        public TemplateFramesManager(TemplateInfo template, Ptt2Project project)
        {
            this.template = template;
            this.project = project;
        }

        /// <summary>
        /// For each project document this activates its open PSD, copies frame index and pastes it
        /// at pastePos. The copy's id is the only timeline id that the project document does not
        /// know yet. Exactly one such id must appear, or an exception is thrown. Because all PSDs
        /// are changed before the template is touched, an exception part way leaves earlier PSDs
        /// with the pasted frame.
        /// </summary>
        public FrameCopyResult Duplicate(Photoshop.Application psApp, int index, PastePosition pastePos)
        {
            if (index < 0 || index >= template.FramesCount)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            Dictionary<Document.TYPE, NewFrameInfo> copiedFramesIds = new Dictionary<Document.TYPE, NewFrameInfo>();

            foreach (var doc in project.GetAllDocuments())
            {
                Photoshop.Document? psDoc = PhotoUtils.FindDocumentByPath(psApp, doc.Path)
                    ?? throw new TemplateFramesManagerException(string.Format(Properties.StringResources.MainFormVMDocumentNotFoundFmt1, doc.Path));

                // Throws KeyNotFoundException if the frame has no id recorded for this document
                // type.
                int currFrameId = template.Frames[index].docType2ID[doc.Type];

                if (!doc.FrameDict.ContainsKey(currFrameId))
                {
                    var msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.StringResources.FramesManagerExNoProjectDocFmt2, index, currFrameId);
                    throw new TemplateFramesManagerException(msg);
                }

                // открываем документ, селектим кадр, копируем, после чего вставляем в него скопипастенный кадр
                psApp.ActiveDocument = psDoc;
                PhotoshopInterop.TimelineUtils.SelectFrameByIndex(psApp, index);
                PhotoshopInterop.TimelineUtils.CopyAnimationFrame(psApp);
                switch (pastePos)
                {
                    case PastePosition.AFTER:
                        PhotoshopInterop.TimelineUtils.PasteAnimationFrames(psApp, AnimationPasteFramesMethod.AFTER);
                        break;

                    case PastePosition.BEFORE:
                        PhotoshopInterop.TimelineUtils.PasteAnimationFrames(psApp, AnimationPasteFramesMethod.BEFORE);
                        break;

                    case PastePosition.AT_END:
                        // Pasting after the last frame puts the copy at index FramesCount, which
                        // lets the fast path below rebuild the frame without a reparse.
                        int lastFrameIndex = template.FramesCount - 1;
                        if (index != lastFrameIndex)
                        {
                            PhotoshopInterop.TimelineUtils.SelectFrameByIndex(psApp, lastFrameIndex);
                        }
                        PhotoshopInterop.TimelineUtils.PasteAnimationFrames(psApp, AnimationPasteFramesMethod.AFTER);
                        break;
                }

                FrameAnimation animation = PhotoshopInterop.TimelineUtils.GetFrameAnimationFromCurrentDocumentState(psApp);

                // animation содержит как старые, так и новый скопипастенный кадр.
                // Поэтому нас не интересуют старые кадры.
                HashSet<int> oldIds = new HashSet<int>(doc.FrameDict.Keys);
                // Any id in the current timeline that the project document does not list yet must
                // be the pasted frame.
                int[] newIds = animation.ByID.Keys.Where(id => !oldIds.Contains(id)).ToArray();

                if (newIds.Length == 0)
                {
                    throw new TemplateFramesManagerException(string.Format(Properties.StringResources.FramesManagerExNoCopiedFrameFmt1, doc.XmlPath));
                }
                else if (newIds.Length > 1)
                {
                    throw new TemplateFramesManagerException(string.Format(Properties.StringResources.FramesManagerExTooManyCopiedFramesFmt1, doc.XmlPath));
                }
                else
                {
                    int resultFrameId = newIds[0];
                    int resultFrameIndex = animation.ByID[resultFrameId].index;

                    copiedFramesIds[doc.Type] = new NewFrameInfo(resultFrameId, resultFrameIndex, doc.Type);
                }
            }

            // Gives each document a deep copy of its source frame's project data under the new id.
            foreach (var pair in copiedFramesIds)
            {
                int oldId = template.Frames[index].docType2ID[pair.Key];
                int newId = pair.Value.Id;
                Document.TYPE docType = pair.Value.DocType;
                var doc = project.GetDocument(docType);
                // документ с конкретным типом (инвентарь/акция) гарантированно уже в базе, так как
                // мы исходим из копипаст операции над проект-документом

                DocumentFrame oldFrame = doc.FrameDict[oldId];
                DocumentFrame newFrame = CloneProjectDocumentFrame(oldFrame);
                newFrame.frameId = newId;
                doc.SetFrame(newFrame);
            }

            // Теперь самое веселое: а если мы вставили кадр не в конец, а в середину?
            // в этом случае все последующие фреймы сдвинуться вправо и информация о них в
            // project.xml станет не валидной. Придется копировать PNG-шки, переименовывать их и затем
            // UpdatePaths в новый индекс
            // но тут можно сделать исключение, если вставили кадр в конец timeline
            int distinctIndexCount = copiedFramesIds.Select(e => e.Value.Index).Distinct().Count();
            PSDReparseReason resultReason = PSDReparseReason.NONE;
            if (distinctIndexCount == 1)
            {
                int resultFrameIndex = copiedFramesIds.First().Value.Index;
                // Example: with 3 frames at indices 0 to 2, pasting AFTER index 2 or AT_END yields
                // index 3, equal to FramesCount, so the copy is the new last frame.
                if (resultFrameIndex == this.template.FramesCount)
                {
                    // ура, вставили кадр в конец
                    // можно копировать изображения
                    // если не получится - придется просить пользователя перепарсить PSD
                    if (CopyExportedImages(index, resultFrameIndex))
                    {
                        // The clone still carries the source index and source ids. The ids are
                        // replaced per document type and the paths are renamed to the new index.
                        // The frame is then restored from the project data and appended.
                        TemplateFrameInfo newFrame = CloneTemplateFrameInfo(template.Frames[index]);
                        foreach (var pair in copiedFramesIds)
                        {
                            newFrame.docType2ID[pair.Value.DocType] = pair.Value.Id;
                        }
                        UpdateTemplateFrameToNewIndex(newFrame, resultFrameIndex);
                        newFrame.parent = this.template;

                        var parser = new TemplateParser(psApp);
                        parser.RestoreFromProject(project, newFrame);

                        this.template.AppendFrame(newFrame);
                    }
                    else
                    {
                        resultReason = PSDReparseReason.RESOURCES_UPDATE_FAILED;
                    }
                }
                else // вставили кадр не в конец, придется делать довольно масштабные операции
                {
                    resultReason = PSDReparseReason.RESOURCES_UPDATE_REQUIRED;
                }
            }
            else
            {
                resultReason = PSDReparseReason.INDEX_MISSMATCH;
            }

            return new FrameCopyResult(resultReason);
        }

        /// <summary>
        /// Activates each project document's PSD in turn. A video timeline, a missing or unexpected
        /// frame animation, or a different frame order ends the check with that result. Not finding
        /// a PSD, or failing the plug-in check, throws.
        /// </summary>
        public AnimationChangeType CompareFrameAnimationStructure(Photoshop.Application psApp)
        {
            foreach (var doc in project.GetAllDocuments())
            {
                Photoshop.Document? psDoc = PhotoUtils.FindDocumentByPath(psApp, doc.Path)
                    ?? throw new InvalidOperationException($"Could not find open PSD \"{doc.Path}\"");

                psApp.ActiveDocument = psDoc;
                TimelineType realTimelineType = TimelineUtils.GetTimelineType(psApp);
                if (realTimelineType == TimelineType.VIDEO_TIMELINE)
                {
                    return AnimationChangeType.VIDEO_NOT_SUPPORTED;
                }
                else if (project.IsAnimated && realTimelineType != TimelineType.FRAME_ANIMATION)
                {
                    return AnimationChangeType.ANIMATION_MISSING;
                }
                else if (!project.IsAnimated && realTimelineType != TimelineType.NONE)
                {
                    return AnimationChangeType.ANIMATION_UNEXPECTED;
                }
                else if (realTimelineType == TimelineType.FRAME_ANIMATION)
                {
                    // Пока что animation содержит в себе информацию только о текущем состоянии
                    // и не учитывает различия относительно проекта
                    // метод сравниявет только длину и порядок кадров
                    if (Validator3000DeluxeEdition.ValidatePlugIn(psApp) != default)
                    {
                        throw new InvalidOperationException("Could not find Fabrikam Template Creator Plug-In installed");
                    }
                    var animation = TimelineUtils.GetFrameAnimationFromCurrentDocumentState(psApp);

                    if (!IsFrameAnimationStructureSame(psApp, this.template, animation, doc.Type))
                    {
                        return AnimationChangeType.FRAMES_SEQUENCE_CHANGED;
                    }
                }
            }

            return AnimationChangeType.NONE;
        }

        /// <summary>
        /// True only when the template's frame ids for docType, in template order, equal the
        /// timeline's ids in index order. Any change in count, order or identity fails. Example:
        /// template {5,7,9} against timeline {5,9,7} is false.
        /// </summary>
        public static bool IsFrameAnimationStructureSame(Photoshop.Application psApp, TemplateInfo template, FrameAnimation animation, Document.TYPE docType)
        {
            var templateFrames = template.Frames.Select(x => x.docType2ID[docType]);
            var currFrames = animation.ByIndex.Select(x => x.id);

            return templateFrames.SequenceEqual(currFrames);
        }

        /// <summary>
        /// Tweens in every open project PSD starting from selectedFrameIndex. It then adds project
        /// document frames for the inserted timeline frames, each cloned from the start frame's
        /// project data. The template's own frame list is not changed here.
        /// </summary>
        public void TweenFrames(Photoshop.Application app, int selectedFrameIndex, PhotoshopInterop.DataStructs.TweenParams tweenParams)
        {
            if (tweenParams.tweenType == TweenType.SELECTED)
            {
                // for now, outer logic should make sure this case will never happen
                throw new Exception("Поддержка TweenType.SELECTED не реализована");
            }

            if (!tweenParams.IsValid(out var errorMsg))
            {
                throw new TemplateFramesManagerException(errorMsg);
            }

            // The start frame is the one before the selection, or the selection itself for
            // NEXT_FRAME. A start of -1 wraps to the last frame. Example: 4 frames, selection 0, a
            // type other than NEXT_FRAME: the start becomes 3 and the new frames begin at index 4.
            int animationStartFrameIndex = selectedFrameIndex - 1;
            if (tweenParams.tweenType == TweenType.NEXT_FRAME)
            {
                animationStartFrameIndex++;
            }
            if (animationStartFrameIndex < 0)
            {
                animationStartFrameIndex = template.FramesCount - 1;
            }

            int firstNewFrameIndex = animationStartFrameIndex + 1;
            // Exclusive end: framesCount new frames take the indices firstNewFrameIndex up to
            // lastNewFrameIndex - 1 in the tweened timeline.
            int lastNewFrameIndex = firstNewFrameIndex + tweenParams.framesCount;

            // идем по проектам
            foreach (var docInfo in TemplateParser.EnumerateDocuments(app, this.project))
            {
                // в проекте таймлайн анимации может и не быть, 
                // но мы всё равно больше ничего не можем сделать, опираемся на PS
                // ожидаем, что PS-шаблон уже обновлен
                PhotoshopInterop.TimelineUtils.SelectFrameByIndex(app, selectedFrameIndex);
                PhotoshopInterop.TimelineUtils.TweenSelectedFrames(app, tweenParams);
                FrameAnimation animation = PhotoshopInterop.TimelineUtils.GetFrameAnimationFromCurrentDocumentState(app);

                // нас не особо интересуют новые фреймы как таковые, PNG-шки будут созданы при экспорте
                // но нужно отразить их наличие в датамодели - создать DocumentFrameInfo-шки в документах (инвентарь, акция)
                for (int newFrameIt = firstNewFrameIndex; newFrameIt < lastNewFrameIndex; newFrameIt++)
                {
                    // Every new frame copies the project data of the same start frame, so all
                    // tweened frames begin with identical settings.
                    int oldFrameId = template.Frames[animationStartFrameIndex].docType2ID[docInfo.DocInfo.Type];
                    int newFrameId = animation.ByIndex[newFrameIt].id;

                    DocumentFrame oldFrame = docInfo.DocInfo.FrameDict[oldFrameId];
                    DocumentFrame newFrame = CloneProjectDocumentFrame(oldFrame);
                    newFrame.frameId = newFrameId;
                    docInfo.DocInfo.SetFrame(newFrame);
                }
            }
        }

        /// <summary>
        /// Changes the frame index and renames only those layer PNG paths whose file name starts
        /// with the old "frame&lt;n&gt;_" prefix, keeping the directory. Example: index 2 to 5
        /// turns ".../frame2_bg.png" into ".../frame5_bg.png". The trailing "_" keeps "frame1_"
        /// from matching "frame12_..." names.
        /// </summary>
        private void UpdateTemplateFrameToNewIndex(TemplateFrameInfo frameInfo, int newFrameIndex)
        {
            int oldFrameIndex = frameInfo.index;
            frameInfo.index = newFrameIndex;

            // note that layers remain in the same layerset (i.e. composite) in which they were parsed
            // thus it would do to rename paths by replacing "frame<old>" with "frame<new>" in their names

            string oldFrameExportFileNamePrefix = TemplateFrameInfo.GetExportFileNamePrefix(oldFrameIndex) + "_";
            string newFrameExportFileNamePrefix = TemplateFrameInfo.GetExportFileNamePrefix(newFrameIndex) + "_";

            foreach (var layer in frameInfo.EnumerateLayers())
            {
                string oldLayerPath = layer.LayerPngPath;
                string xmlFileName = System.IO.Path.GetFileName(oldLayerPath);

                if (xmlFileName.StartsWith(oldFrameExportFileNamePrefix, StringComparison.OrdinalIgnoreCase))
                {
                    string newXmlFileName = newFrameExportFileNamePrefix + xmlFileName[oldFrameExportFileNamePrefix.Length..];
                    layer.LayerPngPath = Path.Combine(
                        System.IO.Path.GetDirectoryName(oldLayerPath),
                        newXmlFileName);
                }
            }
        }

        /// <summary>
        /// Copies every "frame&lt;old&gt;_*.png" under the resources folder, subfolders included,
        /// beside the original under the "frame&lt;new&gt;_" name, overwriting existing files. It
        /// returns false if the folder is missing or any file operation throws. Files copied before
        /// the failure stay in place.
        /// </summary>
        private bool CopyExportedImages(int oldFrameIndex, int newFrameIndex)
        {
            var resourcesPath = this.project.ResourcesPath;
            if (!Directory.Exists(resourcesPath))
            {
                return false;
            }

            string oldFrameExportFileNamePrefix = TemplateFrameInfo.GetExportFileNamePrefix(oldFrameIndex) + "_";
            string newFrameExportFileNamePrefix = TemplateFrameInfo.GetExportFileNamePrefix(newFrameIndex) + "_";

            try
            {
                // ToArray fixes the file list before copying, so files created during the loop are
                // not enumerated.
                foreach (var oldPath in Directory.EnumerateFiles(resourcesPath, oldFrameExportFileNamePrefix + "*.png", SearchOption.AllDirectories).ToArray())
                {
                    string xmlFileName = System.IO.Path.GetFileName(oldPath);
                    string newXmlFileName = newFrameExportFileNamePrefix + xmlFileName[oldFrameExportFileNamePrefix.Length..];
                    string newPath = System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(oldPath),
                        newXmlFileName);

                    File.Copy(oldPath, newPath, overwrite: true);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes a deep copy by serializing the frame to XML in memory with the project's writer
        /// settings and namespaces, then deserializing it with the project's reader settings.
        /// </summary>
        private static DocumentFrame CloneProjectDocumentFrame(DocumentFrame frame)
        {
            var builder = new StringBuilder(2048);
            var writer = XmlWriter.Create(new StringWriter(builder), Xml.XmlUtils.GetWriterSettings());

            XmlSerializer serializer = new XmlSerializer(typeof(DocumentFrame));
            serializer.Serialize(writer, frame, Xml.XmlUtils.GetNamespaces());

            var reader = XmlReader.Create(new StringReader(builder.ToString()), Xml.XmlUtils.GetReaderSettings());
            return (DocumentFrame)serializer.Deserialize(reader)!;
        }

        /// <summary>
        /// The parent is detached during the data-contract clone so the copy does not pull in the
        /// whole template through that member. The finally block restores it even if cloning
        /// throws, and the clone comes back with a null parent.
        /// </summary>
        private static TemplateFrameInfo CloneTemplateFrameInfo(TemplateFrameInfo frame)
        {
            var oldParent = frame.parent;
            frame.parent = null;
            try
            {
                return frame.CloneUsingDataContract();
            }
            finally
            {
                frame.parent = oldParent;
            }
        }
    }
}
