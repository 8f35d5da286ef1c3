/*
 * Packs a template project into one ZIP: a nested resources archive (previews, template XML,
 * metadata, used resource files and subsize copies) and a second archive holding copied PSDs with
 * a re-pointed project file. The public ZipExporter keeps the user-interaction provider and
 * processing service and builds a fresh ZipExporterImpl per call, so template and project are
 * bound only for that export. The interactive overload gathers a preview file and a target path
 * through dialogs and then calls the path-based overload, which does the work. Every file added to
 * the nested archive is also written into the outer archive under '1080 size/<name>/', so the
 * outer ZIP carries both a packed and an unpacked copy.
 */
using System.IO.Compression;
using System.Text;
using Clipper2Lib;
using IOLib;
using PhotoTestTool2.Project;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.Xml;
using static PhotoTestTool2.Project.Xml.Document;
using PhotoTestTool2.Properties;
using PhotoTestTool2.Xml;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using StringResources = PhotoTestTool2.Properties.StringResources;

namespace PhotoTestTool2.Core;

public class ZipExporter
{
    /// <summary>
    /// Binds one template and project to the shared services for a single export; each argument is
    /// checked for null in the field initialisers, so construction fails at once with
    /// ArgumentNullException.
    /// </summary>
    private class ZipExporterImpl(TemplateExport.TemplateInfo template, Project.Ptt2Project project, SystemDialogs.IUserInteractionProvider userInteractionProvider, UIAwareProcessing processing)
    {
        private readonly TemplateExport.TemplateInfo template = template ?? throw new ArgumentNullException(nameof(template));
        private readonly Project.Ptt2Project project = project ?? throw new ArgumentNullException(nameof(project));
        private readonly SystemDialogs.IUserInteractionProvider userInteractionProvider = userInteractionProvider ?? throw new ArgumentNullException(nameof(userInteractionProvider));
        private readonly UIAwareProcessing processing = processing ?? throw new ArgumentNullException(nameof(processing));

        /// <summary>
        /// This method show dialogs and manipulate UI.
        /// It should not be called from batch UI.
        /// </summary>
        /// <param name="previewGeneration"></param>
        public void ExportTemplateToZip(PreviewGeneration previewGeneration)
        {
            // Stays null unless the user picks a preview file, because the path overload requires
            // it only for FromFile.
            string? previewPath = null;
            if (previewGeneration == PreviewGeneration.FromFile)
            {
                var imageExtensions = new[] {
                    "jpg", "jpeg", "jpe", "jfif",
                    "png"};
                var animationExtensions = new[] { "gif" };
                // GIF is offered only for animated projects, so static projects can pick only JPEG
                // or PNG files.
                var filter = project.IsAnimated ? imageExtensions.Concat(animationExtensions) : imageExtensions;
                var previewOpenOptions = new SystemDialogs.SelectFileToReadOptions
                {
                    Title = StringResources.MainFormMenuItemExportAsZipWithPreviewFileDialogTitle,
                    MultiSelect = false,
                };
                previewOpenOptions.SetFilter(filter);
                var selectedFiles = userInteractionProvider.SelectFileToRead(previewOpenOptions);
                // A null result means the file dialog was cancelled, and the export ends quietly
                // with nothing written.
                if (selectedFiles == null)
                {
                    return;
                }
                // MultiSelect is false, so only the first selection is used.
                previewPath = selectedFiles[0];
            }

            try
            {
                var defaultOutFolder = project.GetExistingResultsPath();
                try
                {
                    // If the results folder cannot be created, the save dialog gets an empty
                    // default folder instead of failing the export.
                    Directory.CreateDirectory(defaultOutFolder);
                }
                catch { defaultOutFolder = string.Empty; }
                var pathValidator = new PhotoTestTool2.ForbiddenSymbolsFileNameValidator();
                // Proposes '<project name>.zip' in the results folder; ValidatePath rejects paths
                // that contain forbidden file-name symbols.
                SystemDialogs.SelectFileToWriteOptions ops = new(defaultOutFolder, project.Name, "zip", "ZIP files (*.zip)|*.zip|All files (*.*)|*.*")
                {
                    ValidatePath = pathValidator.PathContainsForbiddenSymbols
                };
                string? path = userInteractionProvider.SelectFileToWrite(ops);
                if (path == null)
                {
                    return;
                }

                // Explorer opens only on success; a false return means a user-supplied preview
                // failed, and that failure has already shown its own message.
                if (ExportTemplateToZip(path, previewGeneration, previewPath))
                {
                    userInteractionProvider.ShowInExplorer(path);
                }
            }
            catch (Exception exc)
            {
                // Any exception from path selection or the export itself is shown as an error
                // message box instead of propagating to the caller.
                userInteractionProvider.Show(exc.Message, StringResources.MBTitleError, SystemDialogs.UserResponseOption.OK, SystemDialogs.MessageType.Error);
            }
        }

