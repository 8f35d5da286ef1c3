/*
 * Backs the edit-project dialog. When built, it takes a snapshot of the project's detector
 * settings and preprocess options. It lists the project's documents together with the documents
 * open in Photoshop. On OK, it compares the dialog state with the project and writes the changes
 * back. GetSelectedDocuments from the base class turns the dialog's list into one document per
 * orientation slot, and GetChangedDocs and OkHandler compare those slots by path against the
 * project. Every early return in OkHandler comes before the first project assignment, so it leaves
 * the project untouched, although the caller's subsizes set may already have gained defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Project.Xml;
using SystemDialogs;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Core;
using IOLib;

namespace PhotoTestTool2.Project
{
    /// <summary>
    /// A helper for interaction of UI and GUI part of  PTT2 <see cref="Ptt2Project"/>. 
    /// </summary>
    public class EditProjectDlgHelper : ProjectDlgHelperBase
    {
        /// <summary>
        /// The project being edited; OkHandler writes all accepted changes into it.
        /// </summary>
        private readonly Ptt2Project project;
        private readonly IMessageBoxProvider msgBoxProvider;

        /// <summary>
        /// Set by the Preprocess setter and cleared at the end of construction; OkHandler reads it
        /// to force shouldUpdateTemplate.
        /// </summary>
        private bool preprocessChanged;
        /// <summary>
        /// Backing field of Preprocess.
        /// </summary>
        private PreProcess wu;

        public EditProjectDlgHelper(TestTool testTool, Ptt2Project project, IMessageBoxProvider msgBoxProvider) : base(testTool)
        {
            this.project = project;
            this.msgBoxProvider = msgBoxProvider;
            // Keeps detector kinds that offer a number of versions other than exactly one, and
            // keeps FACE and SKIN whatever their count. For example, a kind with a single version
            // is hidden unless it is FACE or SKIN.
            DetectorsVersions = ProjectData
                .AvailableProjectDetectorsVersions
                .Where(x => x.Value.Count != 1 ||
                            x.Key is DynamicMaskKind.FACE or DynamicMaskKind.SKIN)
                .ToDictionary(x => x.Key, x => (IReadOnlyList<DetectorVersionDisplayInfo.VersionInfo>)
                    x.Value.Select(v =>
                    {
                        var s = this.project.GetDetectorSettings(x.Key);
                        // A listed version carries the project's current settings only when their
                        // version matches; otherwise it gets the default provider's settings for
                        // that kind.
                        if (s == null || s.Version != v)
                        {
                            s = Ptt2Project.DefaultDetectorVersionProvider.GetDetectorSettings(x.Key).Clone();
                        }

                        return new DetectorVersionDisplayInfo.VersionInfo(v, v.ToString(), s);
                    }).ToList());

            Preprocess = this.project.Preprocess.ToTemplate();
            // The assignment above goes through the setter, which raises the flag, so it is
            // cleared here; otherwise every OK would report a template update.
            preprocessChanged = false;
        }

        public IReadOnlyDictionary<DynamicMaskKind, IReadOnlyList<DetectorVersionDisplayInfo.VersionInfo>>
            DetectorsVersions { get; }

        public PreProcess Preprocess
        {
            get => wu;
            set
            {
                preprocessChanged = true;
                wu = value;
            }
        }

        /// <summary>
        /// Wraps the project document of the given <paramref name="type"/>;
        /// uses the document opened in photoshop if there is one
        /// </summary>
        public DisplayedDocInfo WrapProjectDocument(Document.TYPE type)
        {
            // Returns null when the project has no document of this type or the document has no
            // path.
            var doc = project.GetDocument(type);

            var projectDocPath = doc?.Path;

            if (projectDocPath is null)
            {
                return null;
            }

            DisplayedDocInfo openedDocWrapper = null;

            // Prefers the name, path and cloud flag of the document open in Photoshop. If the file
            // is not open, or WrapPsDocument returns null for it, the fallback below builds the
            // entry from the stored path, using the file name as the display name and IsCloud
            // false.
            testTool.ExecuteWithPsApplication((application) =>
            {
                var opennedDoc = PhotoUtils.FindDocumentByPath(application, projectDocPath);
                if (opennedDoc != null)
                {
                    openedDocWrapper = WrapPsDocument(opennedDoc, AsDisplayed(type));
                }
            });

            if (openedDocWrapper is not null)
            {
                return openedDocWrapper;
            }

            return new DisplayedDocInfo(System.IO.Path.GetFileName(projectDocPath), projectDocPath, false, AsDisplayed(type));
        }

        /// <summary>
        /// For each document type, returns the dialog's selected entry whenever its path differs
        /// from the project's path for that type. A null value means the slot was emptied in the
        /// dialog, and OkHandler turns that into a removal.
        /// </summary>
        public Dictionary<Document.TYPE, DisplayedDocInfo> GetChangedDocs(IEnumerable<DisplayedDocInfo> documents)
        {
            var selected = GetSelectedDocuments(documents);
            var res = new Dictionary<Document.TYPE, DisplayedDocInfo>();
            // Distinct collapses enum members that share a value, so Add below never meets the
            // same key twice.
            foreach (Document.TYPE type in Enum.GetValues<Document.TYPE>().Distinct())
            {
                var projectDocPath = project.GetDocument(type)?.Path;
                selected.TryGetValue(type, out var docInfo);
                var newDocPath = docInfo?.Path;

                if (!FilePathUtils.ComparePaths(projectDocPath, newDocPath))
                {
                    res.Add(type, docInfo);
                }
            }

            return res;
        }

        /// <summary>
        /// An AllInOne project document stands alone. Only when it is absent are the Vertical,
        /// Horizontal, Square and Stories documents wrapped. A path already listed is skipped, so
        /// one file used for two orientations appears once, with the first orientation found.
        /// </summary>
        public override List<DisplayedDocInfo> GetDocumentsList()
        {
            var res = new List<DisplayedDocInfo>();

            var docInfo = WrapProjectDocument(Document.TYPE.AllInOne);

            if (docInfo != null)
            {
                res.Add(docInfo);
            }
            else
            {
                foreach (var type in new[] { Document.TYPE.Vertical, Document.TYPE.Horizontal, Document.TYPE.Square, Document.TYPE.Stories })
                {
                    docInfo = WrapProjectDocument(type);
                    if (docInfo != null)
                    {
                        if (res.SingleOrDefault(d => FilePathUtils.ComparePaths(d.Path, docInfo.Path)) == null)
                        {
                            res.Add(docInfo);
                        }
                    }
                }
            }

            // Open Photoshop documents arrive with orientation NONE, so they are listed but
            // GetSelectedDocuments ignores them while their orientation stays NONE.
            var openDocs = base.GetDocumentsList();

            // add the open docs that are not in the list yet
            res.AddRange(openDocs.Where(openDocInfo => res.SingleOrDefault(d => FilePathUtils.ComparePaths(d.Path, openDocInfo.Path)) == null));

            return res;
        }

        /// <returns>true if OK was selected</returns>
        private bool ConfirmOverrideChanges()
        {
            // Asks an OK/Cancel question with the first button as default; any response other than
            // OK counts as cancel.
            string message = StringResources.ProjectDlgMBChange;
            return msgBoxProvider.Show(message, StringResources.ProjectDlgMBChangeTitle,
                UserResponseOption.OK_CANCEL, MessageType.QUESTION, MessageDefaultButton.BUTTON1) == UserResponse.OK;
        }

        public bool TryGetMinMaxDimOfSelectedDocs(IEnumerable<DisplayedDocInfo> documents, out int minDimension)
        {
            return TryGetMinMaxDimOfSelectedDocsInternal(documents, out minDimension);
        }

        /// <returns>
        /// true if UI is to be closed,
        /// oldPath changed in the case OK was selected;
        /// newDoc details were changed in any case (e.g. path was updated)</returns>
        public (bool closeUI, UserResponse? dialogResult) OkHandler(bool useGlobalPalette, bool symmetricCycling,
            int globalPaletteFrameNumberZeroBased, AnimationResultType animationResultType, bool useAnimation,
            ProjectType projectType,
            IEnumerable<DisplayedDocInfo> documentsEnumerable,
            bool transparency, bool useSubsizes, ISet<int> subsizes,
            bool subsizesWereEnabled,
            bool useAutoResize, int autoResizeValue,
            List<DetectorSettings> detectorsSettings,
            out bool shouldUpdateTemplate, out bool templateIsInvalid)
        {
            templateIsInvalid = false;
            // Compares each incoming detector setting with the project's setting for the same mask
            // kind; an empty list counts as equal.
            var detectorsSettingsEquals = detectorsSettings.All(x =>
                project.GetDetectorSettings(x.MaskKind).SettingsEquals(x));
            var transparencyChanged = project.Transparent != transparency;
            shouldUpdateTemplate = (project.AnimationInfo.UseGlobalPalette != useGlobalPalette) ||
                                   (project.AnimationInfo.UseSymmetricCycling != symmetricCycling) ||
                                   (project.AnimationInfo.GlobalPaletteFrameIndex != globalPaletteFrameNumberZeroBased) ||
                                   (project.AnimationInfo.ResultType != animationResultType) ||
                                   (project.AnimationInfo.Enabled != useAnimation) ||
                                   (project.AutoResize.Enabled != useAutoResize) ||
                                   (project.AutoResize.MinSize != autoResizeValue) ||
                                   transparencyChanged ||
                                   !detectorsSettingsEquals ||
                                   projectType != project.Type ||
                                   preprocessChanged;

            // Materialised once because the documents are enumerated several times below.
            var documents = documentsEnumerable.ToArray();
            
            var changedDocs = GetChangedDocs(documents);

            // Compared as sets, so a different order of the same sizes is not a change.
            var subsizesChanged = !subsizes.SetEquals(project.Subsizes);

            // if nothing changed - just close
            if (changedDocs.Count == 0 && !subsizesChanged && detectorsSettingsEquals && project.Subsizes.Enabled == useSubsizes && !shouldUpdateTemplate)
            {
                // Closes the dialog without touching the project. Subsizes.Enabled is checked
                // separately because shouldUpdateTemplate does not include it.
                return (true, UserResponse.OK);
            }

            // Check if no doc is selected
            var selectedDocuments = GetSelectedDocuments(documents);
            // (false, null) keeps the dialog open so the user can correct the input; every
            // validation failure below returns the same pair.
            if (selectedDocuments.Count == 0)
            {
                msgBoxProvider.Show(StringResources.ProjectDlgMBNoDocsSelected, StringResources.ProjectDlgMBNoDocsSelectedTitle, UserResponseOption.OK,
                    MessageType.WARNING, MessageDefaultButton.BUTTON1);
                return (false, null);
            }

            foreach (var newDoc in selectedDocuments.Values)
            {
                // Check that relative path to document does not contains forbidden symbols
                if (newDoc.Path.PathContainsForbiddenSymbolsRelative(project.BasePath))
                {
                    string message = string.Format(StringResources.NewPsdPathContainsForbiddenSymbols, FilePathUtils.ForbiddenSymbolsStr);
                    msgBoxProvider.Show(message, StringResources.MBTitleError, UserResponseOption.OK,
                        MessageType.WARNING, MessageDefaultButton.BUTTON1);
                    return (false, null);
                }
            }

            if (changedDocs.Count > 0)
            {
                // Cancelling this confirmation closes the dialog with CANCEL and applies nothing,
                // not even the settings unrelated to documents.
                if (!ConfirmOverrideChanges())
                {
                    return (true, UserResponse.CANCEL);
                }
            }

            if (useSubsizes && subsizes.Count == 0) // e.g. useSubsizes was changted from off to on
            {
                // regenerate the defauls
                if (!TryGetMinMaxDimOfSelectedDocs(documents, out var minDim))
                {
                    // Fails when no selected document could be measured, and the dialog stays
                    // open.
                    return (false, null);
                }

                // The defaults are added to the caller's set, so they are also what gets stored in
                // project.Subsizes below.
                var defaults = SubsizesEditorHelper.MakeDefaults(minDim);
                subsizes.UnionWith(defaults);
            }

            // Subsizes end up enabled only when requested and the set is non-empty.
            var isUseSubsizesForcedOn = useSubsizes && subsizes.Count > 0;

            if (isUseSubsizesForcedOn)
            {
                if (!TryGetMinMaxDimOfSelectedDocs(documents, out var minDim))
                {
                    return (false, null);
                }

                // A subsize larger than the smallest measured dimension only warns. For example,
                // subsizes {512, 2048} with a minimum of 1500 show the message, and saving
                // continues.
                if (subsizes.Max() > minDim)
                {
                    msgBoxProvider.Show(StringResources.MainFormMBSubsizeSizeWarning, StringResources.MBTitleWarning,
                        UserResponseOption.OK,
                        MessageType.INFO, MessageDefaultButton.BUTTON1);
                }
            }

            project.Subsizes.Enabled = isUseSubsizesForcedOn;

            // actual usage but not subsizesChange detection  - otherwise the minor sizes in above case will remain when 
            // subsize is used ones

            project.Subsizes.Clear();
            project.Subsizes.UnionWith(subsizes);

            project.AutoResize.Enabled = useAutoResize;
            project.AutoResize.MinSize = autoResizeValue;
            project.AnimationInfo.Enabled = useAnimation;
            project.AnimationInfo.UseGlobalPalette = useGlobalPalette;
            project.AnimationInfo.UseSymmetricCycling = symmetricCycling;
            project.AnimationInfo.GlobalPaletteFrameIndex = globalPaletteFrameNumberZeroBased;
            project.AnimationInfo.ResultType = animationResultType;

            // templates are updated with transparency flag only at photoshop's session start
            // The dlg must be active again to have any effect as the ui state is used on button ok pressed
            project.Transparent = transparency;
            // The dialog's preprocess edits reach the project only here, converted back from their
            // template form.
            project.Preprocess = Preprocess.ToProject();
            // apply other changes

            foreach (var (type, newDoc) in changedDocs)
            {
                // A null entry means the slot was cleared in the dialog, so the project's document
                // of that type is removed.
                if (newDoc != null)
                {
                    project.SetDocumentByTypeAndPath(type, newDoc.Path);
                }
                else
                {
                    project.RemoveDocumentForOrientation(type);
                }

                // Any document change, whether an addition or a removal, tells the caller the
                // template is invalid.
                templateIsInvalid = true;
            }

            // The old type is kept so that a type change can trigger the warning below.
            var projectTypeOld = project.Type;
            project.Type = projectType;

            // XOR compares the enable state at dialog open with the final state. For example,
            // subsizesWereEnabled true with isUseSubsizesForcedOn false shows the warning, and so
            // does the opposite.
            if ((projectTypeOld != project.Type) ||
                   (subsizesWereEnabled ^ isUseSubsizesForcedOn) ||
                   (isUseSubsizesForcedOn && subsizesChanged) ||
                   transparencyChanged)
            {
                msgBoxProvider.Show(StringResources.ProjectDlgMBSubsizeChanged, StringResources.MBTitleWarning,
                UserResponseOption.OK,
                MessageType.INFO, MessageDefaultButton.BUTTON1);
            }

            // Listeners are notified only when the set differed from the project's at the start,
            // even though Clear and UnionWith always ran.
            if (subsizesChanged) project.Subsizes.NotifyChanged();
            // Detector settings are written last, with one call per mask kind in the list.
            foreach (var detSettings in detectorsSettings)
            {
                project.SetDetectorSettings(detSettings.MaskKind, detSettings);
            }

            return (true, UserResponse.OK);
        }

        /// <summary>
        /// Maps a project document type to the dialog's orientation, the reverse of
        /// GetSelectedDocuments; AllInOne and any unlisted type become UNIVERSAL.
        /// </summary>
        private static DisplayedDocOrientation AsDisplayed(Document.TYPE type)
        {
            switch (type)
            {
                case Document.TYPE.Vertical: return DisplayedDocOrientation.VERTICAL;
                case Document.TYPE.Horizontal: return DisplayedDocOrientation.HORIZONTAL;
                case Document.TYPE.Square: return DisplayedDocOrientation.SQUARE;
                case Document.TYPE.Stories: return DisplayedDocOrientation.STORIES;
                default: return DisplayedDocOrientation.UNIVERSAL;
            }
        }
    }
}
