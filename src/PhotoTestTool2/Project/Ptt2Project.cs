using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using SysLib;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Xml;
using System.Linq;
using IOLib;
using System.Collections.Immutable;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Project
{
    /// <summary>
    /// Represents PhotoTestTool2 project, which consists of photoshop documents,
    /// global project setting, integration settings and everything necessary to
    /// run project even on another machine (included resources embed into project,
    /// and integration settings).
    /// </summary>
    public class Ptt2Project : INotifyPropertyChanged, IDetectorVersionProvider
                                                     , IDisposable
    {
        /// <summary>An file extension for project files</summary>
        public const string EXTENSION = ".pttp2";

        /// <summary>Current version of project file format.</summary>
        /// <remarks>
        /// Note that all deserialized project must have this version
        /// set after deserialization.
        /// </remarks>
        public const int FORMAT_VERSION = 70;

        private string resultsPath;
        
        /// <summary><c>true</c> if object has been disposed; otherwise - <c>false</c></summary>
        private bool disposedValue;

        private readonly ProjectData data;

        /// <see cref="ProjectData.Subsizes"/>
        public Subsizes Subsizes
        {
            get { return data.Subsizes; }
        }

        /// <see cref="ProjectData.Preprocess"/>
        public PreProcessDto Preprocess
        {
            get
            {
                // Built anew on every read, so the caller must assign a changed DTO back to
                // persist it.
                return new(
                    data.Preprocess.LackingImagesStrategy,
                    #pragma warning disable CS0618
                    data.Preprocess.Rules.Select(x => new TemplateExport.InImage(x)).ToImmutableList()
                    #pragma warning restore CS0618
                );
            }
            set
            {
                data.Preprocess.LackingImagesStrategy = value.LackingImagesStrategy;

                // Rules are replaced as a whole, never merged with the existing ones.
                data.Preprocess.Rules.Clear();
                foreach (var rule in value.Rules.Select(x => x.ToXmlModel()))
                    data.Preprocess.Rules.Add(rule);
            }
        }

        /// <see cref="ProjectData.AutoResize"/>
        public AutoResize AutoResize
        {
            get { return data.AutoResize; }
        }

        /// <see cref="ProjectData.NoMetaSettings"/>
        public IReadOnlyCollection<NoMetaSettings> NoMetaSettings {
            get
            {
                // Returns fresh wrapper objects. Changing them has no effect until the collection
                // is assigned back.
                return data.NoMetaSettings
                    .Select(x => new NoMetaSettings(x))
                    .ToList();
            }
            set
            {
                // A null value clears all settings instead of throwing.
                if (value == null)
                {
                    data.NoMetaSettings.Clear();
                    return;
                }

                // Both sides are ordered by ImageIndex, so the same settings in a different order
                // count as unchanged and nothing is rewritten.
                var currentOrdered = NoMetaSettings.OrderBy(x => x.ImageIndex);
                var newOrdered = value.OrderBy(x => x.ImageIndex);

                if (currentOrdered.SequenceEqual(newOrdered, TemplateExport.NoMetaSettings.Comparer))
                    return;

                data.NoMetaSettings.Clear();
                // Items are stored in the order given, not in the sorted order used for the
                // comparison.
                foreach (var item in value)
                    data.NoMetaSettings.Add(item.ToXmlModel());
            }
        }

        /// <see cref="ProjectData.AnimationInfo"/>
        public AnimationInfo AnimationInfo
        {
            get { return data.AnimationInfo; }
        }

        /// <see cref="ProjectData.Transparent"/>
        public bool Transparent
        {
            get { return data.Transparent; }
            set { data.Transparent = value; }
        }

        /// <summary>Occurs when a property value changes</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets project name without extension</summary>
        public string Name { get; private set; }

        /// <summary>Gets project file name including extension</summary>
        public string FileName { get { return Name + EXTENSION; } }

        /// <summary>Gets project base directory path</summary>
        public string BasePath { get; private set; }

        /// <summary>Gets or sets project file path</summary>
        public string FilePath
        {
            get { return Path.Combine(BasePath, FileName); }
            protected set
            {
                BasePath = Path.GetDirectoryName(value);
                Name = Path.GetFileNameWithoutExtension(value);

                // An absolute results path stored in the data is kept as it is. Otherwise the
                // default results folder is used, stored relative to the new BasePath.
                if (FilePathUtils.IsValidPath(data.ResultsPath))
                    // Use absolute path as "as is"
                    resultsPath = data.ResultsPath;
                else
                    resultsPath = GetRelativePath(DefaultResultsPath, BasePath);

                // Documents resolve their relative XmlPath against BasePath, so each one must
                // follow the new location.
                foreach (var d in data.EnumerateDocuments())
                    d.__BasePath = BasePath;
                
                OnPropertyChanged(nameof(FilePath));
            }
        }

        /// <summary>Gets the path of the data base path</summary>
        public string DataBasePath
        {
            // For BasePath "C:\p" and Name "x", this gives "C:\p\x.pttp2_resources". ResourcesPath
            // is then "C:\p\x.pttp2_resources\resources" and the default results folder is
            // "...\results".
            get { return Path.Combine(BasePath, FileName + "_resources"); }
        }

        /// <summary>Gets the path resources base path</summary>
        public string ResourcesPath
        {
            get { return Path.Combine(DataBasePath, "resources"); }
        }

        /// <summary>Gets or sets base path for results</summary>
        public string ResultsPath
        {
            get
            {
                // resultsPath is normally relative to BasePath. If it is rooted, Path.Combine
                // returns it unchanged.
                return Path.GetFullPath(Path.Combine(BasePath, resultsPath));
            }
            set
            {
                string computedResultsPath = GetRelativePath(value, BasePath);
                // Paths are compared case-insensitively, so a value differing only in letter case
                // raises no change event and does not mark the project dirty.
                if (String.Compare(resultsPath, computedResultsPath, true) == 0)
                    return;

                resultsPath = computedResultsPath;
                data.ResultsPath = resultsPath;
                OnPropertyChanged(nameof(ResultsPath));
            }
        }

        /// <summary>
        /// Returns the default project's results path.
        /// </summary>
        public string DefaultResultsPath
        {
            get { return Path.Combine(DataBasePath, "results"); }
        }

        public string GetExistingResultsPath()
        {
            // Falls back to the default folder when the configured one is missing. The default
            // folder itself is not checked.
            return Directory.Exists(ResultsPath) ? ResultsPath : DefaultResultsPath;
        }

        /// <summary>
        /// Determines whether this instance describes a temporary project
        /// </summary>
        public bool IsTemporary { get; private set; }

        /// <summary>
        /// Determines whether the project has no any documents associated with it.
        /// </summary>
        public bool IsEmpty
        {
            get { return data.IsEmpty; }
        }

        /// <summary>
        /// Determines whether the project use animation
        /// </summary>
        public bool IsAnimated { get { return AnimationInfo.Enabled; } }

        /// <summary>
        /// Gets the number of documents contained in the project.
        /// </summary>
        public int DocumentsCount
        {
            get { return data.DocumentsCount; }
        }

        public ProjectType Type
        {
            get { return data.Type; }
            set { data.Type = value; }
        }

        /// <summary>
        /// Determines whether the project has been updated since last save
        /// </summary>
        public bool HasUnsavedChanges { get; private set; }

        protected Ptt2Project(string filePath, ProjectData data)
        {
            this.data = data;

            // PropertyChanged fires here before SelfPropertyChanged is subscribed, so a newly
            // built project starts with HasUnsavedChanges false. Data events raised before the
            // next line are not forwarded.
            FilePath = filePath;
            this.data.PropertyChanged += data_PropertyChanged;
            PropertyChanged += SelfPropertyChanged;
        }

        /// <summary>
        /// Save the project to the specified file.
        /// </summary>
        ///
        /// <param name="filePath">Path of file to save project to.</param>
        public void SaveAs(string filePath)
        {
            if (filePath == null)
                throw new ArgumentNullException(nameof(filePath));

            // A non-temporary project saved to its own path only needs a plain save. Resources
            // stay where they are.
            if (!IsTemporary && FilePathUtils.ComparePaths(filePath, FilePath))
            {
                Save();
                return;
            }

            // Captured before FilePath changes, because ResourcesPath is derived from the current
            // FilePath.
            var oldResourcesPath = ResourcesPath;

            // Changing FilePath raises PropertyChanged, which sets HasUnsavedChanges. The Save
            // below must come after it to reset the flag.
            FilePath = filePath;
            IsTemporary = false;
            Save();

            var newResourcesPath = ResourcesPath;
            Directory.CreateDirectory(ResourcesPath);
            Directory.CreateDirectory(ResultsPath);
            if (Directory.Exists(oldResourcesPath))
            {
                // Emptied first so files left over from an earlier project at the target path
                // don't mix with the copied resources.
                FilesystemUtils.ClearFolder(newResourcesPath);
                FilesystemUtils.CopyDirectory(oldResourcesPath, newResourcesPath, false);
            }
        }

        private string GetRelativePath(string filespec, string folder)
        {
            return FilePathUtils.GetRelativePath(filespec, folder);
        }

        /// <summary>
        /// Save the project.
        /// </summary>
        /// The project is serialized to XML format to <see cref="FilePath"/>
        public void Save()
        {
            if (IsTemporary)
                throw new InvalidOperationException(Properties.StringResources.ProjectErPathNotSet);

            string tempFilePath = null;
            // Loops until the random name is free, so an unrelated existing file is never
            // overwritten or replaced.
            do
            {
                tempFilePath = Path.Combine(BasePath, Path.GetRandomFileName() + ".tmp");
            }
            while (File.Exists(tempFilePath));

            try
            {
                // The new content goes to a temporary file beside the project file, so the
                // existing file stays intact if serialization fails. Keeping it in the same folder
                // keeps File.Replace and File.Move on one volume.
                using (var f = File.Create(tempFilePath))
                    Save(f);

                if (File.Exists(FilePath))
                    File.Replace(tempFilePath, FilePath, null);
                else
                    File.Move(tempFilePath, FilePath);

                // Clearing the name marks success, so the finally block deletes the temporary file
                // only when the write or the replace failed.
                tempFilePath = null;
                HasUnsavedChanges = false;
            }
            finally
            {
                if (!String.IsNullOrEmpty(tempFilePath))
                    FilesystemUtils.DeleteFile(tempFilePath, false);
            }
        }

        internal void Save(Stream stream)
        {
            foreach (var document in GetAllDocuments())
            {
                // Rooted document paths are rewritten relative to BasePath before writing, so the
                // saved file stays valid when the project folder is moved. This changes the
                // in-memory documents too.
                if (Path.IsPathRooted(document.XmlPath))
                    document.XmlPath = GetRelativePath(document.XmlPath, BasePath);
            }
            data.Serialize(stream);
        }

        /// <summary>
        /// Computes hash of the project
        /// </summary>
        ///
        /// <returns>A <see cref="String"/> representing project hash.</returns>
        public string ComputeHash()
        {
            using (var ms = new MemoryStream(2048))
            {
                // Hashes the data as currently held, without the relative-path rewriting that
                // Save(Stream) performs.
                data.Serialize(ms);
                var hashBuilder = new StringBuilder(64);
                using (var hashGenerator = SHA256.Create())
                {
                    // Serialize leaves the stream at its end. Without rewinding, the hash would be
                    // computed over no data.
                    ms.Position = 0;
                    // SHA-256 yields 32 bytes, and "x2" turns each into two lowercase hex digits,
                    // so the result is always 64 characters.
                    foreach (var b in hashGenerator.ComputeHash(ms))
                        hashBuilder.Append(b.ToString("x2"));
                }
                return hashBuilder.ToString();
            }
        }

        /// <summary>
        /// Obtains detector settings for given type (dynamic mask type, = detector type).
        /// </summary>
        /// <param name="detectorType">
        /// The type to obtain settings for.
        /// </param>
        public DetectorSettings GetDetectorSettings(DynamicMaskType detectorType)
        {
            return GetDetectorSettings(detectorType.MaskKind);
        }

        public DetectorSettings GetDetectorSettings(DynamicMaskKind detectorKind)
        {
            return new DetectorSettings(data.GetDetectorSettings(detectorKind));
        }

        /// <summary>
        /// Records detector settings for given type (dynamic mask type).
        /// </summary>
        public void SetDetectorSettings(DynamicMaskType detectorType, DetectorSettings settings)
        {
            SetDetectorSettings(detectorType.MaskKind, settings);
        }

        public void SetDetectorSettings(DynamicMaskKind detectorKind, DetectorSettings settings)
        {
            data.SetDetectorSettings(detectorKind, settings.ToXmlModel());
        }

        /// <summary>
        /// Copy detector versions from specified provider
        /// </summary>
        public void SetDetectorSettings(IDetectorVersionProvider versionProvider)
        {
            if (versionProvider == null)
                throw new ArgumentNullException(nameof(versionProvider));

            // Only kinds listed in the default detector settings are copied. Other kinds keep
            // their current settings.
            foreach (DynamicMaskKind type in ProjectData.DefaultProjectDetectorsSettings.Keys)
                SetDetectorSettings(type, versionProvider.GetDetectorSettings(type));
        }
        #region work with xml

        /// <summary>
        /// Returns name that is handled in PropertyChanged of woring with the <see cref="data"/> instance.
        /// </summary>
        public static string DataPropertyName(string propertyName)
        {
            // Prefixes data-level names, so "Transparent" is raised as "data.Transparent" and
            // listeners can tell it from this class's own properties.
            return "data." + propertyName;
        }

        #endregion

        #region PropertyChanged handling and OnPropertyChanged

        /// <summary>
        /// Handles PropertyChanged event occurrence for <see cref="data"/> property.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        protected void data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(DataPropertyName(e.PropertyName));
        }

        protected void SelfPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any raised property change, including forwarded data changes, marks the project
            // dirty until the next successful Save.
            HasUnsavedChanges = true;
        }

        /// <summary>
        /// Raises PropertyChanged event for specified <paramref name="name"/>.
        /// </summary>
        /// <param name="name">Name of property to raise event for.</param>
        protected void OnPropertyChanged([CallerMemberName] string name = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion Notification

        #region Opening

        /// <summary>
        /// Opens a project file.
        /// </summary>
        public static Ptt2Project Open(string projectFilePath)
        {
            // Project files are always read as UTF-8.
            using (var textStreamReader = new StreamReader(projectFilePath, System.Text.Encoding.UTF8))
                return Open(projectFilePath, textStreamReader);
        }

        /// <summary>
        /// Opens a project file.
        /// </summary>
        public static Ptt2Project Open(string projectFilePath, string dataStr)
        {
            using (var textStreamReader = new StringReader(dataStr))
                return Open(projectFilePath, textStreamReader);
        }

        /// <summary>
        /// Opens a project reading from specified stream.
        /// </summary>
        public static Ptt2Project Open(string projectFilePath, TextReader textStreamReader)
        {
            ProjectData data = null;

            try
            {
                data = ProjectData.Parse(textStreamReader);
            }
            catch (Exception e)
            {
                // Any parse failure is reported as a ProjectOpenException, keeping the original
                // exception as the inner one.
                throw new ProjectOpenException(e.Message, e);
            }

            // Every opened project is stamped with the current format version, as FORMAT_VERSION
            // requires.
            data.Version = FORMAT_VERSION;

            if (data.IsEmpty)
                throw new ProjectOpenException(Properties.StringResources.ProjectErNoPSD);

            // ensure that all documents have valid path
            foreach (var type in Enum.GetValues<Document.TYPE>().Distinct())
            {
                var doc = data.GetDocument(type);
                if (doc != null)
                    ValidateXmlDocPath(projectFilePath, doc);
            }

            if (!data.ValidateDocuments())
                throw new ProjectOpenException(Properties.StringResources.ProjectErInvalidDocSet);

            return new Ptt2Project(projectFilePath, data);
        }

        private static void ValidateXmlDocPath(
            string projectFilePath,
            Document doc)
        {
            string xmlPath = doc.XmlPath;
            if (String.IsNullOrEmpty(doc.XmlPath))
                throw new ProjectOpenException(Properties.StringResources.ProjectErPathNotSet);

            try
            {
                // Relative document paths are resolved against the project file's folder, not the
                // process working directory.
                if (!Path.IsPathRooted(xmlPath))
                    xmlPath = Path.Combine(Path.GetDirectoryName(projectFilePath), xmlPath);
                // The result is discarded. The call is made only so that a malformed path throws
                // and is reported as an open error.
                Path.GetFullPath(xmlPath);
            }
            catch (Exception e)
            {
                throw new ProjectOpenException(Properties.StringResources.ProjectErInvalidDocPathFmt1, e, doc.XmlPath);
            }
        }

        #endregion Opening

        #region Creation

        /// <summary>
        /// Creates temporary project
        /// </summary>
        public static Ptt2Project Temporary()
        {
            string basePath = FilePathUtils.GetTempFilePath(null);
            Directory.CreateDirectory(basePath);
            // With no target, this schedules the temporary folder for deletion at the next reboot,
            // in case Dispose never runs.
            FilesystemUtils.MoveFileEx(basePath, null, FilesystemUtils.MoveFileFlags.DelayUntilReboot);
            var filePath = Path.Combine(basePath, Path.GetRandomFileName() + EXTENSION);
            var stubData = new ProjectData();

            // IsTemporary is set only after the constructor, so the FilePath setter runs as it
            // would for a normal project.
            return new Ptt2Project(filePath, stubData) { IsTemporary = true, HasUnsavedChanges = false };
        }

        private void AddDoc(Document.TYPE type, Photoshop.Document doc)
        {
            data.SetDocument(type, WrapDocument(doc, type));
        }

        private void UpdateOptions(ProjectCreationOptions options)
        {
            Type = options.Type;

            // Cleared before the union, so the options replace the subsize set instead of
            // extending it.
            Subsizes.Clear();
            Subsizes.UnionWith(options.Subsizes);
            Subsizes.Enabled = options.SubsizesEnabled;

            AutoResize.MinSize = options.AutoResizeMinValue;
            AutoResize.Enabled = options.AutoResizeEnabled;

            AnimationInfo.Enabled = options.UseAnimation;
            Transparent = options.Transparency;
        }

        /// <summary>Creates a project</summary>
        public static Ptt2Project New(
            ProjectCreationOptions options,
            IDictionary<Document.TYPE, Photoshop.Document> documents)
        {
            try
            {
                var p = new Ptt2Project(options.Path, new ProjectData());

                foreach (var x in documents)
                    p.AddDoc(x.Key, x.Value);

                p.UpdateOptions(options);
                return p;
            }
            catch (Exception e)
            {
                // Any failure while building is reported as a ProjectCreationException with the
                // cause kept as the inner exception.
                throw new ProjectCreationException(e.Message, e);
            }
        }

        /// <summary>Creates a project by selecting necessary templates</summary>
        public static Ptt2Project New(
            Photoshop.Application application,
            ProjectCreationOptions options)
        {
            var tmplOptions = new NewProjectOptions(
                options.Type,
                options.Orientations,
                options.MultipleNewDocuments
            );
            var orientationData = BlankTemplate.Create(application, tmplOptions, options.Path);

            var projectData = new ProjectData();
            foreach (var info in orientationData)
            {
                string fullName = info.document.FullName;
                // Each template must already be saved on disk, because the document stores only
                // its path.
                if (!File.Exists(fullName))
                    throw new ProjectCreationException(Properties.StringResources.ProjectErFailed2SaveDocFmt1, fullName);

                // A universal template, or single-PSD mode, produces one AllInOne document from
                // the first entry. The remaining entries are ignored.
                if (info.orientation == TemplateOrientation.Universal || !tmplOptions.MultiPSD)
                {
                    projectData.SetDocument(Document.TYPE.AllInOne, new Document(fullName, Document.TYPE.AllInOne));
                    break;
                }

                var type = GetDocTypeByOrientation(info.orientation);
                projectData.SetDocument(type, new Document(fullName, type));
            }

            var project = new Ptt2Project(options.Path, projectData);

            project.UpdateOptions(options);

            return project;
        }

        /// <summary>
        /// Gets a new file path ignoring document suffixes such as
        /// v, h or s.
        /// </summary>
        ///
        /// <param name="filepath">The file path.</param>
        ///
        /// <returns>A new path or the same if it could not be computed.</returns>
        public static string GetFilePathWithoutOrientationSuffix(string filepath)
        {
            try
            {
                // Only the first matching suffix is removed, ignoring case. If GetSuffix returns
                // "v", "C:\t\card_v.psd" becomes "C:\t\card.psd".
                string name = Path.GetFileNameWithoutExtension(filepath);
                var orientationsInFileNames = Enum.GetValues<TemplateOrientation>();
                foreach (var orientation in orientationsInFileNames)
                {
                    string suffix = "_" + orientation.GetSuffix();
                    if (name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                    {
                        string ext = Path.GetExtension(filepath);
                        string dir = Path.GetDirectoryName(filepath);
                        name = name.Substring(0, name.Length - suffix.Length);
                        return Path.Combine(dir, name + ext);
                    }
                }
            }
            catch (ArgumentException) { /* just ignore and return as it is */ }

            // Malformed paths, and names without a known suffix, come back unchanged.
            return filepath;
        }

        #endregion Creation

        #region Document access

        /// <summary>
        /// Gets document for given orientation
        /// </summary>
        ///
        /// <param name="type">
        /// Type of requested document.
        /// </param>
        ///
        /// <returns>
        /// <see cref="Document"/> instance representing
        /// given document orientation or <c>null</c>
        /// if project doesn't have any document of requested orientation.
        /// </returns>
        public Document GetDocument(Document.TYPE type)
        {
            return data.GetDocument(type);
        }

        /// <summary>
        /// Returns <see cref="Document.TYPE"/> that could identify
        /// document containing templates pointed out by specified <paramref name="orientation"/>.
        /// For instance, if <see cref="TemplateOrientation.Horizontal"/> specified,
        /// the method will return <see cref="Document.TYPE.Horizontal"/>.
        /// </summary>
        public static Document.TYPE GetDocTypeByOrientation(TemplateOrientation orientation)
        {
            switch (orientation)
            {
            case TemplateOrientation.Vertical:
                return Document.TYPE.Vertical;
            case TemplateOrientation.Horizontal:
                return Document.TYPE.Horizontal;
            case TemplateOrientation.Square:
                return Document.TYPE.Square;
            case TemplateOrientation.Stories:
                return Document.TYPE.Stories;
            // The combined Horizontal|Vertical value maps to no document type and ends in the
            // exception below.
            case TemplateOrientation.Horizontal | TemplateOrientation.Vertical:
                break;
            case var _ when (orientation == TemplateOrientation.Universal):
                return Document.TYPE.AllInOne;
            }
            throw new ArgumentException($"Unknown template orientation: {orientation}", nameof(orientation));
        }

        public static TemplateOrientation GetOrientationByDocType(Document.TYPE type)
        {
            switch (type)
            {
            case Document.TYPE.Vertical:
                return TemplateOrientation.Vertical;
            case Document.TYPE.Horizontal:
                return TemplateOrientation.Horizontal;
            case Document.TYPE.Square:
                return TemplateOrientation.Square;
            case Document.TYPE.Stories:
                return TemplateOrientation.Stories;
            // AllInOne has no single orientation and throws.
            default:
                throw new ArgumentException($"Wrong document type: {type}", nameof(type));
            }
        }

        /// <summary>
        /// Gets xml document info with given template orientation.
        /// </summary>
        ///
        /// <param name="orientation">Template orientation of requested layout.</param>
        ///
        /// <returns>Xml document info that could supply the given
        /// orientation or <c>null</c> if such layout could not be obtained.</returns>
        public Document GetDocumentInfoByOrientation(TemplateOrientation orientation)
        {
            // An AllInOne document takes precedence for every orientation. Without one, an
            // orientation that has no document type throws.
            var doc = GetDocument(Document.TYPE.AllInOne);
            if (doc != null)
                return doc;
            return GetDocument(GetDocTypeByOrientation(orientation));
        }

        #endregion

        #region Adding documents

        /// <summary>
        /// Adds document to the project.
        /// </summary>
        /// <param name="xmlDocument">
        /// Xml document instance describing data of <see cref="Document"/> to add.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// If there is already added a document with the same orientation that
        /// the one specified in the instance.
        /// </exception>
        public void AddDocument(Document xmlDocument)
        {
            var existing = GetDocument(xmlDocument.Type);
            // At most one document per type is allowed. Use SetDocumentByType to replace one.
            if (existing != null)
                throw new InvalidOperationException(
                    String.Format(Properties.StringResources.ProjectErUnable2AddDocFmt2,
                                    xmlDocument.Type, existing.Type));

            xmlDocument.__BasePath = BasePath;

            // Paths are kept absolute while the project is temporary. Save(Stream) then makes them
            // relative to the final location, not the temporary folder.
            if (!IsTemporary && xmlDocument.XmlPath != null
                && Path.IsPathRooted(xmlDocument.XmlPath))
                xmlDocument.XmlPath = GetRelativePath(xmlDocument.XmlPath, BasePath);

            data.SetDocument(xmlDocument.Type, xmlDocument);
        }

        /// <summary>
        /// Add document for specified orientation to the project, or replace
        /// existing document for given orientation with one specified.
        /// </summary>
        /// <param name="type">Orientation for the document to add.</param>
        /// <param name="document">Document to add.</param>
        public void SetDocumentByType(Document.TYPE type, Photoshop.Document document)
        {
            data.SetDocument(type, WrapDocument(document, type));
        }

        /// <summary>
        /// Add document for specified orientation to the project, or replace
        /// existing document for given orientation with <see cref="Document"/>
        /// opened from path specified.
        /// </summary>
        /// <param name="type">Orientation for the document to add.</param>
        /// <param name="documentPath">
        /// A path to document to add as new document for orientation specified.
        /// </param>
        public void SetDocumentByTypeAndPath(Document.TYPE type, string documentPath)
        {
            data.SetDocument(type, WrapDocumentPath(documentPath, type));
        }

        #endregion

        #region Removing documents

        /// <summary>
        /// Remove document from the project for given orientation
        /// </summary>
        /// <param name="type"></param>
        public void RemoveDocumentForOrientation(Document.TYPE type)
        {
            data.SetDocument(type, null);
        }

        #endregion Removing documents

        #region Change document

        /// <summary>
        /// Change project document path.
        /// </summary>
        ///
        /// <param name="type">Type of document to change.</param>
        /// <param name="path">New document path.</param>
        public void ChangeDocumentPath(Document.TYPE type, string path)
        {
            // For a saved project, a relative path is taken as relative to BasePath and stored
            // absolute. Saving rewrites it relative again. A document of this type must already
            // exist.
            if (!IsTemporary && !Path.IsPathRooted(path))
                path = Path.Combine(BasePath, path);
            data.GetDocument(type).XmlPath = path;
        }

        /// <summary>
        /// Change project document orientation. Currently it just change
        /// document entry with new one keeping all the properties.
        /// </summary>
        ///
        /// <param name="source">Original document orientation.</param>
        /// <param name="target">Target document orientation.</param>
        public Document ChangeDocumentOrientation(TemplateOrientation source, TemplateOrientation target)
        {
            var doc = GetDocumentInfoByOrientation(source);
            if (doc == null)
                return null;

            var type = GetDocTypeByOrientation(target);
            // Removal comes first because the same object is re-added under the new type. If the
            // lookup returned the AllInOne document, that document is the one moved.
            RemoveDocumentForOrientation(doc.Type);
            doc.Type = type;
            data.SetDocument(type, doc);
            return doc;
        }

        /// <summary>
        /// Enumerates all documents stored in this project.
        /// </summary>
        /// <returns>All Xml documents in the project.</returns>
        public IEnumerable<Document> GetAllDocuments()
        {
            return data.EnumerateDocuments();
        }

        #endregion

        #region Wrap Photoshop document

        private Document WrapDocument(Photoshop.Document doc, Document.TYPE type)
        {
            string docPath = null;
            try
            {
                // Reading FullName throws for a document that was never saved. That case is
                // reported as an ArgumentException naming the document.
                docPath = doc.FullName;
            }
            catch (Exception e)
            {
                throw new ArgumentException(
                    String.Format(Properties.StringResources.ProjectErDocIsNotSavedFmt1, doc.Name), nameof(doc), e);
            }

            return WrapDocumentPath(docPath, type);
        }

        private Document WrapDocumentPath(string documentPath, Document.TYPE type)
        {
            // Same rule as AddDocument: relative only once the project has a real location.
            if (!IsTemporary)
                documentPath = GetRelativePath(documentPath, BasePath);
            return new Document(documentPath, type, BasePath);
        }

        #endregion

        #region Dispose pattern implementation

        public static readonly DefaultDetectorVersionProvider DefaultDetectorVersionProvider = new DefaultDetectorVersionProvider();

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        ///
        /// <param name="disposing">
        /// A boolean value indicating whether the method is called during
        /// explicit disposing or due to object being finalized.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                try
                {
                    // Only temporary projects own their folder. A saved project's files are never
                    // deleted here.
                    if (IsTemporary && Directory.Exists(BasePath))
                         Directory.Delete(BasePath, true);
                }
                catch (IOException) {}
 
                // Set even when an IOException was swallowed, so deletion is not retried. Other
                // exceptions leave the flag unset.
                disposedValue = true;
            }
        }

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion Dispose pattern
    }
}