        /// <summary>
        /// This method safe for batch UI
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="previewGeneration"></param>
        /// <param name="previewPath"></param>
        /// <returns></returns>
        public bool ExportTemplateToZip(string filename, PreviewGeneration previewGeneration, string? previewPath = null)
        {
            //"1080 size/hearts-01.zip"
            string subFolderFor1080 = Path.Combine("1080 size", Path.GetFileNameWithoutExtension(filename));
            //"PSD resources/hearts-01.zip"
            string subFolderForPsd = Path.Combine("PSD resources", Path.GetFileNameWithoutExtension(filename));
            // Any existing target is removed first, because ZipFile.Open in Create mode refuses to
            // overwrite an existing file.
            filename.DeleteFile();
            // Previews and the copied project go into a randomly named scratch folder under the
            // project's data path, which is deleted once the export succeeds.
            string tempFolder = Path.Combine(project.DataBasePath, Path.GetRandomFileName());
            Directory.CreateDirectory(tempFolder);

            using (var rootZip = ZipFile.Open(filename, ZipArchiveMode.Create, Encoding.UTF8))
            {
                // The nested archive is built in a temp file so it can be finished and then
                // streamed into the outer archive. GetTempFileName already creates that file,
                // hence OpenOrCreate.
                var tempZipInArchiveFileName = Path.GetTempFileName();
                using (var zipInArchiveFileStream = new FileStream(tempZipInArchiveFileName, new FileStreamOptions()
                {
                    Access = FileAccess.ReadWrite,
                    // cleanup of temp file (after zipFile will die)
                    Options = FileOptions.DeleteOnClose,
                    Mode = FileMode.OpenOrCreate,
                }))
                {
                    // leaveOpen is true, so disposing the nested archive writes its central
                    // directory but keeps the temp stream open for the copy below.
                    using (var resourcesZip = new ZipArchive(zipInArchiveFileStream, ZipArchiveMode.Create, true, Encoding.UTF8))
                    {
                        // A preview failure stops the export before any PSD or resource work; the
                        // outer archive is still closed by its using block.
                        if (!GeneratePreviews(previewGeneration, previewPath, tempFolder, rootZip, resourcesZip, subFolderFor1080))
                        {
                            return false;
                        }

                        // The copied project returned here is owned by this method, and the
                        // finally below disposes it even if resource generation throws.
                        var newPrj = GeneratePsdPart(filename, tempFolder, rootZip, subFolderForPsd);

                        try
                        {
                            GenerateResources(newPrj, rootZip, resourcesZip, subFolderFor1080);
                        }
                        finally
                        {
                            newPrj?.Dispose();
                        }
                    }

                    // Runs only after the nested archive's using block has ended, so the temp file
                    // already holds a complete ZIP; the seek is needed because writing left the
                    // stream at its end.
                    var zipEntry = rootZip.CreateEntry(FixEntryName(subFolderFor1080 + ".zip"));//"1080 size/hearts-01.zip"
                    using var stream = zipEntry.Open();
                    zipInArchiveFileStream.Seek(0, SeekOrigin.Begin);
                    zipInArchiveFileStream.CopyTo(stream);
                }
            }

            // Reached only on success, and removes the scratch folder with everything in it.
            Directory.Delete(tempFolder, true);
            return true;
        }

