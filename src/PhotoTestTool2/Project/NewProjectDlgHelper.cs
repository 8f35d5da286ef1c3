/*
 * Checks the choices made in the new-project dialog and asks the user where to save the project
 * file. OkButtonAction drives the whole flow. It needs at least one selected document unless a new
 * PSD is used, and proposes a .pttp2 path from those documents through the ProposeProjectPath
 * overloads. It then checks or fills in the subsize set against the smallest allowed dimension,
 * opens a save dialog, and checks the chosen path for forbidden symbols. Every rejection or
 * cancellation returns an OkHandlerResult with Success false, and all messages go through the
 * injected IUserInteractionProvider.
 */
using Autofac;
using IOLib;
using Photoshop;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using SystemDialogs;

namespace PhotoTestTool2.Project {
    public class NewProjectDlgHelper : ProjectDlgHelperBase
    {
        private readonly IUserInteractionProvider userInteractionProvider;

        public NewProjectDlgHelper(TestTool tool, IUserInteractionProvider userInteractionProvider)
            : base(tool)
        {
            this.userInteractionProvider = userInteractionProvider;
        }

        /// <summary>
        /// Returns null for an empty map. With one document, its path just gets the .pttp2
        /// extension, so C:\work\frame.psd becomes C:\work\frame.pttp2. With several documents, the
        /// first entry's path goes through Ptt2Project.GetFilePathWithoutOrientationSuffix before
        /// the extension is changed. Which entry comes first follows the dictionary's enumeration
        /// order.
        /// </summary>
        private static string ProposeProjectPath(IDictionary<Xml.Document.TYPE, string> docs)
        {
            // project path is constructed from <psdpath>/../<project-name>.pttp2
            if (docs.Count == 0)
            {
                return null;
            }

            string psdPath = docs.First().Value;

            if (docs.Count == 1)
            {
                return Path.ChangeExtension(psdPath, ".pttp2");
            }

            return Path.ChangeExtension(Ptt2Project.GetFilePathWithoutOrientationSuffix(psdPath), ".pttp2");
        }

        /// <summary>
        /// Reduces the displayed-document map to plain paths so that the string overload does the
        /// work.
        /// </summary>
        private static string ProposeProjectPath(IDictionary<Xml.Document.TYPE, DisplayedDocInfo> docs)
        {
            Dictionary<Xml.Document.TYPE, string> newDictionary = docs.ToDictionary(x => x.Key, x => x.Value.Path);
            return ProposeProjectPath(newDictionary);
        }

        /// <summary>
        /// Builds the type-to-path map from the documents. ToDictionary throws ArgumentException if
        /// two documents share the same Type.
        /// </summary>
        public static string ProposeProjectPath(IEnumerable<Xml.Document> docs)
        {
            // project path is constructed from <psdpath>/../<project-name>.pttp2
            Dictionary<Xml.Document.TYPE, string> newDictionary = docs.ToDictionary(x => x.Type, x => x.Path);
            return ProposeProjectPath(newDictionary);
        }

        /// <summary>
        /// Evaluates to 1440, the largest of the three values. It is the minimum dimension assumed
        /// for a new PSD and the base for default subsizes.
        /// </summary>
        private static readonly int maxDimOfDefaultDoc = Math.Max(1440, Math.Max(810, 1080));

        public int MaxDimOfDefaultDoc => maxDimOfDefaultDoc;

        /// <summary>
        /// A new PSD has no documents to measure, so the default dimension is returned and the call
        /// succeeds. Otherwise the result comes from TryGetMinMaxDimOfSelectedDocsInternal over the
        /// given documents.
        /// </summary>
        public bool TryGetMinMaxDimOfSelectedDocs(IEnumerable<DisplayedDocInfo> documents, bool useNewPSD, out int minDim)
        {
            if (useNewPSD)
            {

                minDim = maxDimOfDefaultDoc;
                return true;
            }
            return TryGetMinMaxDimOfSelectedDocsInternal(documents, out minDim);
        }

        public class DialogContent
        {
            public IEnumerable<DisplayedDocInfo> Documents { get; set; } = [];
            public bool UseNewPSD { get; set; }
            public bool UseSubsizes { get; set; }
            public ISet<int> Subsizes { get; set; } = new HashSet<int>();
        }

        /// <summary>
        /// Path is filled in only when Success is set to true.
        /// </summary>
        public class OkHandlerResult
        {
            public bool Success { get; set; } = false;

            public string Path { get; set; } = string.Empty;
            public ISet<int> Subsizes { get; set; } = new HashSet<int>();



        }