        /// <summary>
        /// Generates the template XML from the original project's resources path and the metadata
        /// with the copied project as well. It then adds every used file, the XML, the metadata
        /// and, when animated, the animation template under 'resources', in both archives.
        /// </summary>
        private void GenerateResources(Project.Ptt2Project newPrj, ZipArchive rootZip, ZipArchive resourcesZip, string resFolder)
        {
            var tempResult = TemplateResourcesGenerator.GenerateTemplateXML(project.ResourcesPath, project, template);
            TemplateResourcesGenerator.GenerateTemplateMetadata(newPrj, template, tempResult, project.ResourcesPath);
            AddFiles(tempResult.UsedFilePaths, @"resources", rootZip, resourcesZip, resFolder);
            AddFile(tempResult.InserttemplateXmlPath, @"resources", rootZip, resourcesZip, resFolder);
            AddFile(tempResult.MetaDataPath, @"resources", rootZip, resourcesZip, resFolder);
            if (project.IsAnimated)
            {
                AddFile(tempResult.AnimationTemplatePath, @"resources", rootZip, resourcesZip, resFolder);
            }


            //support for LR subsizes starts here
            foreach (int subsize in template.Subsizes)
            {
                // For each subsize, files with the same names as the used files are read from that
                // subsize's folder under the resources path and stored under 'resources/<folder>'.
                // For example, a used 'bg.png' with folder F becomes 'resources/F/bg.png', and
                // each such file must exist because AddFile opens it.
                string folderName = Subsizes.FolderName(subsize);
                AddFiles(from file in tempResult.UsedFilePaths
                         select Path.Combine(project.ResourcesPath, folderName, Path.GetFileName(file)), Path.Combine("resources", folderName), rootZip, resourcesZip, resFolder);
            }
            //support for LR subsizes ends here
        }

        /// <summary>
        /// Copies the project's PSDs and saves a copy of the project as '&lt;zip name&gt;.pttp2' in
        /// the scratch folder. It re-points that copy's documents to the copied PSDs, zips the PSDs
        /// and project together and adds that ZIP to the outer archive. The copied project is
        /// returned still open, and the caller must dispose it.
        /// </summary>
        private Project.Ptt2Project GeneratePsdPart(string filename, string tempFolder, ZipArchive rootZip, string psdFolder)
        {
            Project.Ptt2Project newPrj = null;
            try
            {
                // For example, a target named hearts-01.zip gives hearts-01.pttp2 inside the
                // scratch folder.
                string tempPttp2File = Path.Combine(tempFolder, Path.GetFileName(Path.ChangeExtension(filename, ".pttp2")));

                var newPsdFiles = new PhotoTestTool2.Project.ProjectPsdCopier(userInteractionProvider).CopyProjectPSDFiles(project, tempPttp2File);

                using (var stream = File.Create(tempPttp2File))
                {
                    // The original project is serialised to the temp file and reopened, so the
                    // path changes below go to the copy and never to the original.
                    project.Save(stream);
                }
                newPrj = Ptt2Project.Open(tempPttp2File);
                // Each copied document type is re-pointed to its new file before saving, so the
                // packed project file names the copied PSDs.
                foreach (var (type, fullFileName) in newPsdFiles)
                {
                    newPrj.ChangeDocumentPath(type, fullFileName);
                }
                newPrj.Save();

                var zipfile = Path.ChangeExtension(tempPttp2File, "zip");
                using (var zip = ZipFile.Open(zipfile, ZipArchiveMode.Create, Encoding.UTF8))
                {
                    foreach (string newPsdFile in newPsdFiles.Values) //*.psd/*.pttp2 в корень архива
                    {
                        zip.CreateEntryFromFile(newPsdFile, Path.GetFileName(newPsdFile));
                    }

                    zip.CreateEntryFromFile(tempPttp2File, Path.GetFileName(tempPttp2File)); //*.psd/*.pttp2 в корень архива
                }
                // For hearts-01.zip and psdFolder 'PSD resources/hearts-01', the entry name is
                // 'PSD resources/hearts-01/hearts-01.zip'.
                rootZip.CreateEntryFromFile(zipfile, FixEntryName(Path.Combine(psdFolder, Path.GetFileName(zipfile))));
                return newPrj;
            }
            catch 
            {
                // On failure the half-built project is disposed before rethrowing, because the
                // caller never receives it.
                if (newPrj != null)
                {
                    newPrj.Dispose();
                }
                throw;
            }
        }

        /// <summary>
        /// Adds preview images at the nested archive's root (and the matching outer folder)
        /// according to the mode. Returns false only for FromFile when the image cannot be
        /// processed, after showing an error and deleting the scratch folder; other modes return
        /// true or throw.
        /// </summary>
        bool GeneratePreviews(PreviewGeneration previewGeneration, string previewPath, string tempFolder, ZipArchive rootZip, ZipArchive resourcesZip, string resFolder)
        {
            switch (previewGeneration)
            {
                case PreviewGeneration.Default:
                    var previewSrcPath = FileResourcesPathResolver.Resolve("Data", "previewSrc.jpg");
                    var genPreviewTmp = GeneratePreview(previewSrcPath, tempFolder);
                    // A null list means preview generation failed in any way; the user is warned,
                    // stub previews are used instead and the export continues.
                    if (genPreviewTmp != null)
                    {
                        AddFiles(genPreviewTmp, @"", rootZip, resourcesZip, resFolder);
                    }
                    else
                    {
                        userInteractionProvider.Show(StringResources.TestTool_ExportTemplateToZip_PreviewFaildWarning, StringResources.MBTitleWarning, SystemDialogs.UserResponseOption.OK, SystemDialogs.MessageType.Warning);
                        AddStubsPreviews(rootZip, resourcesZip, resFolder);
                    }
                    break;
                case PreviewGeneration.Stubs:
                    AddStubsPreviews(rootZip, resourcesZip, resFolder);
                    break;
                case PreviewGeneration.FromFile:
                    // This check sits outside the try, so a missing path throws to the caller
                    // instead of being shown as an invalid-image message.
                    ArgumentNullException.ThrowIfNull(previewPath);
                    try
                    {
                        var resizedPreviews = ResizePreviews(previewPath, tempFolder, false);
                        if (project.IsAnimated)
                        {
                            // Animated projects also get GIF previews resized from the same file,
                            // in addition to the JPEGs.
                            resizedPreviews.AddRange(ResizePreviews(previewPath, tempFolder, true));
                        }
                        AddFiles(resizedPreviews, @"", rootZip, resourcesZip, resFolder);
                    }
                    catch (Exception exc)
                    {
                        // https://github.com/SixLabors/ImageSharp/issues/1218
                        string msg = $"{StringResources.MainFormMenuItemExportAsZipWithPreviewFromFileInvalidImage}\n{exc.Message}";
                        userInteractionProvider.Show(msg, StringResources.MBTitleError, SystemDialogs.UserResponseOption.OK, SystemDialogs.MessageType.Error);
                        // The scratch folder is deleted here because the caller returns at once
                        // without cleaning it up.
                        Directory.Delete(tempFolder, true);
                        return false;
                    }
                    break;
                default:
                    // Generate and UseStubs share values with Default and Stubs, so only truly
                    // unknown values reach this throw.
                    throw new ArgumentOutOfRangeException(nameof(previewGeneration));
            }
            return true;
        }

        /// <summary>
        /// Adds every .jpg from the bundled stub folder, plus every .gif for animated projects, so
        /// the stub file names decide which preview entries the archive gets.
        /// </summary>
        void AddStubsPreviews(ZipArchive rootZip, ZipArchive resourcesZip, string resFolder)
        {
            var previewStubsPath = FileResourcesPathResolver.Resolve("Data", "previewsStubs");
            AddFiles(Directory.GetFiles(previewStubsPath, "*.jpg"), @"", rootZip, resourcesZip, resFolder);
            if (project.IsAnimated)
            {
                AddFiles(Directory.GetFiles(previewStubsPath, "*.gif"), @"", rootZip, resourcesZip, resFolder);
            }
        }