        public OkHandlerResult OkButtonAction(DialogContent projectOptions)
        {

            // The subsizes are copied into a new set, so later changes to the result never alter
            // the caller's set.
            OkHandlerResult result = new OkHandlerResult() { Success = false, Subsizes = new HashSet<int>(projectOptions.Subsizes) };

            string? initialProjectPath = null;
            if (!projectOptions.UseNewPSD)
            {
                IDictionary<Xml.Document.TYPE, DisplayedDocInfo> docs = GetSelectedDocuments(projectOptions.Documents);

                if (docs.Count == 0)
                {
                    string errorMsg = StringResources.ProjectDlgMBSelectOrientationDoc;
                    userInteractionProvider.Show(errorMsg, StringResources.MBTitleError, UserResponseOption.OK, MessageType.ERROR);
                    return result;
                }

                initialProjectPath = ProposeProjectPath(docs);
            }

            if (projectOptions.UseSubsizes)
            {


                if (projectOptions.Subsizes.Count > 0)
                {
                    // If the dimension cannot be determined, the action stops with Success false
                    // and shows no message of its own.
                    if (!TryGetMinMaxDimOfSelectedDocs(projectOptions.Documents, projectOptions.UseNewPSD, out int minAllowedSize))
                    {
                        return result;
                    }

                    int maxSubsize = projectOptions.Subsizes.Max();
                    // A subsize larger than the smallest document dimension only raises a warning,
                    // and the flow continues. For example, a smallest dimension of 1080 with a
                    // largest subsize of 1440 triggers it.
                    if (maxSubsize > minAllowedSize)
                    {
                        string warningMsg = StringResources.MainFormMBSubsizeSizeWarning;
                        userInteractionProvider.Show(warningMsg, StringResources.MBTitleWarning, UserResponseOption.OK, MessageType.WARNING);
                    }
                }
                else
                {


                    // No subsizes were chosen, so defaults derived from 1440 are used. The input
                    // set is empty here, so the result holds only those defaults.
                    IEnumerable<int> defaultSizes = SubsizesEditorHelper.MakeDefaults(MaxDimOfDefaultDoc);
                    result.Subsizes = new HashSet<int>(projectOptions.Subsizes);
                    result.Subsizes.UnionWith(defaultSizes);
                }

            }

            // Without a proposed path, the dialog opens with no initial folder or name but still
            // defaults to the .pttp2 extension.
            string? dir = null, filename = null, extension = ".pttp2";
            if (!string.IsNullOrEmpty(initialProjectPath))
            {
                dir = Path.GetDirectoryName(initialProjectPath);
                filename = Path.GetFileName(initialProjectPath);
                extension = Path.GetExtension(initialProjectPath);
            }

            SelectFileToWriteOptions selectFileOpts = new(
                initialDirectory: dir,
                initialFileName: filename,
                defaultExtension: extension,
                filter: "Photo Test Tool Projects | *.pttp2");

            // Если заводим проект от нового PSD, то проверяем введённый путь на наличие запрещённых символов
            if (projectOptions.UseNewPSD)
            {
                // Only the file-name part of the first chosen path is checked. A failure returns
                // false with a message listing the forbidden symbols.
                selectFileOpts.ValidatePath = static (_, paths, out errorMessage) =>
                {
                    errorMessage = null;
                    string pathToPsdFile = paths[0];
                    string? psdFileName = Path.GetFileName(pathToPsdFile);
                    if (FilePathUtils.PathContainsForbiddenSymbols(psdFileName))
                    {
                        errorMessage = string.Format(StringResources.NewPsdPathContainsForbiddenSymbols, FilePathUtils.ForbiddenSymbolsStr);
                        return false;
                    }
                    return true;
                };
            }

            string? projectPath = userInteractionProvider.SelectFileToWrite(selectFileOpts);

            // A null path ends the action quietly, while a blank path below shows an error first.
            if (projectPath is null)
            {
                return result;
            }

            if (string.IsNullOrWhiteSpace(projectPath))
            {
                userInteractionProvider.Show(StringResources.ProjectDlgMBInvalidFilePath);
                return result;
            }

            if (!projectOptions.UseNewPSD)
            {
                // Each selected document's path is checked relative to the chosen project path,
                // and every offending document is named in a single error message.
                List<DisplayedDocInfo> problemDocs = GetSelectedDocuments(projectOptions.Documents).Values.Where(doc => FilePathUtils.PathContainsForbiddenSymbolsRelative(doc.Path, projectPath)).ToList();

                if (problemDocs.Any() == true)
                {
                    string problemDocNames = String.Join(", ", problemDocs.Select(x => x.Name));
                    string messageContent = string.Format(StringResources.ProjectFromPsdPathContainsForbiddenSymbols, FilePathUtils.ForbiddenSymbolsStr, problemDocNames);
                    userInteractionProvider.Show(messageContent, StringResources.MBTitleError, UserResponseOption.OK, MessageType.ERROR);
                    return result;
                }
            }

            result.Path = projectPath;
            result.Success = true;

            return result;
        }

    }
}