        /// <summary>
        /// Returns one square preview per size (84, 120, 168, 500), in that order, all written to
        /// the scratch folder. BoxPad with a centred white pad keeps the aspect ratio: a 1000×500
        /// source at size 120 becomes a 120×60 picture centred on a 120×120 white square. JPEG and
        /// GIF runs do not overwrite each other because only their extensions differ.
        /// </summary>
        static List<string> ResizePreviews(string src, string tempFolder, bool isAnimated)
        {
            const int basicPreviewSize = 84; // Basic preview size = 84px
            List<int> previewSizes = [basicPreviewSize, 120, 168, 500];
            string extension = isAnimated ? ".gif" : ".jpg";

            List<string> fileNames = new();
            using (var image = SixLabors.ImageSharp.Image.Load<Rgba32>(src))
            {
                foreach (int size in previewSizes)
                {
                    using (var imageResized = image.Clone(x => x.Resize(new ResizeOptions
                                  {
                                      Size = new SixLabors.ImageSharp.Size(size, size),
                                      Mode = ResizeMode.BoxPad,
                                      PadColor = Color.White,
                                      Position = AnchorPositionMode.Center
                                  }
                        )))
                    {
                        //preview.jpg – 84px
                        //preview120.jpg – 120px
                        //preview168.jpg – 168 px
                        //preview500.jpg – 500px
                        var prevName = "preview";
                        // Only the basic size leaves out its number, which still keeps the four
                        // names distinct.
                        if (size != basicPreviewSize)
                        {
                            prevName += size.ToString();
                        }
                        prevName += extension;
                        var fileName = Path.Combine(tempFolder, prevName);

                        // ImageSharp picks the encoder from the file extension, so '.gif' or
                        // '.jpg' decides the saved format.
                        imageResized.Save(fileName);
                        fileNames.Add(fileName);
                    }
                }
            }

            return fileNames;
        }

        /// <summary>
        /// Renders a preview by running the template on the bundled source photo through the
        /// processing service, then resizes the result. Returns null if BeforeProcessing declines
        /// or any step throws, because every exception is swallowed here; GeneratePreviews treats
        /// null as failure.
        /// </summary>
        List<string>? GeneratePreview(string previewSrcPath, string tempFolder)
        {
            try
            {
                CollageMethod ops = new CollageMethod { Animation = false };
                string[] files = [previewSrcPath];

                var cancellationToken = CancellationToken.None;

                // When this returns false, nothing is rendered and control falls through to return
                // null.
                if (processing.BeforeProcessing(template, project, cancellationToken))
                {
                    string? resultAnimatedPreview = null;
                    // .Result blocks until processing ends, so this method stays synchronous and
                    // runs with no cancellation.
                    var result = processing.ProcessImagesAsync(ops, files, ResultFormat.None, cancellationToken).Result;
                    string resultPreview = result.ResultPath;
                    // A missing output file is turned into an exception so the catch below maps it
                    // to null like any other failure.
                    if (!File.Exists(resultPreview))
                    {
                        throw new Exception($"No preview generated?:{resultPreview ?? "null"}");
                    }

                    if (project.IsAnimated)
                    {
                        // The same options object is switched to animation for the second, GIF
                        // render; the JPEG result path has already been read.
                        ops.Animation = true;
                        resultAnimatedPreview = (string)processing.ProcessImagesAsync(ops, files, ResultFormat.Gif, cancellationToken).Result;
                        if (!File.Exists(resultAnimatedPreview))
                        {
                            throw new Exception($"No animated preview generated?:{resultAnimatedPreview ?? "null"}");
                        }
                    }

                    // В 1080 size должны быть превью от 84px(basic) до 500px
                    // preview.jpg – 84px
                    // preview120.jpg – 120px
                    // preview168.jpg – 168 px
                    // preview500.jpg – 500px
                    var fileNames = ResizePreviews(resultPreview, tempFolder, false);
                    if (project.IsAnimated)
                    {
                        // аналогично, если анимация - нужны дополнительные "анимированные" превью
                        // preview.gif
                        // preview120.gif
                        // preview168.gif
                        // preview500.gif
                        var fileNamesAnimated = ResizePreviews(resultAnimatedPreview, tempFolder, true);
                        fileNames.AddRange(fileNamesAnimated);
                    }

                    return fileNames;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        static void AddDirectory(string directoryName, string directoryPathInArchive, ZipArchive rootZip, ZipArchive internalZip, string rootPathPrefix)
        {
            string[] array = Directory.EnumerateFiles(directoryName, "*.*", SearchOption.AllDirectories).ToArray();
            foreach (string text in array)
            {
                string relativeTargetFile = Path.GetRelativePath(directoryName, text);
                internalZip.CreateEntryFromFile(text, FixEntryName(Path.Combine(directoryPathInArchive, relativeTargetFile)));
                rootZip.CreateEntryFromFile(text, FixEntryName(Path.Combine(rootPathPrefix, directoryPathInArchive, relativeTargetFile)));
            }
        }

        /// <summary>
        /// Calls AddFile for each name in order, and an empty sequence adds nothing.
        /// </summary>
        static void AddFiles(IEnumerable<string> fileNames, string directoryPathInArchive, ZipArchive rootZip, ZipArchive internalZip, string rootPathPrefix)
        {
            foreach (string fileName in fileNames)
            {
                AddFile(fileName, directoryPathInArchive, rootZip, internalZip, rootPathPrefix);
            }
        }

        static void AddFile(string fileName, string directoryPathInArchive, ZipArchive rootZip, ZipArchive internalZip, string rootPathPrefix)
        {
            using var internalStream = internalZip.CreateEntry(FixEntryName(Path.Combine(directoryPathInArchive, Path.GetFileName(fileName)))).Open();
            using var targetFileStream = File.OpenRead(fileName);
            using var rootStream = rootZip.CreateEntry(FixEntryName(Path.Combine(rootPathPrefix, directoryPathInArchive, Path.GetFileName(fileName)))).Open();

            targetFileStream.Seek(0, SeekOrigin.Begin);
            targetFileStream.CopyTo(internalStream);

            // The rewind is needed because the first copy left the source stream at its end, and
            // without it the outer entry would be empty.
            targetFileStream.Seek(0, SeekOrigin.Begin);
            targetFileStream.CopyTo(rootStream);
        }
    }

    /// <summary>
    /// Generate and UseStubs are aliases with the same values as Default and Stubs, so they take
    /// the same switch cases.
    /// </summary>
    public enum PreviewGeneration
    {
        Default, // uses static previewSrc.jpg
        Stubs,   // uses regular stub previews
        FromFile, // uses previewPath file selected by user (we insert previewPath in ExportTemplateToZip method manually, it's not a standard path)

        // The application menu's names
        Generate = Default,
        UseStubs = Stubs
    }
    private delegate string EntryNameFixerDelegate(string entryName);

    /// <summary>
    /// Chosen once per process: on Windows Path.Combine joins with backslashes, which are replaced
    /// with '/' so entry names use the ZIP separator. Elsewhere names pass through unchanged, so
    /// '1080 size\hearts-01.zip' becomes '1080 size/hearts-01.zip' only on Windows.
    /// </summary>
    private static readonly EntryNameFixerDelegate FixEntryName = OperatingSystem.IsWindows() ? static entryName => entryName.Replace('\\', '/') : static entryName => entryName;

    private readonly SystemDialogs.IUserInteractionProvider userInteractionProvider;
    private readonly UIAwareProcessing processing;

    public ZipExporter(SystemDialogs.IUserInteractionProvider userInteractionProvider, UIAwareProcessing processing)
    {
        ArgumentNullException.ThrowIfNull(userInteractionProvider);
        ArgumentNullException.ThrowIfNull(processing);
        this.userInteractionProvider = userInteractionProvider;
        this.processing = processing;
    }

    /// <summary>
    /// This method need to be called from UI, after setting template for workDocument, 
    /// and need dialogs disaplyed;
    /// Not suitable for batch work
    /// </summary>
    /// <param name="previewGeneration">PreviewGeneration.Default preview is aligned left-up corner </param>
    public void ExportTemplateToZip(TemplateExport.TemplateInfo template, Project.Ptt2Project project, PreviewGeneration previewGeneration)
    {
        ZipExporterImpl impl = new ZipExporterImpl(template, project, userInteractionProvider, processing);
        impl.ExportTemplateToZip(previewGeneration);
    }

    /// <summary>
    /// This method safe for batch UI
    /// </summary>
    /// <param name="filename"></param>
    /// <param name="previewGeneration"></param>
    /// <param name="previewPath"></param>
    /// <returns></returns>
    public bool ExportTemplateToZip(TemplateExport.TemplateInfo template, Project.Ptt2Project project, string zipFilename, PreviewGeneration previewGeneration, string previewPath = null)
    {
        // Returns false only when a user-supplied preview cannot be processed; other failures
        // propagate as exceptions.
        ZipExporterImpl impl = new ZipExporterImpl(template, project, userInteractionProvider, processing);
        return impl.ExportTemplateToZip(zipFilename, previewGeneration, previewPath);
    }
}
