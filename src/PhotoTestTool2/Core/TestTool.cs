/*
 * Coordinates the tool: it holds the open project with its file lock, the parsed template and the
 * test photo list, and it drives Photoshop through photoshopRunner. Opening, creating, saving and
 * closing a project pass FileLock ownership into projectLock. ParsePSD runs staged steps (init,
 * validate, collect info, prepare, parse, restore, export, save to project) and keeps a backup of
 * the resources folder, which is restored when parsing does not succeed. The template-editing
 * helpers insert layers, switch name prefixes for displacement-map and fixed-ratio modes, and
 * manage frame animation. Validation turns validator results into messages or offers fixes that
 * return RETRY.
 */
using Photoshop;
using PhotoTestTool2.Core.UI;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Entities;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Parallelism;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.Processing;
using PhotoTestTool2.Processing.Xml;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.DataSavers;
using PhotoTestTool2.TemplateExport.OrientationManager;
using PhotoTestTool2.Xml;
using IOLib;
using SixLabors.ImageSharp;
using SystemDialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Document = Photoshop.Document;
using Layers = PhotoTestTool2.Entities.Layers;
using ProjectDocument = PhotoTestTool2.Project.Xml.Document;
using DocumentInfo = PhotoTestTool2.TemplateExport.DocumentInfo;

namespace PhotoTestTool2.Core {
	using static Validator3000DeluxeEdition;
	using SizeF = System.Drawing.Size;

	public partial class TestTool : INotifyPropertyChanged, IDisposable {
		/// <summary>
		/// This is the resource subfolder that holds the bundled test photos. LoadDefaultTestPhotos
		/// and CanLoadPhotos both resolve paths under it.
		/// </summary>
		private const string TestPhotosRoot = "TestPhotos";
		/// <summary>
		/// Marker size meaning no subsize applies. GetSubsize returns it when nothing fits, and
		/// SubsizeInfo.OriginalSubsize uses it.
		/// </summary>
		public const int OriginalSize = -1;
		/// <summary>
		/// Extensions are matched case-insensitively when the favorites folder is scanned.
		/// </summary>
		public static readonly string[] TestPhotosSupportedExtensions = [ ".jpg", ".jpeg", ".jpe", ".jfif", ".png" ];

		private readonly PhotoshopRunner photoshopRunner;
		/// <summary>
		/// This pipeline is shared with the processing half of the class. Its callbacks are the
		/// Before/After/Process/Display methods in that file.
		/// </summary>
		private readonly TPLDataflowBasedProcessing<TPLProcessingInfo<TestImageInfo>> tasksDataflow;
		private readonly IRestoreDocumentsProvider restoreDocumentProvider;

		/// <summary>
		/// Lock on the currently open project file. OpenProject and SaveProject replace it, and
		/// CloseProject releases it. It is null while the project is temporary.
		/// </summary>
		private FileLock? projectLock;
		private Ptt2Project? project;
		private TemplateInfo? template;

		public List<TestImageInfo> TestImages { get; } = [];

		/// <summary>
		/// TaskScheduler.FromCurrentSynchronizationContext throws when the calling thread has no
		/// synchronization context, so this constructor must run on such a thread. Processing is
		/// created before the pipeline because its GetMaxDegreeOfParallelism method is passed in as
		/// a delegate. Assigning Project here goes through the setter. CloseProject returns at once
		/// because no project exists yet.
		/// </summary>
		public TestTool(IUserInteractionProvider userInteractionProvider, IRestoreDocumentsProvider restoreDocumentsProvider) {
			UserInteractionProvider = userInteractionProvider ?? throw new ArgumentNullException(nameof(userInteractionProvider));
			restoreDocumentProvider = restoreDocumentsProvider ?? throw new ArgumentNullException(nameof(restoreDocumentsProvider));
			photoshopRunner = new(userInteractionProvider);

			Processing = new(userInteractionProvider);
			Project = Ptt2Project.Temporary();

			TaskScheduler taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
			tasksDataflow = new(BeforeStart, AfterProcessing, TPLProcessElement, OnTPLDisplayElement, taskScheduler, Processing.GetMaxDegreeOfParallelism,
				"TestTool2_TasksSemaphoreName_D0B4B72A-5597-4139-BEA2-8650F29A074F");

			SessionSettings.Default.PropertyChanged += SettingsChanged;
			Settings.Default.PropertyChanged += SettingsChanged;
		}

		public IUserInteractionProvider UserInteractionProvider { get; }

		public event PropertyChangedEventHandler? PropertyChanged;

		public delegate bool ShowValidationError(string message, string instructionMessage);

		/// <summary>
		/// The getter suppresses null, so it returns null only before the first assignment or after
		/// Dispose. The setter does nothing for the same reference. Otherwise CloseProject
		/// unsubscribes, unlocks, disposes the old project and clears Template, and only then is
		/// the new project stored and subscribed. Callers must therefore set projectLock after
		/// assigning Project, or CloseProject would release the new lock.
		/// </summary>
		public Ptt2Project Project {
			get => project!;
			private set {
				if(ReferenceEquals(project, value)) {
					return;
				}
				CloseProject();
				project = value;
				if(project != null) {
					project.PropertyChanged += OnProjectPropertyChanged;
				}
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// A change is raised only when the reference changes. ParsePSD and other code also write
		/// the template field directly, and those writes raise no notification.
		/// </summary>
		public TemplateInfo? Template {
			get => template;
			set {
				if(ReferenceEquals(template, value)) {
					return;
				}
				template = value;
				OnPropertyChanged();
			}
		}

		#region UI iteraction

		private void ShowErrorMessageBox(string message) {
			UserInteractionProvider.Show(message, StringResources.MBTitleError,
				UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
		}

		/// <summary>
		/// With showCancel false the buttons are OK/Cancel rather than Yes/No, so those callers
		/// compare the answer with UserResponse.OK.
		/// </summary>
		private UserResponse ShowConfirmMessageBox(string message, string? caption = null, bool showCancel = true) {
			UserResponseOption options = showCancel ? UserResponseOption.YesNoCancel : UserResponseOption.OKCancel;
			return UserInteractionProvider.Show(message, caption ?? StringResources.MBTitleConfirm,
				options, MessageType.Question, MessageDefaultButton.Button1);
		}

		#endregion UI iteraction

		#region Recent Files

		/// <summary>
		/// In all three recent-file methods exceptions are swallowed. A change notification is
		/// raised only when the operation succeeds, and for removal only when the path was actually
		/// in the list.
		/// </summary>
		public void EmptyRecentFilesList() {
			try {
				RecentFiles.Clear();
				OnPropertyChanged(nameof(RecentFiles));
			} catch(Exception) {
				// ignored
			}
		}

		public void AddRecentFile(string filePath) {
			try {
				RecentFiles.Add(filePath);
				OnPropertyChanged(nameof(RecentFiles));
			} catch(Exception) {
				// ignored
			}
		}

		public void RemoveRecentFile(string filePath) {
			try {
				if(RecentFiles.Remove(filePath)) {
					OnPropertyChanged(nameof(RecentFiles));
				}
			} catch(Exception) {
				// ignored
			}
		}

		#endregion Recent Files
		#region Template

		/// <summary>
		/// Exporting needs a parsed template. Without one, the user is told to reload the PSD and
		/// nothing is written.
		/// </summary>
		public void ExportTemplateToZip(ZipExporter.PreviewGeneration previewGeneration) {
			if(Template == null) {
				UserInteractionProvider.Show(StringResources.MainFormMBReloadPSDFirst, StringResources.MBTitleError, UserResponseOption.OK,
					MessageType.Error, MessageDefaultButton.Button1);
				return;
			}
			ZipExporter exporter = new(UserInteractionProvider, Processing);
			exporter.ExportTemplateToZip(Template, Project, previewGeneration);
		}

		/// <summary>
		/// Returns an empty sequence when there is no template or the orientation has no info. When
		/// a template exists, an out-of-range frameIndex still throws from the Frames indexer.
		/// </summary>
		public IEnumerable<TemplateImageLayerInfo> GetTemplateImageLayers(TemplateOrientation orientation, int frameIndex) {
			IEnumerable<TemplateImageLayerInfo>? imageLayers = Template?.Frames[frameIndex].GetOrientationInfo(orientation)?.ImageLayers;
			return imageLayers ?? Enumerable.Empty<TemplateImageLayerInfo>();
		}

		public IEnumerable<GradientMap> GetGradientMapItems(TemplateOrientation orientation, int frameIndex) {
			IEnumerable<GradientMap>? gradientMaps = Template?.Frames[frameIndex].GetOrientationInfo(orientation)?.GradientMap;
			return gradientMaps ?? Enumerable.Empty<GradientMap>();
		}

		/// <summary>
		/// A missing template or orientation counts as unsupported and returns false.
		/// </summary>
		public bool IsGradientMapPsdSupported(TemplateOrientation orientation, int frameIndex) {
			bool? isPsdGradientMapSupported = Template?.Frames[frameIndex].GetOrientationInfo(orientation)?.PsdGradientMapSupported;
			return isPsdGradientMapSupported.GetValueOrDefault();
		}

		/// <summary>
		/// Template must not be null here. SaveProject calls this only after checking it.
		/// </summary>
		public void CopyDataFromTemplateToProject() {
			Project.AutoResize.ImageIndex = Template!.AutoResize.ImageIndex;
			Project.NoMetaSettings = Template.NoMetaSettings.Values;
		}

		/// <summary>
		/// Returns null when the project has no cached template or the cache cannot be read, and
		/// shows a message for read errors. The cache stores the resources path it was written
		/// with, so paths are rewritten to the project's current ResourcesPath before the
		/// project-side data of each frame is restored. The TemplateParser is created without an
		/// application because only RestoreFromProject is used.
		/// </summary>
		public TemplateInfo? TryLoadCachedTemplate() {
			try {
				SerializableTemplateInfo? cachedTemplate;
				try {
					cachedTemplate = SerializableTemplateInfo.Deserialize(Project);
					if(cachedTemplate == null) {
						return null;
					}
				} catch(Exception e) {
					ShowErrorMessageBox(string.Format(StringResources.MainFormMBLoadTemplateFailedFmt1, e.Message));
					return null;
				}
				TemplateInfo templateInfo = cachedTemplate.Template;
				UpdateTemplatePaths(templateInfo, Project, cachedTemplate.ProjectResourcesPath, Project.ResourcesPath);
				foreach(TemplateFrameInfo frame in templateInfo.Frames) {
					new TemplateParser(null!).RestoreFromProject(Project, frame);
				}
				return templateInfo;
			} catch(Exception e) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBLoadTemplateFailedFmt1, e.Message));
				return null;
			}
		}

		/// <summary>
		/// For every frame and each orientation in it, the matching project document's path is
		/// written into templateInfo.Documents. This repeats per frame. Throws when the project has
		/// no document for an orientation that the template uses.
		/// </summary>
		private void UpdateTemplatePaths(TemplateInfo templateInfo, Ptt2Project project, string oldResourcesPath, string newResourcesPath) {
			foreach(TemplateFrameInfo frame in templateInfo.Frames) {
				frame.UpdatePaths(oldResourcesPath, newResourcesPath);
				foreach((TemplateOrientation orientation, TemplateOrientationInfo _) in frame.orientations) {
					ProjectDocument? docInfo = project.GetDocumentInfoByOrientation(orientation);
					if(docInfo == null) {
						throw new Exception("Can't find document for orientation " + EnumExtensions.GetFriendlyName(orientation));
					}
					templateInfo.Documents[orientation].UpdateDocumentPath(docInfo.Path, true);
				}
			}
		}

		#endregion Template

		/// <summary>
		/// Settings handlers are detached first so that no Processing rebuild happens during
		/// teardown. Setting Project to null runs CloseProject, which unlocks, clears Processing,
		/// disposes the project and clears Template. Photos are disposed before the list is
		/// emptied. The pipeline is cancelled and waited on before it is disposed.
		/// </summary>
		public void Dispose() {
			SessionSettings.Default.PropertyChanged -= SettingsChanged;
			Settings.Default.PropertyChanged -= SettingsChanged;

			Project = null!;
			foreach(TestImageInfo info in TestImages) {
				info.Dispose();
			}
			TestImages.Clear();

			Processing.Dispose();
			tasksDataflow.Cancel();
			tasksDataflow.Wait();
			tasksDataflow.Dispose();
		}

		/// <summary>
		/// The change is forwarded under a dotted name. For example, a project Name change is
		/// raised as "Project.Name".
		/// </summary>
		private void OnProjectPropertyChanged(object? sender, PropertyChangedEventArgs e) {
			OnPropertyChanged($"{nameof(Project)}.{e.PropertyName}");
		}

		#region INotifyPropertyChanged implementation

		private void OnPropertyChanged([CallerMemberName] string name = "") {
			PropertyChanged?.Invoke(this, new(name));
		}
		#endregion INotifyPropertyChanged implementation
		#region Project

		/// <summary>
		/// A temporary project keeps the Untitled name but still gets "*" when it has unsaved
		/// changes. For example, project "Card" with unsaved changes and version "2.1" gives "Card*
		/// - &lt;product title&gt; v2.1".
		/// </summary>
		public string GenerateMainWindowName(string version) {
			string name = StringResources.MainFormUntitled;
			if(Project != null) {
				if(!Project.IsTemporary) {
					name = Project.Name;
				}
				if(Project.HasUnsavedChanges) {
					name += "*";
				}
			}
			return name + " - " + StringResources.MainFormTitleProductName + " v" + version;
		}

		/// <summary>
		/// Steps: lock the file (reusing a copy if this file is already the locked project), check
		/// its format version, then open it inside Photoshop, migrating first when needed. When
		/// psdPath is given and is not one of the project's documents, the PSD may just be
		/// activated and the method returns false without opening the project. The finally block
		/// releases newFileLock unless it has become projectLock. A lock conflict only shows a
		/// message. Any other error reports the exception, unlocks, drops the recent entry on IO
		/// errors and switches to a fresh temporary project.
		/// </summary>
		public bool OpenProject(string filePath, string? psdPath = null) {
			bool openResult = false;
			FileLock? newFileLock = null;
			try {
				newFileLock = LockProject(filePath, projectLock, true);
				MigrationService.CheckResult checkResult = MigrationService.CheckProjectVersion(filePath);
				ExecuteWithPsApplication(application => {
					Ptt2Project pttProject;
					if(checkResult.needToMigrate) {
						try {
							string message = StringResources.MainFormMBProjectVersionUpgrade;
							if(UserInteractionProvider.Show(message, StringResources.MBTitleWarning,
								UserResponseOption.OKCancel, MessageType.Question, MessageDefaultButton.Button1) == UserResponse.Cancel) {
								// Declining the upgrade leaves openResult false. The lock is
								// released here, and the finally block then finds it null.
								UnlockProject(ref newFileLock);
								return;
							}
							MigrationService.MigrationResult migrationResult = MigrationService.Migrate(application, filePath, checkResult.projectVersion,
								UserInteractionProvider, restoreDocumentProvider);
							pttProject = Ptt2Project.Open(filePath, migrationResult.data);
							// Migration can modify the PSDs. Each one is made active before it is
							// saved with SaveCorrected.
							if(migrationResult.needToSavePSD) {
								foreach(Document document in migrationResult.documents) {
									application.ActiveDocument = document;
									TemplateExport.DocumentExtensions.SaveCorrected(document);
								}
							}
							// The migrated project is saved at once so the file on disk has the
							// new format.
							pttProject.Save();
						} catch(Exception e) {
							throw new ProjectOpenException(string.Format(StringResources.MainFormMBMigrationErrorFmt1, e.Message), e);
						}
					} else {
						pttProject = Ptt2Project.Open(filePath);
					}

					if(psdPath != null && !pttProject.GetAllDocuments().Any(x => FilePathUtils.ComparePaths(x.Path, psdPath))) {
						// For an unmigrated project the PSD is simply activated. After a migration
						// the user is asked, and answering No (not Yes) activates the PSD and
						// skips opening the project.
						bool activatePsd = true;
						if(checkResult.needToMigrate) {
							string message = StringResources.PSDIsNotBoundToProject;
							activatePsd = UserInteractionProvider.Show(message, StringResources.MBTitleError,
								UserResponseOption.YesNo, MessageType.Error, MessageDefaultButton.Button1) == UserResponse.No;
						}
						if(activatePsd) {
							Document? psdDocument = PhotoUtils.FindDocumentByPath(application, psdPath);
							if(psdDocument != null) {
								application.ActiveDocument = psdDocument;
							}
							return;
						}
					}

					// On success the private OpenProject stores newFileLock as projectLock. The
					// reference check in the finally block then keeps it locked.
					openResult = OpenProject(application, pttProject, newFileLock!);
					if(!openResult) {
						UnlockProject(ref newFileLock);
					}
				});
			} catch(FileLock.AlreadyLockedException e) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBProjectOpenErrorFmt1, e.Message));
			} catch(Exception e) {
				GA.SendException(e, false);
				UnlockProject(ref newFileLock);
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBProjectOpenErrorFmt1, e.Message));
				if(e is IOException || e.InnerException is IOException) {
					RemoveRecentFile(filePath);
				}
				// Assigning a new temporary project also closes whatever project was open before,
				// including its lock.
				Project = Ptt2Project.Temporary();
			} finally {
				if(newFileLock != null && !ReferenceEquals(projectLock, newFileLock)) {
					UnlockProject(ref newFileLock);
				}
			}
			return openResult;
		}

		/// <summary>
		/// Returns false for an empty project, a cancelled dialog or a path with forbidden symbols.
		/// A temporary project, or SaveAs, asks for a path, starting from a path proposed from the
		/// documents or from the current file. Template settings are copied into the project before
		/// writing. A new path gets its own lock, and SaveAs also copies the PSDs and rebinds their
		/// paths. After a successful save, the finally block swaps in the new lock and rewrites the
		/// cached template with updated paths.
		/// </summary>
		public bool SaveProject(SaveMode mode = SaveMode.Save) {
			if(Project == null || Project.IsEmpty) {
				return false;
			}
			bool saved = false;
			FileLock? newFileLock = null;
			// Captured before saving because ResourcesPath can change with the project file path.
			// The cached template paths are then rewritten from old to new.
			string oldResourcesPath = Project.ResourcesPath;
			try {
				string? newFilePath = null;
				if(Project.IsTemporary || mode == SaveMode.SaveAs) {
					string? proposedPath;
					if(Project.IsTemporary) {
						proposedPath = NewProjectDlgHelper.ProposeProjectPath(Project.GetAllDocuments());
					} else {
						proposedPath = Project.FilePath;
					}
					string? initialDirectory = null;
					string? fileName = null;
					if(proposedPath != null) {
						initialDirectory = Path.GetDirectoryName(proposedPath);
						fileName = Path.GetFileName(proposedPath);
					}
					newFilePath = UserInteractionProvider.SelectFileToWrite(new SelectFileToWriteOptions(initialDirectory, fileName, ".pttp2",
						"Photo Test Tool Projects | *.pttp2", 0, null, null));
					if(string.IsNullOrEmpty(newFilePath)) {
						return false;
					}
					if(FilePathUtils.PathContainsForbiddenSymbols(newFilePath)) {
						string message = string.Format(StringResources.NewPsdPathContainsForbiddenSymbols, FilePathUtils.ForbiddenSymbolsStr);
						UserInteractionProvider.Show(message, StringResources.MBTitleError,
							UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
						return false;
					}
				}

				if(Template != null) {
					CopyDataFromTemplateToProject();
				}

				// Choosing the project's current path in SaveAs ends up in a plain Save with no
				// new lock and no PSD copy.
				if(!string.IsNullOrEmpty(newFilePath) && (Project.IsTemporary || !FilePathUtils.ComparePaths(newFilePath, Project.FilePath))) {
					// checkExistance is false because the target file may not exist yet.
					newFileLock = LockProject(newFilePath, false);
					if(mode == SaveMode.SaveAs) {
						// A null result means copying was abandoned. The new lock is released and
						// nothing is saved.
						Dictionary<ProjectDocument.TYPE, string>? copiedDocuments = new ProjectPsdCopier(UserInteractionProvider).CopyProjectPSDFiles(Project, newFilePath, true);
						if(copiedDocuments == null) {
							UnlockProject(ref newFileLock);
							return false;
						}
						foreach(KeyValuePair<ProjectDocument.TYPE, string> pair in copiedDocuments) {
							Project.ChangeDocumentPath(pair.Key, pair.Value);
						}
					}
					Project.SaveAs(newFilePath);
					saved = true;
				} else {
					Project.Save();
					saved = true;
				}
			} catch(Exception e) {
				if(newFileLock != null) {
					UnlockProject(ref newFileLock);
				}
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBProjectSaveErrorFmt1, e.Message));
			} finally {
				// Lock handover happens only on success: the old projectLock is released and the
				// new lock takes its place. Cache write IO errors are ignored because the cache is
				// optional.
				if(saved) {
					if(newFileLock != null) {
						if(projectLock != null) {
							UnlockProject(ref projectLock);
						}
						projectLock = newFileLock;
					}
					if(template != null) {
						try {
							UpdateTemplatePaths(template, Project, oldResourcesPath, Project.ResourcesPath);
							SerializableTemplateInfo.Serialize(template, Project);
						} catch(IOException) {
							// the cached template is optional
						}
					}
				}
			}
			return saved;
		}

		/// <summary>
		/// The target path is locked before anything is built. It reuses a copy when that path is
		/// already the open project. A new document must have a file name without forbidden
		/// symbols. Existing documents must all be open in Photoshop, and their paths relative to
		/// the project must be clean. ProjectCreationException is reported and unlocks. A lock
		/// conflict is only reported. Any other exception unlocks and is rethrown.
		/// </summary>
		public bool CreateProject(Application application, ProjectCreationOptions dialogOptions) {
			bool created = false;
			FileLock? newFileLock = null;
			try {
				newFileLock = LockProject(dialogOptions.Path, projectLock, false);
				Ptt2Project newProject;
				if(dialogOptions.IsNewDocument) {
					if(FilePathUtils.PathContainsForbiddenSymbols(Path.GetFileName(dialogOptions.Path))) {
						string message = string.Format(StringResources.NewPsdPathContainsForbiddenSymbols, FilePathUtils.ForbiddenSymbolsStr);
						UnlockProject(ref newFileLock);
						UserInteractionProvider.Show(message, StringResources.MBTitleError,
							UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
						return false;
					}
					newProject = Ptt2Project.New(application, dialogOptions);
				} else {
					var documents = new Dictionary<ProjectDocument.TYPE, Document>();
					foreach(KeyValuePair<ProjectDocument.TYPE, DisplayedDocInfo> pair in dialogOptions.ExistingDocuments) {
						DisplayedDocInfo docInfo = pair.Value;
						Document? document = PhotoUtils.FindDocumentByPath(application, docInfo.Path);
						if(document == null) {
							ShowErrorMessageBox(string.Format(StringResources.MainFormMBNotFoundOpenDocFmt2, docInfo.Name, docInfo.Path));
							UnlockProject(ref newFileLock);
							return false;
						}
						documents[pair.Key] = document;
					}
					List<Document> invalidDocuments = documents.Values
						.Where(doc => FilePathUtils.PathContainsForbiddenSymbolsRelative(doc.FullName, dialogOptions.Path)).ToList();
					if(invalidDocuments.Any()) {
						string invalidPaths = string.Join(", ", invalidDocuments.Select(x => x.FullName));
						string message = string.Format(StringResources.ProjectFromPsdPathContainsForbiddenSymbols, FilePathUtils.ForbiddenSymbolsStr, invalidPaths);
						UnlockProject(ref newFileLock);
						UserInteractionProvider.Show(message, StringResources.MBTitleError,
							UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
						return false;
					}
					newProject = Ptt2Project.New(dialogOptions, documents);
				}

				// A database folder left at this location by an earlier project is removed before
				// the first save. Failures are ignored.
				if(Directory.Exists(newProject.DataBasePath)) {
					try {
						Directory.Delete(newProject.DataBasePath, true);
					} catch(Exception) {
						// ignored
					}
				}
				newProject.Save();
				// OpenProject also restores or activates the documents. Animation is enabled only
				// after the new project is current, because that step works on the project's
				// documents.
				if(!OpenProject(application, newProject, newFileLock)) {
					UnlockProject(ref newFileLock);
					return false;
				}
				if(dialogOptions.UseAnimation) {
					EnableAnimationInAllDocuments(application);
				}
				created = true;
			} catch(ProjectCreationException e) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBFailed2CreateProjectFmt1, e.Message));
				UnlockProject(ref newFileLock);
			} catch(FileLock.AlreadyLockedException e) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBFailed2CreateProjectFmt1, e.Message));
			} catch(Exception) {
				UnlockProject(ref newFileLock);
				throw;
			}
			return created;
		}

		/// <summary>
		/// For "a.pttp2" the copy goes to "a.pttp2.bak", or to a free name that
		/// FilePathUtils.GetNonExistingFilePath derives from it when that file exists. Returns the
		/// path used.
		/// </summary>
		public static string CreateProjectFileCopy(string projectFilePath) {
			string backupExtension = ".bak";
			string backupPath = FilePathUtils.GetNonExistingFilePath(projectFilePath + backupExtension);
			File.Copy(projectFilePath, backupPath);
			return backupPath;
		}

		/// <summary>
		/// wasAnimated is read before the dialog because the dialog can change Project.IsAnimated.
		/// Turning animation on creates timelines and asks for a reset. Turning it off asks first,
		/// and if the user refuses or DeleteAnimation deletes nothing, the project is switched back
		/// to animated. Both steps run only if all project documents can be activated. The template
		/// is refreshed from project settings in every case that gets past the dialog.
		/// </summary>
		public IEditProjectUI.EditProjectResult EditProject(IEditProjectUI dlg) {
			IEditProjectUI.EditProjectResult res = default;
			bool wasAnimated = Project.IsAnimated;
			try {
				if(dlg.ShowDialog() != UserResponse.OK) {
					return res;
				}
			} catch(Exception e) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormEditProjectExceptionFmt1, e.Message));
				return res;
			}

			bool update = dlg.ShouldUpdateTemplate;
			if(dlg.TemplateIsInvalid) {
				res.ShouldDropParsedTemplateData = true;
			}

			ExecuteWithPsApplicationAndProjectDocs(application => {
				if(!wasAnimated && Project.IsAnimated) {
					update = true;
					EnableAnimationInAllDocuments(application);
					GA.FeatureEvent.Send("enable", "Animation");
					return;
				}
				if(wasAnimated && !Project.IsAnimated) {
					bool disableAnimation = dlg.AskToDisableAnimation();
					bool animationDeleted = false;
					if(disableAnimation) {
						var (deleted, dropTemplateData) = DeleteAnimation(application, dlg);
						animationDeleted = deleted;
						if(dropTemplateData) {
							res.ShouldDropParsedTemplateData = true;
						}
						GA.FeatureEvent.Send("disable", "Animation");
					}
					if(!disableAnimation || !animationDeleted) {
						Project.AnimationInfo.Enabled = true;
					}
				}
			});

			UpdateTemplate(Template);
			if(update) {
				res.ShouldResetTemplateAndUIState = true;
			}
			res.Success = true;
			return res;
		}

		/// <summary>
		/// Returns whether opening may continue. Existing documents are activated first, and if one
		/// fails, the user's choice to proceed without documents is returned. That choice is
		/// offered only when a cached template exists. For missing files, the provider's answer
		/// decides: Cancel stops, WithoutPsd continues as is, and WithPsd backs up the project
		/// file, warns, and rebinds each missing type to the chosen file. Any other answer
		/// continues.
		/// </summary>
		private bool RestoreDocuments(Application application, Ptt2Project project, bool cachedTemplateAvailable) {
			List<ProjectDocument> allDocuments = project.GetAllDocuments().ToList();
			List<ProjectDocument> missingDocuments = allDocuments.Where(x => !File.Exists(x.Path)).ToList();
			List<ProjectDocument> existingDocuments = allDocuments.Except(missingDocuments).ToList();
			if(!ActivateProjectDocument(application, existingDocuments, out bool proceedWithoutDocuments, cachedTemplateAvailable)) {
				return proceedWithoutDocuments;
			}

			if(missingDocuments.Any()) {
				List<ProjectDocument.TYPE> missingTypes = missingDocuments.Select(doc => doc.Type).ToList();
				Dictionary<ProjectDocument.TYPE, string> documentPaths = project.GetAllDocuments().ToDictionary(d => d.Type, d => d.Path);
				IRestoreDocumentsProvider.Result restoreResult = restoreDocumentProvider.RestoreDocuments(documentPaths, missingTypes, cachedTemplateAvailable);
				if(restoreResult.OpenMode == IRestoreDocumentsProvider.OpenMode.Cancel) {
					return false;
				}
				if(restoreResult.OpenMode == IRestoreDocumentsProvider.OpenMode.WithoutPsd) {
					return true;
				}
				if(restoreResult.OpenMode == IRestoreDocumentsProvider.OpenMode.WithPsd) {
					string backupPath = CreateProjectFileCopy(project.FilePath);
					UserInteractionProvider.Show(string.Format(StringResources.RestoreDocumentFormReparseWarning, backupPath), StringResources.MBTitleWarning,
						UserResponseOption.OK, MessageType.Warning, MessageDefaultButton.Button1);
					foreach(ProjectDocument.TYPE type in missingTypes) {
						project.ChangeDocumentPath(type, restoreResult.Docs[type]);
					}
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Project must be assigned before projectLock. The setter's CloseProject releases the old
		/// projectLock, and releasing it after storing the new one would unlock the wrong file. A
		/// failed cache load leaves Template null rather than failing the open.
		/// </summary>
		private bool OpenProject(Application application, Ptt2Project newProject, FileLock newFileLock) {
			bool cachedTemplateAvailable = SerializableTemplateInfo.IsCachedTemplateDataAvailable(newProject);
			if(!RestoreDocuments(application, newProject, cachedTemplateAvailable)) {
				return false;
			}
			Project = newProject;
			try {
				Template = TryLoadCachedTemplate();
			} catch(Exception e) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBLoadTemplateFailedFmt1, e.Message));
				Template = null;
			}
			AddRecentFile(newFileLock.ResourcePath);
			projectLock = newFileLock;
			return true;
		}

		/// <summary>
		/// Looks for "&lt;psd name&gt;.pttp2" beside the active PSD, then for the project named
		/// after the PSD path with its orientation suffix removed. For example, folder\card.psd
		/// first tries folder\card.pttp2. All errors, including having no active document, are
		/// ignored.
		/// </summary>
		public void TryToOpenProjectForActivePSD() {
			try {
				PsAppStore.BorrowApplication(true, application => {
					Document activeDocument = application.ActiveDocument;
					string folder = activeDocument.Path;
					string name = activeDocument.Name;
					string psdPath = Path.Combine(folder, name);
					string nameWithoutExtension = Path.GetFileNameWithoutExtension(name);
					string projectPath = Path.Combine(folder, nameWithoutExtension + ".pttp2");
					if(File.Exists(projectPath)) {
						OpenProject(projectPath, psdPath);
						return;
					}
					string pathWithoutOrientation = Ptt2Project.GetFilePathWithoutOrientationSuffix(psdPath);
					projectPath = Path.Combine(folder, Path.GetFileNameWithoutExtension(pathWithoutOrientation) + ".pttp2");
					if(File.Exists(projectPath)) {
						OpenProject(projectPath, psdPath);
					}
				});
			} catch(Exception) {
				// ignored
			}
		}

		/// <summary>
		/// Returns No when nothing is unsaved. If the user answers Yes but saving fails or is
		/// cancelled, the answer becomes Cancel so the caller stops.
		/// </summary>
		public UserResponse ProposeProjectSaveIfNotSaved() {
			if(!Project.HasUnsavedChanges) {
				return UserResponse.No;
			}
			string message = StringResources.MainFormMBProjectUnsavedChanges;
			string caption = StringResources.MBTitleSaveProjectQ;
			UserResponse response = UserInteractionProvider.Show(message, caption,
				UserResponseOption.YesNoCancel, MessageType.Question, MessageDefaultButton.Button1);
			if(response == UserResponse.Yes && !SaveProject(SaveMode.Save)) {
				response = UserResponse.Cancel;
			}
			return response;
		}

		/// <summary>
		/// Several orientations can map to one Photoshop document, so Contains keeps each unsaved
		/// document once in the list and the message. The message is shown only when something is
		/// unsaved. Each document is saved while temporarily active, and failures are collected
		/// into one warning instead of stopping the loop. The project file is saved afterwards
		/// unless it is temporary.
		/// </summary>
		private void ProposePsdSaving(Application application, TemplateInfo templateInfo) {
			var unsavedDocuments = new List<Document>();
			var sb = new StringBuilder();
			sb.Append(StringResources.MainFormMBPSDSaveHeader);
			foreach(KeyValuePair<TemplateOrientation, DocumentInfo> pair in templateInfo.Documents) {
				DocumentInfo documentInfo = pair.Value;
				Document? document = documentInfo.TryFind(application);
				if(document != null && !unsavedDocuments.Contains(document) && !document.Saved) {
					if(unsavedDocuments.Count > 0) {
						sb.Append(", ");
					}
					sb.Append(documentInfo.Name);
					unsavedDocuments.Add(document);
				}
			}
			sb.Append(".\n");
			sb.Append(StringResources.MainFormMBPSDSaveFooter);

			if(unsavedDocuments.Count > 0 && UserInteractionProvider.Show(sb.ToString(), StringResources.MBTitleSave,
				UserResponseOption.OKCancel, MessageType.Question, MessageDefaultButton.Button1) == UserResponse.OK) {
				var failedDocuments = new List<string>();
				foreach(Document document in unsavedDocuments) {
					using(new ActiveDocKeeper(document)) {
						try {
							TemplateExport.DocumentExtensions.SaveCorrected(document);
						} catch(Exception) {
							failedDocuments.Add(document.Name);
						}
					}
				}
				if(failedDocuments.Count > 0) {
					var errorMessage = new StringBuilder();
					errorMessage.AppendLine(StringResources.ProposePsdSavingCantSaveErrorMsg);
					foreach(string name in failedDocuments) {
						errorMessage.AppendLine($"* {name}");
					}
					UserInteractionProvider.Show(errorMessage.ToString(), StringResources.MBTitleWarning,
						UserResponseOption.OK, MessageType.Warning, MessageDefaultButton.Button1);
				}
				if(!Project.IsTemporary) {
					SaveProject(SaveMode.Save);
				}
			}
		}

		/// <summary>
		/// Runs from the Project setter before the new project is stored. The lock is released and
		/// Processing cleared before the project is disposed, and Template is cleared because it
		/// belongs to the closed project.
		/// </summary>
		private void CloseProject() {
			if(Project == null) {
				return;
			}
			Project.PropertyChanged -= OnProjectPropertyChanged;
			UnlockProject(ref projectLock);
			Processing.ClearUp();
			Project.Dispose();
			Template = null;
		}

		/// <summary>
		/// A project with no documents adopts Photoshop's active document as its AllInOne document.
		/// Throws PsExportException when Photoshop has no open document, and wraps any other
		/// failure in one.
		/// </summary>
		private void BindCurrentDocumentIfNeeded(Application application) {
			if(Project.IsEmpty) {
				if(application.Documents.Count < 1) {
					throw new PsExportException(StringResources.MainFormExNoPSD);
				}
				try {
					Document activeDocument = application.ActiveDocument;
					Project.SetDocumentByType(ProjectDocument.TYPE.AllInOne, activeDocument);
				} catch(Exception e) {
					throw new PsExportException(e.Message, e);
				}
			}
		}

		private FileLock LockProject(string filePath, bool checkExistance) {
			return new FileLock(true, checkExistance, filePath);
		}

		/// <summary>
		/// When anotherLock already holds this same path, anotherLock.Copy() is returned instead of
		/// a new FileLock on the file. Otherwise a new lock is taken.
		/// </summary>
		private FileLock LockProject(string filePath, FileLock? anotherLock, bool checkExistance) {
			if(anotherLock != null && FilePathUtils.ComparePaths(anotherLock.ResourcePath, filePath)) {
				return anotherLock.Copy();
			}
			return LockProject(filePath, checkExistance);
		}

		/// <summary>
		/// Null-safe, and it clears the caller's reference, so a second call does nothing.
		/// </summary>
		private void UnlockProject(ref FileLock? filelock) {
			if(filelock != null) {
				filelock.Unlock();
				filelock = null;
			}
		}

		#endregion Project
		#region Single test photo

		public void LoadDefaultTestPhotos(int width, int height) {
			LoadDefaultTestPhotos(new Size(width, height));
		}

		/// <summary>
		/// The capacity matches the most that can load: 42 faces + 18 other + 5 skeletons + 6
		/// animals = 71. The bundled set is built in parallel with at most 10 threads, and
		/// AsOrdered keeps the file order. An error loading the bundled set does not stop the
		/// favorites folder from loading. Favorites are skipped when that folder overlaps the
		/// bundled photos folder.
		/// </summary>
		public void LoadDefaultTestPhotos(Size previewSize) {
			TestImages.Capacity = 71;

			try {
				string[] faces = GetFirstNFileNames(FileResourcesPathResolver.Resolve(TestPhotosRoot, "30faces"), 42);
				string[] objects = GetFirstNFileNames(FileResourcesPathResolver.Resolve(TestPhotosRoot, "30other"), 18);
				string[] skeletons = GetFirstNFileNames(FileResourcesPathResolver.Resolve(TestPhotosRoot, "Skeleton"), 14);
				// Only the first three and last two skeleton files are kept. With 14 files that is
				// indices 0–2 and 12–13.
				skeletons = [.. skeletons.Take(3), .. skeletons.TakeLast(2)];
				string[] animals = GetFirstNFileNames(FileResourcesPathResolver.Resolve(TestPhotosRoot, "Animals"), 6);

				ParallelQuery<TestImageInfo> testImages = faces.Concat(objects).Concat(skeletons).Concat(animals).AsParallel().AsOrdered()
					.WithDegreeOfParallelism(Math.Min(Environment.ProcessorCount, 10)).Select(file => new TestImageInfo(file, previewSize));

				TestImages.AddRange(testImages);
			} catch(Exception e) {
				ShowErrorMessageBox(StringResources.MainFormMBFailedPhotosLoading + "\n" + e.Message);
			}
			string favoritesPath = Settings.Default.FavoritesPhotosPath;
			if(Directory.Exists(favoritesPath) && CanLoadPhotos(favoritesPath)) {
				string[] files = null!;
				try {
					// The search is recursive through all subfolders, and only files whose
					// extension is in TestPhotosSupportedExtensions are kept.
					files = Directory.GetFiles(favoritesPath, "*.*", SearchOption.AllDirectories).GroupBy(x => Path.GetExtension(x))
						.Where(grp => TestPhotosSupportedExtensions.Contains(grp.Key, StringComparer.InvariantCultureIgnoreCase)).SelectMany(grp => grp)
						.ToArray();
					LoadTestPhotos(files, previewSize);
				} catch(Exception e) {
					ShowErrorMessageBox(string.Format(StringResources.MainFormMBFailedFavoritesPhotosLoading, e.Message));
				}
			}
		}

		/// <summary>
		/// Rejects a path when IsSubFolderOf reports either folder as lying under the other, so
		/// favorites cannot pull in the bundled photos again.
		/// </summary>
		public static bool CanLoadPhotos(string photosPath) {
			string loadedPhotosRoot = FileResourcesPathResolver.Resolve(TestPhotosRoot);
			return !loadedPhotosRoot.IsSubFolderOf(photosPath) && !photosPath.IsSubFolderOf(loadedPhotosRoot);
		}

		/// <summary>
		/// A photo counts only if it has a processed file and its last run ended Ok.
		/// </summary>
		public bool AnyImageProcessed() {
			return TestImages.Any(x => x.ProcessedImagePathSet && x.ViewState == TestImageInfo.State.Ok);
		}

		// Takes the first N files in sorted order, or all of them if there are fewer
		static private string[] GetFirstNFileNames(string path, int n) {
			// Only *.jpg files are listed, sorted with the default string comparer. With n = 42
			// and 30 files, the range keeps all 30.
			string[] fileNames = Directory.GetFiles(path, "*.jpg");
			Array.Sort(fileNames);
			return fileNames[..Math.Min(n, fileNames.Length)];
		}

		/// <summary>
		/// Paths already in TestImages are compared with FilePathUtils.PathComparer and reported
		/// instead of added. The UI callback runs before the photo enters the list. If it throws,
		/// the photo is not added and its error is recorded. Returns how many photos were actually
		/// added.
		/// </summary>
		public int LoadTestPhotos(IEnumerable<string> fileNames, Size previewSize, Action<TestImageInfo>? addIntoUiCallback = null) {
			var existPaths = new HashSet<string>(FilePathUtils.PathComparer);
			foreach(TestImageInfo testImage in TestImages) {
				existPaths.Add(testImage.Path);
			}

			var toAddFiles = new List<string>();
			var alreadyAddedfiles = new List<string>();
			foreach(string fileName in fileNames) {
				if(existPaths.Contains(fileName)) {
					alreadyAddedfiles.Add(fileName);
				} else {
					toAddFiles.Add(fileName);
				}
			}

			int loadedTestImagesCount = TestImages.Count;

			var loadingErrors = new Dictionary<string, string>();
			foreach(string file in toAddFiles) {
				try {
					var testImageInfo = new TestImageInfo(file, previewSize);
					if(addIntoUiCallback != null) {
						addIntoUiCallback(testImageInfo);
					}
					TestImages.Add(testImageInfo);
				} catch(Exception e) {
					loadingErrors.Add(file, e.Message);
				}
			}

			int addedCount = TestImages.Count - loadedTestImagesCount;

			if(alreadyAddedfiles.Count > 0) {
				var sbAlreadyAdded = new StringBuilder();
				sbAlreadyAdded.AppendLine(StringResources.frmMain_TheseFilesAreAlreadyAdded);
				foreach(string fileName in alreadyAddedfiles) {
					sbAlreadyAdded.AppendLine(fileName);
				}
				UserInteractionProvider.Show(sbAlreadyAdded.ToString(), StringResources.MBTitleInformation,
					UserResponseOption.OK, MessageType.Information, MessageDefaultButton.Button1);
			}

			if(loadingErrors.Count > 0) {
				var sb = new StringBuilder();
				sb.AppendLine(StringResources.MainFormMBFailed2LoadTestPhoto);
				foreach(KeyValuePair<string, string> pair in loadingErrors) {
					sb.AppendFormat(StringResources.MainFormMBFailed2LoadTestPhotoDetaildFmt, pair.Key, pair.Value);
					sb.AppendLine();
				}
				ShowErrorMessageBox(sb.ToString());
			}
			return addedCount;
		}

		#endregion Single test photo
		
		#region Load/reparse photoshop document(s)

		/// <summary>
		/// Preconditions, in order: a parsed template, a project with a single document, quick mask
		/// off, and a confirmed settings dialog. The original paths are captured before Split runs.
		/// Split writes to temporary paths, the originals are closed and kept, deleted or renamed
		/// as chosen, and then the fixer writes the result. Success is set once Split returns, so a
		/// later error still leaves it true while the error is shown. NeedReparse is set only when
		/// the user accepts the prompt.
		/// </summary>
		public SplitJoinResult SplitTemplateDocuments(ISplitOrientationSettingsProvider settingsProvider) {
			var retVal = new SplitJoinResult(false, false);

			TemplateInfo? template = Template;
			Ptt2Project project = Project;

			if(template == null) {
				ShowErrorMessageBox(StringResources.MainFormMBReparseBeforeSplit);
				return retVal;
			}

			if(project.DocumentsCount > 1) {
				ShowErrorMessageBox(StringResources.MainFormMBSplitErrorMultipleDocs);
				return retVal;
			}

			if(!AutoDisableQuickMaskOrCancel()) {
				return retVal;
			}

			SplitOrientationSettings settings = settingsProvider.GetSettings(template);
			if(settings.DialogResult != UserResponse.OK) {
				return retVal;
			}

			ExecuteWithPsApplicationAndProjectDocs(application => {
				try {
					if(!EnsureAnimationStructureSame(application)) {
						retVal.Success = false;
						return;
					}

					string[] originalPsdFiles = project.GetAllDocuments().Select(d => d.Path).ToArray();

					TemplateOrientationManager manager = new(template, project);
					SplitCollisionFixer fixer = new(project, application, settings.Paths);
					manager.Split(application, fixer.TempResultPaths, false);

					retVal.Success = true;
					SplitJoinProcessOriginalDocuments(application, settings.SourceFilesAction, originalPsdFiles);
					fixer.SaveResult();

					if(ShowConfirmMessageBox(StringResources.MainFormMBOrientationSplitReparse, StringResources.MBTitleReloadPSDQ, false) == UserResponse.OK) {
						retVal.NeedReparse = true;
					}
				} catch(Exception e) {
					ShowErrorMessageBox(string.Format(StringResources.MainFormMBOrientationSplitErrorFmt1, e.Message));
				}
			});
			return retVal;
		}

		/// <summary>
		/// Same flow as the split, in reverse. It needs more than one document. When
		/// GetDefaultJoinCanvasSize returns null, the user is warned that the sizes differ and may
		/// still go on, choosing the canvas size in the dialog.
		/// </summary>
		public SplitJoinResult JoinTemplateOrientations(IJoinOrientationSettingsProvider settingsProvider) {
			var retVal = new SplitJoinResult(false, false);

			TemplateInfo? template = Template;
			Ptt2Project project = Project;

			if(template == null) {
				ShowErrorMessageBox(StringResources.MainFormMBReparseBeforeJoin);
				return retVal;
			}

			if(project.DocumentsCount == 1) {
				ShowErrorMessageBox(StringResources.MainFormMBJoinErrorSingleDocs);
				return retVal;
			}

			if(!AutoDisableQuickMaskOrCancel()) {
				return retVal;
			}

			SizeF? defaultJoinSize = TemplateOrientationManager.GetDefaultJoinCanvasSize(template);
			if(defaultJoinSize == null) {
				string message = StringResources.MainFormMBOrientationJoinDifSizes;
				string caption = StringResources.MBTitleWarning;
				if(UserInteractionProvider.Show(message, caption, UserResponseOption.OKCancel, MessageType.Question, MessageDefaultButton.Button1) != UserResponse.OK) {
					return retVal;
				}
			}

			JoinOrientationSettings joinSettings = settingsProvider.GetSettings(project, template);
			if(joinSettings.DialogResult != UserResponse.OK) {
				return retVal;
			}

			SizeF conavasSize = joinSettings.CanvasSize;
			string resultPath = joinSettings.TargetPath;
			SourceFilesActions sourceFilesAction = joinSettings.SourceFilesAction;

			ExecuteWithPsApplicationAndProjectDocs(application => {
				try {
					if(!EnsureAnimationStructureSame(application)) {
						retVal.Success = false;
						return;
					}
					string[] originalPsdFiles = project.GetAllDocuments().Select(d => d.Path).ToArray();

					TemplateOrientationManager manager = new(template, project);
					JoinCollisionFixer fixer = new(project, application, resultPath);
					manager.Join(application, conavasSize, fixer.TempResultPath);
					retVal.Success = true;
					SplitJoinProcessOriginalDocuments(application, sourceFilesAction, originalPsdFiles);
					fixer.SaveResult();

					if(ShowConfirmMessageBox(StringResources.MainFormMBOrientationJoinReparse, StringResources.MBTitleReloadPSDQ, false) == UserResponse.OK) {
						retVal.NeedReparse = true;
					}
				} catch(Exception e) {
					ShowErrorMessageBox(string.Format(StringResources.MainFormMBOrientationJoinErrorFmt1, e.Message));
				}
			});
			return retVal;
		}

		/// <summary>
		/// The copy is refused when frame 0 already has every traditional orientation, since
		/// nothing is left to add. The frame animation structure must match the parsed template
		/// before copying.
		/// </summary>
		public SplitJoinResult CopyTemplateOrientation(ICopyOrientationSettingsProvider settingsProvider) {
			var retVal = new SplitJoinResult(false, false);

			TemplateInfo? template = Template;
			if(template == null) {
				ShowErrorMessageBox(StringResources.MainFormMBReparseBeforeNewOrinetation);
				return retVal;
			}

			if(template.Frames[0].orientations.Count == TemplateOrientationExtensions.GetTraditionalOrientations().Count) {
				ShowErrorMessageBox(StringResources.MainForm_AllOrientationsAreAlreadyPresent);
				return retVal;
			}

			CopyOrientationSettings settings = settingsProvider.GetSettings(template, Project.Name);
			if(settings.DialogResult == UserResponse.OK) {
				ExecuteWithPsApplicationAndProjectDocs(application => {
					try {
						if(!EnsureAnimationStructureSame(application)) {
							retVal.Success = false;
							return;
						}

						TemplateOrientationManager orientationManager = new(template, Project);
						orientationManager.Copy(application, settings.CopySettings);
						retVal.Success = true;
						if(ShowConfirmMessageBox(StringResources.MainFormMBOrientationInsertionReparse, StringResources.MBTitleReloadPSDQ, false) == UserResponse.OK) {
							retVal.NeedReparse = true;
						}
					} catch(Exception e) {
						ShowErrorMessageBox(string.Format(StringResources.MainFormMBOrientationInsertionErrorFmt1, e.Message));
					}
				});
			}

			return retVal;
		}

		/// <summary>
		/// A reparse is required whenever Photoshop's frame structure no longer matches the parsed
		/// template.
		/// </summary>
		private bool EnsureAnimationStructureSame(Application application) {
			TemplateFramesManager manager = new(Template, Project);
			if(manager.CompareFrameAnimationStructure(application) != TemplateFramesManager.AnimationChangeType.SAME) {
				ShowErrorMessageBox(StringResources.MainFormMBFramesChangedReparse);
				return false;
			}
			return true;
		}

		/// <summary>
		/// DO_NOTHING leaves the files untouched. Otherwise each original is closed without saving,
		/// then deleted, or moved to a free "&lt;path&gt;.bak" name. Errors per file are ignored so
		/// the rest are still handled.
		/// </summary>
		private static void SplitJoinProcessOriginalDocuments(Application app, SourceFilesActions sourceFilesAction, string[] originalPsdFiles) {
			if(sourceFilesAction != SourceFilesActions.DO_NOTHING) {
				foreach(string docPath in originalPsdFiles) {
					try {
						Document? document = PhotoUtils.FindDocumentByPath(app, docPath);
						document?.Close(PsSaveOptions.psDoNotSaveChanges);
						if(sourceFilesAction == SourceFilesActions.DELETE) {
							docPath.DeleteFile(false);
						} else if(sourceFilesAction == SourceFilesActions.RENAME) {
							string renamedOldPath = FilePathUtils.GetNonExistingFilePath(docPath + ".bak");
#pragma warning disable CA1416
							File.Move(docPath, renamedOldPath);
#pragma warning restore CA1416
						}
					} catch(Exception) {
						// ignored, continue
					}
				}
			}
		}

		/// <summary>
		/// A full parse binds the active document when the project is empty. A partial parse needs
		/// a selected layer that is not a mask or displacement map. For a delay-only parse, the
		/// first TemplateUserImageInfo of the template is used as the selected layer. ctx is
		/// created only after all project documents activate. The backup folder is the resources
		/// path plus ".bak".
		/// </summary>
		private bool ParsePSDInit(bool parseAllLayers, bool parseAllFrames, bool parseOnlyFramesDelays,
			Application application, TemplateLayerInfoBase? selectedLayer, int currentFrameIndex, out PSDParseContext? ctx) {
			ctx = null;
			if(parseAllLayers) {
				BindCurrentDocumentIfNeeded(application);
			} else {
				if(parseOnlyFramesDelays) {
					selectedLayer = Template?.GetLayers().Find(x => x is TemplateUserImageInfo);
				}

				if(selectedLayer == null) {
					ShowErrorMessageBox(StringResources.MainFormMBNoSelectedLayer);
					return false;
				}
				if(selectedLayer is TemplateMaskInfo) {
					ShowErrorMessageBox(StringResources.MainFormMBMaskReparse);
					return false;
				}

				if(selectedLayer is TemplateDisplacementMapInfo) {
					ShowErrorMessageBox(StringResources.MainFormMBDMReparse);
					return false;
				}
			}

			bool parsed = ActivateProjectDocument(application, Project);
			if(parsed) {
				TimelineType timelineType = TimelineUtils.GetTimelineType(application);

				string resourcesFolderPath = Project.ResourcesPath;
				string resourcesBackupFolderPath = resourcesFolderPath + ".bak";
				ctx = new(parseAllLayers, parseAllFrames, parseOnlyFramesDelays, timelineType, application, selectedLayer, resourcesFolderPath, resourcesBackupFolderPath, currentFrameIndex) {
					needToSavePsd = false,
				};
			}
			return parsed;
		}

		/// <summary>
		/// Each art layer's animated properties are stored by layer id in AllById, and also in byId
		/// when it is given. A layer id seen twice makes Dictionary.Add throw.
		/// </summary>
		private void MakeFrameAnimationInfo(LayerSets sets, ArtLayers layers,
			IDictionary<int, AnimatedLayerInfo>? byId, IDictionary<int, AnimatedLayerInfo> AllById) {
			foreach(ArtLayer layer in layers) {
				int id = layer.id;
				var animatedLayer = new AnimatedLayerInfo(id, LayerUtils.GetAnimatedProperties(layer));
				if(byId != null) {
					byId.Add(id, animatedLayer);
				}
				AllById.Add(id, animatedLayer);
			}
		}

		/// <summary>
		/// Layers from all orientations of one document go into a single id-keyed dictionary for
		/// the currently selected frame.
		/// </summary>
		private IDictionary<int, AnimatedLayerInfo> MakeFrameAnimationInfo(ProjectDocument docInfo, Document doc) {
			var AllById = new Dictionary<int, AnimatedLayerInfo>();
			foreach(var nfo in TemplateParser.EnumerateOrientations(docInfo, doc)) {
				MakeFrameAnimationInfo(nfo.LayerSets, nfo.ArtLayers, null, AllById);
			}
			return AllById;
		}

		/// <summary>
		/// Builds one dictionary per frame, in frame order. With frame animation, frame i is
		/// selected before its layers are read.
		/// </summary>
		private List<IDictionary<int, AnimatedLayerInfo>> MakeDocumentAnimationInfo(ProjectDocument docInfo, Document doc, int framesCount, TimelineType type) {
			Application application = doc.Application;
			var frames = new List<IDictionary<int, AnimatedLayerInfo>>();
			for(int i = 0; i < framesCount; ++i) {
				if(type == TimelineType.FRAME_ANIMATION) {
					TimelineUtils.SelectFrameByIndex(application, i);
				}
				frames.Add(MakeFrameAnimationInfo(docInfo, doc));
			}
			return frames;
		}

		/// <summary>
		/// For each project document it records the timeline in ctx.timelines. With frame
		/// animation, the timeline is read from a temporary copy of the document, and per-frame
		/// layer data is gathered only for a full-frame, non-delay parse. Non-animated documents
		/// get a single default frame. It also keeps the smallest of the documents' longer sides.
		/// For example, 3000×2000 and 1500×2500 give min(3000, 2500) = 2500.
		/// </summary>
		private bool ParsePSDCollectInfo(PSDParseContext ctx) {
			using(new RulerUnitsKeeper(ctx.application, PsUnits.psPixels)) {
				foreach(TemplateParser.EnumerateDocumentsInfo orientation in TemplateParser.EnumerateDocuments(ctx.application, Project)) {
					FrameAnimation? fa = null;
					if(ctx.timelineType == TimelineType.FRAME_ANIMATION) {
						using(DocumentTemporaryCopy temporaryDocument = new(orientation.Doc)) {
							fa = TimelineUtils.GetFrameAnimationFromSavedState(ctx.application);

							if(ctx.parseAllFrames && !ctx.parseOnlyFrameDelay) {
								using(new PhotoUtils.ZoomOptimizer(temporaryDocument.doc)) {
									List<IDictionary<int, AnimatedLayerInfo>> aniDatas = MakeDocumentAnimationInfo(orientation.DocInfo,
										temporaryDocument.doc, fa.ByIndex.Count, ctx.timelineType);
									ctx.animationData.Add(orientation.DocInfo.Type, aniDatas);
								}
							}
						}
					} else {
						fa = new FrameAnimation();
						fa.AddDefaultFrame();
					}

					ctx.timelines.Add(orientation.DocInfo.Type, fa);
					ctx.documentsMinDimension = Math.Min(Math.Max(orientation.Doc.Width, orientation.Doc.Height), ctx.documentsMinDimension);
				}
				// Partial parses reuse the existing frame structure, so they fail when any
				// document's frames differ from the template.
				if(ctx.timelineType == TimelineType.FRAME_ANIMATION) {
					if(!ctx.parseAllFrames || !ctx.parseAllLayers) {
						foreach(KeyValuePair<ProjectDocument.TYPE, FrameAnimation> pair in ctx.timelines) {
							if(!TemplateFramesManager.IsFrameAnimationStructureSame(ctx.application, this.template!, pair.Value, pair.Key)) {
								ShowErrorMessageBox(StringResources.MainFormMBPartialResparseFramesChanged);
								return false;
							}
						}
					}
				}

				// Every enabled subsize must fit within that smallest longer side. For example,
				// subsizes {1024, 4096} with 2500 fail because 4096 > 2500.
				if(Project.Subsizes.Enabled && (Project.Subsizes.Count > 0 && Project.Subsizes.Max() > ctx.documentsMinDimension)) {
					ShowErrorMessageBox(StringResources.MainFormMBSubsizeSizeWarning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Each validation loop repeats while an offered fix returns RETRY, so it re-checks after
		/// the user accepts a fix. Only INVALID stops the parse. After that come the application
		/// settings check, then a question when the project is animated but the PSD has no
		/// timeline. The default button there is the second one, and answering No aborts.
		/// </summary>
		private bool ParsePSDValidate(PSDParseContext ctx, TemplateParser psdParser) {
			ValidationResult rc;
			if(ctx.parseAllLayers) {
				do {
					rc = ValidateProjectStructure(ctx.application);
				} while(rc == ValidationResult.RETRY);
			} else if(ctx.parseOnlyFrameDelay) {
				do {
					rc = ValidateAnimationDelays(ctx.application);
				} while(rc == ValidationResult.RETRY);
			} else {
				do {
					rc = ValidateSingleLayer(ctx.application, ctx.selectedLayer, ctx.parseAllFrames);
				} while(rc == ValidationResult.RETRY);
			}

			if(rc == ValidationResult.INVALID) {
				return false;
			}

			rc = ValidateApplicationSettings(ctx.application);
			if(rc == ValidationResult.INVALID) {
				return false;
			}

			if(ctx.timelineType == TimelineType.NONE && Project.IsAnimated) {
				string message = StringResources.MainFormMBMissingPSDAnimation;
				string caption = StringResources.MBTitleWarning;
				if(UserInteractionProvider.Show(message, caption, UserResponseOption.YesNo, MessageType.Warning, MessageDefaultButton.Button2) == UserResponse.No) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Resources are always backed up first so a failed parse can be rolled back. A full parse
		/// saves the current frame data into the project so edits survive. A full-frame parse then
		/// syncs the project's animation flag with the timeline, starts an empty template sized to
		/// the first timeline, and wipes the resources folder. A single-frame parse swaps in an
		/// empty frame and keeps the old one in ctx for rollback. Saved projects also get a preview
		/// for the recent-files list.
		/// </summary>
		private bool ParsePSDBeforeParse(PSDParseContext ctx, TemplateParser psdParser) {
			// Any older backup is deleted first, because copying into an existing folder would mix
			// it with old files.
			static void BackupResources(PSDParseContext context) {
				string resourcesFolderPath = context.resourcesFolderPath;
				string resourcesBackupFolderPath = context.ResourcesBackupFolderPath;
				if(Directory.Exists(resourcesBackupFolderPath)) {
					Directory.Delete(resourcesBackupFolderPath, true);
				}
				if(Directory.Exists(resourcesFolderPath)) {
					FilesystemUtils.CopyDirectory(resourcesFolderPath, resourcesBackupFolderPath, false);
				}
			}

			ctx.targetTemplate = template; // default - update selected frame
			BackupResources(ctx);

			if(ctx.parseAllLayers) {
				if(template != null) {
					foreach(int frameIdx in TemplateParser.EnumerateFrames(ctx.targetTemplate, ctx.parseAllFrames, ctx.currentFrameIndex)) {
						psdParser.SaveToProject(template.Frames[frameIdx], Project);
					}
				}

				if(ctx.parseAllFrames) {
					if(ctx.timelineType == TimelineType.FRAME_ANIMATION) {
						if(!Project.IsAnimated) {
							foreach(ProjectDocument docInfo in Project.GetAllDocuments()) {
								int firstFrameId = ctx.timelines[docInfo.Type].ByIndex[0].id;
								// The project's single or default (-1) frame record is re-keyed to
								// the timeline's first frame id, so existing data stays attached
								// when animation is turned on.
								UseCurrentFrameAsDefault(docInfo, firstFrameId);
							}
							Project.AnimationInfo.Enabled = true;
						}
					} else if(ctx.timelineType == TimelineType.NONE) {
						if(Project.IsAnimated) {
							Project.AnimationInfo.Enabled = false;
						}
					}
					ctx.targetTemplate = new(ctx.timelines.First().Value.ByIndex.Count, ctx.application.Version);
					try {
						Directory.Delete(ctx.resourcesFolderPath, true);
					} catch {
						// just ignore if something isn't valid
					}
				} else {
					if(ctx.timelineType == TimelineType.NONE) {
						if(Project.IsAnimated) {
							Project.AnimationInfo.Enabled = false;
						}
					}
					int frameIndex = ctx.currentFrameIndex;
					var frame = new TemplateFrameInfo(frameIndex, ctx.targetTemplate);
					ctx.originalFrameBeforeReparse = ctx.targetTemplate.ReplaceFrameAt(frame, frameIndex);
				}
			}

			if(!Project.IsTemporary) {
				Document doc = ctx.application.ActiveDocument;
				string tPath = FilePathUtils.GetTempFilePath(".png");
				using(new RulerUnitsKeeper(ctx.application, PsUnits.psPixels)) {
					// The scale is a percentage that makes the longer side 64 px. For example, a
					// 4000×3000 document gives 64 / 4000 × 100 = 1.6 %.
					double scale = (64.0 / Math.Max(doc.Width, doc.Height)) * 100.0;
					PhotoUtils.ExportAsPng24(doc, default, tPath, scale);
				}
				try {
					RecentFiles.SetPreview(Project.FilePath, tPath);
					tPath.DeleteFile(false);
				} catch(IOException iOException) {
					ShowErrorMessageBox(StringResources.frmMain_ParsePSDBeforeParse_CanTSetPreviewForRectntProjectsList + iOException.Message);
				}
			}
			return true;
		}

		/// <summary>
		/// On failure the partly written resources folder is deleted and the backup is moved back
		/// in its place. On success the backup is deleted.
		/// </summary>
		internal static void RestoreBackupResources(PSDParseResult parseResult, PSDParseContext context) {
			string resourcesFolderPath = context.resourcesFolderPath;
			string resourcesBackupFolderPath = context.ResourcesBackupFolderPath;
			if(!parseResult.Succeded) {
				if(Directory.Exists(resourcesFolderPath)) {
					Directory.Delete(resourcesFolderPath, true);
				}
				if(Directory.Exists(resourcesBackupFolderPath)) {
					Directory.Move(resourcesBackupFolderPath, resourcesFolderPath);
				}
			} else {
				if(Directory.Exists(resourcesBackupFolderPath)) {
					Directory.Delete(resourcesBackupFolderPath, true);
				}
			}
		}

		/// <summary>
		/// The frame record is re-keyed only when the document has exactly one frame or a default
		/// frame stored under -1, the key KeepFrameData uses. With several frames and no -1 key
		/// nothing changes.
		/// </summary>
		private void UseCurrentFrameAsDefault(ProjectDocument docInfo, int firstFrameId) {

			DocumentFrame? frameToKeep = null;
			if(docInfo.FrameDict.Count == 1) {
				frameToKeep = docInfo.FrameDict.Values.First();
			} else if(docInfo.FrameDict.ContainsKey(-1)) {
				frameToKeep = docInfo.FrameDict[-1];
			}

			if(frameToKeep != null) {
				docInfo.FrameDict.Remove(frameToKeep.frameId);
				frameToKeep.frameId = firstFrameId;
				docInfo.FrameDict[firstFrameId] = frameToKeep;
			}
		}

		/// <summary>
		/// The lists must have equal counts and the same PsLayerId at each position, or exc is
		/// thrown. ToList is there only to force the lazy Zip to run its checks.
		/// </summary>
		private void ValidateFrameCollection<T>(List<T> col1, List<T> col2, Exception exc)
				where T : TemplateLayerInfoBase {
			if(col1.Count != col2.Count) {
				throw exc;
			}
			col1.Zip(col2, (a, b) => {
				if(a.PsLayerId != b.PsLayerId) {
					throw exc;
				}
				return true;
			}).ToList();
		}

		/// <summary>
		/// A full parse goes through ParseVHSULayers, then copies project settings into the
		/// template. If that throws during a single-frame parse, the original frame is put back
		/// before rethrowing. Partial parses either re-read frame delays or reparse one layer and
		/// keep its per-frame info in ctx for export. needToSavePsd is OR-ed so that a layer-id
		/// change found in any step is kept.
		/// </summary>
		private void ParsePSDParse(PSDParseContext ctx, TemplateParser psdParser) {
			if(ctx.parseAllLayers) {
				int currFrameIndex = ctx.currentFrameIndex;
				try {
					TemplateParser.ParseResult parseResult = psdParser.ParseVHSULayers(ctx.targetTemplate!, Project, currFrameIndex, ctx.timelineType, ctx.parseAllFrames, ctx.timelines, ctx.animationData);
					ctx.needToSavePsd |= parseResult.LayerIdChanged;
					UpdateTemplateOnReparse(ctx.targetTemplate);
				} catch(Exception) {
					if(!ctx.parseAllFrames && ctx.originalFrameBeforeReparse != null) {
						ctx.targetTemplate!.ReplaceFrameAt(ctx.originalFrameBeforeReparse, currFrameIndex);
					}
					throw;
				}
			} else {
				if(ctx.parseOnlyFrameDelay) {
					psdParser.ReparseFrameDelays(ctx.targetTemplate!, Project, ctx.timelines);

				} else {
					TemplateParser.ReparseLayerResult result = psdParser.ReparseLayer(ctx.selectedLayer!, ctx.targetTemplate,
						ctx.parseAllFrames, ctx.currentFrameIndex, ctx.timelineType);
					ctx.reparsedLayersInfo = result.ReparseLayerInfo;
					ctx.needToSavePsd |= result.LayerIdChanged;
				}
			}
		}

		/// <summary>
		/// Only MethodRestoreException inner exceptions are shown and absorbed. Handle rethrows any
		/// others in a new AggregateException. Validation text, when present, is only shown and
		/// does not stop parsing, so this always returns true.
		/// </summary>
		private bool ParsePSDRestore(PSDParseContext ctx, TemplateFrameInfo templateFrame, TemplateParser psdParser) {
			try {
				psdParser.RestoreFromProject(Project, templateFrame);
			} catch(AggregateException aggregateException) {
				aggregateException.Handle(x => {
					if(x is ProjectMethodSaver.MethodRestoreException mre) {
						ShowErrorMessageBox(string.Format(StringResources.MainFormMBMethodRestoreFailedFmt1, mre.Message));
						return true;
					}
					return false;
				});

			}

			string validationResult = psdParser.Validate(Project, templateFrame, ctx);
			if(!string.IsNullOrWhiteSpace(validationResult)) {
				UserInteractionProvider.Show(validationResult, "");
			}
			return true;
		}

		/// <summary>
		/// A full parse goes through every document and every frame being parsed. It selects the
		/// frame and exports only the orientations stored in that document, while an AllInOne
		/// document exports them all. A partial parse exports only the selected layer's document,
		/// using the reparsed layer info for each frame.
		/// </summary>
		private bool ParsePSDExport(PSDParseContext ctx) {
			var exporter = new ImageExporter(ctx.application, Project, ctx.targetTemplate!.Subsizes, ctx.animationData, ctx.parseAllFrames, ctx.timelineType);

			if(ctx.parseAllLayers) {
				foreach(var nfo in TemplateParser.EnumerateDocuments(ctx.application, Project)) {
					var firstOrientation = ctx.targetTemplate!.Frames.First().orientations.Values.First();
					using(new PhotoUtils.ZoomOptimizer(nfo.Doc)) {
						foreach(int frameIdx in TemplateParser.EnumerateFrames(ctx.targetTemplate, ctx.parseAllFrames, ctx.currentFrameIndex)) {
							if(ctx.timelineType == TimelineType.FRAME_ANIMATION) {
								TemplateParser.CheckedSelectFrameByIndex(ctx.application, frameIdx);
							}
							using(TmpFrameKeeper.Create(ctx.application, ctx.targetTemplate, frameIdx, false)) {
								using(ExclusiveVisibility visibility = ExclusiveVisibility.Create(nfo.Doc, firstOrientation)) {
									var infos = ctx.targetTemplate.Frames[frameIdx].orientations
										.Where(x => nfo.DocInfo.Type == ProjectDocument.TYPE.AllInOne || nfo.DocInfo.Type == Ptt2Project.GetDocTypeByOrientation(x.Key));
									exporter.ExportImagesToFolder(ctx.resourcesFolderPath, infos.ToDictionary(x => x.Key, x => x.Value), visibility);
								}
							}
						}
					}
				}
			} else {
				Document psDoc = ctx.selectedLayer!.Parent.TemplateFrame.parent.Documents[ctx.selectedLayer.Parent.Orientation].Find(ctx.application);
				psDoc.Application.ActiveDocument = psDoc;
				using(new PhotoUtils.ZoomOptimizer(psDoc)) {
					foreach(int frameIdx in TemplateParser.EnumerateFrames(ctx.targetTemplate, ctx.parseAllFrames, ctx.currentFrameIndex)) {
						TemplateParser.ReparseLayerInfo reparsedLayerInfo = ctx.reparsedLayersInfo[frameIdx];
						if(ctx.timelineType == TimelineType.FRAME_ANIMATION) {
							TemplateParser.CheckedSelectFrameByIndex(ctx.application, frameIdx);
						}
						using(TmpFrameKeeper.Create(ctx.application, ctx.targetTemplate, frameIdx, false)) {
							exporter.ExportImagesToFolder(ctx.resourcesFolderPath, reparsedLayerInfo.reparsedLayerInfo, psDoc);
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checked only for a single-frame full reparse, where the new frame must keep the old
		/// frame's structure. Each old orientation must still exist. Layers, sprites, user images
		/// and image layers must match by id in order, and sprite groups must have the same sets of
		/// linked ids. Orientations found only in the new frame are not compared.
		/// </summary>
		private void ValidateAfterPSDParse(PSDParseContext ctx) {
			if(ctx.parseAllLayers && !ctx.parseAllFrames) {
				var wrongStructureException = new PsExportException(StringResources.MainFormExPSDStructureChanged);
				TemplateFrameInfo targetFrame = this.template!.Frames[ctx.currentFrameIndex];
				TemplateFrameInfo currentFrame = ctx.targetTemplate!.Frames[ctx.currentFrameIndex];
				foreach(var @this in targetFrame.orientations) {
					if(!currentFrame.orientations.ContainsKey(@this.Key)) {
						throw wrongStructureException;
					}
					TemplateOrientationInfo targetOrientation = @this.Value;
					TemplateOrientationInfo currentOrientation = currentFrame.orientations[@this.Key];
					ValidateFrameCollection(targetOrientation.Layers, currentOrientation.Layers, wrongStructureException);
					ValidateFrameCollection(targetOrientation.Sprites, currentOrientation.Sprites, wrongStructureException);
					ValidateFrameCollection(targetOrientation.UserImages, currentOrientation.UserImages, wrongStructureException);
					ValidateFrameCollection(targetOrientation.ImageLayers, currentOrientation.ImageLayers, wrongStructureException);
					{
						List<TemplateSpriteGroupInfo> orientationData = targetOrientation.SpriteGroups;
						List<TemplateSpriteGroupInfo> frameData = currentOrientation.SpriteGroups;

						if(orientationData.Count != frameData.Count) {
							throw wrongStructureException;
						}
						if(orientationData.Zip(frameData, (a, b) => a.LinkedIds.SetEquals(b.LinkedIds)).Any(x => !x)) {
							throw wrongStructureException;
						}
					}
				}
			}
		}

		/// <summary>
		/// parseOnlyFrameDelay is accepted only with parseAllFrames true and parseAllLayers false.
		/// Early refusals send an analytics event and return an unsuccessful result. Transform
		/// controls are switched off during parsing and turned back on in finally if they were on.
		/// Succeded is set only after the frames are saved and layer info is copied.
		/// PsExportException is shown, while other exceptions leave after the finally block has
		/// run.
		/// </summary>
		public PSDParseResult ParsePSD(bool parseAllLayers, bool parseAllFrames, bool parseOnlyFrameDelay, TemplateLayerInfoBase? selectedLayer, int currentFrameIndex) {
			if(parseOnlyFrameDelay) {
				if(!parseAllFrames || parseAllLayers) {
					throw new ArgumentException($"When {nameof(parseOnlyFrameDelay)}==true, the {nameof(parseAllLayers)} must be false and {nameof(parseAllFrames)} must be true");
				}
			}

			var result = new PSDParseResult();
			ExecuteWithPsApplication(application => {

				var psdParser = new TemplateParser(application);
				if(!ParsePSDInit(parseAllLayers, parseAllFrames, parseOnlyFrameDelay, application, selectedLayer, currentFrameIndex, out PSDParseContext? ctx)) {
					GA.ParseEvent.Send("error", "validation failed");
					return;
				}
				if(!ParsePSDValidate(ctx!, psdParser)) {
					GA.ParseEvent.Send("error", "validation failed");
					return;
				}
				if(!ParsePSDCollectInfo(ctx!)) {
					GA.ParseEvent.Send("error", "validation failed");
					return;
				}

				bool wasTransformControlsEnabled = PhotoUtils.GetTransformControlsState(application);
				if(wasTransformControlsEnabled) {
					PhotoUtils.SetTransformControlsState(application, false);
				}

				try {
					ParsePSDBeforeParse(ctx!, psdParser);
					using(new AnimationProtectionKeeper(application, Project)) {
						ParsePSDParse(ctx!, psdParser);
						ValidateAfterPSDParse(ctx!);

						if(!parseOnlyFrameDelay) {
							// Project-side settings are restored into each parsed frame while that
							// frame is selected in Photoshop.
							foreach(int frameIdx in TemplateParser.EnumerateFrames(ctx!.targetTemplate!, parseAllFrames, currentFrameIndex)) {
								if(ctx.timelineType == TimelineType.FRAME_ANIMATION) {
									TemplateParser.CheckedSelectFrameByIndex(ctx.application, frameIdx);
								}
								ParsePSDRestore(ctx, ctx.targetTemplate.Frames[frameIdx], psdParser);
							}

							// Duplicate ids fixed by the parser changed the PSD, so they also
							// trigger the offer to save it.
							var (idsWasFixed, resolveDupError) = psdParser.ResolveDuplicatedIds(ctx.targetTemplate!, Project);
							ctx.needToSavePsd |= idsWasFixed;
							if(!string.IsNullOrWhiteSpace(resolveDupError)) {
								UserInteractionProvider.Show(resolveDupError, StringResources.MBTitleWarning,
									UserResponseOption.OK, MessageType.Warning, MessageDefaultButton.Button1);
							}

							ParsePSDExport(ctx);

							foreach(int frameIdx in TemplateParser.EnumerateFrames(ctx.targetTemplate, parseAllFrames, currentFrameIndex)) {
								TemplateFrameInfo frame = ctx.targetTemplate.Frames[frameIdx];
								UpdateSpritesInResources(ctx.parseAllLayers, frame, selectedLayer);
							}
						}
						// Frame data is saved to the project even for a delay-only parse.
						foreach(int frameIdx in TemplateParser.EnumerateFrames(ctx!.targetTemplate, parseAllFrames, currentFrameIndex)) {
							TemplateFrameInfo frame = ctx.targetTemplate!.Frames[frameIdx];
							psdParser.SaveToProject(frame, Project);
						}
					}
					// The parsed template replaces the field directly, without the Template
					// setter's change notification.
					if(!ReferenceEquals(template, ctx!.targetTemplate)) {
						template = ctx.targetTemplate;
					}
					// Frame records no longer referenced by any template frame are removed. For
					// example, old keys {10, 11, 12} with new frame ids {10, 12} remove 11.
					if(parseAllFrames && parseAllLayers && !parseOnlyFrameDelay) {
						// drop usused (deleted) frames
						foreach(ProjectDocument docInfo in Project.GetAllDocuments()) {
							var oldFrames = docInfo.FrameDict.Keys;
							var newIds = ctx.targetTemplate!.Frames.Select(x => x.docType2ID[docInfo.Type]);
							int[] framesToRemove = [.. oldFrames.Except(newIds)];
							docInfo.RemoveFrames(framesToRemove);
						}
					}

					foreach(var nfo in ctx.reparsedLayersInfo) {
						result.ReparsedLayersInfo.Add(nfo.Key, nfo.Value);
					}
					result.Succeded = true;

					TemplateResourcesGenerator.GenerateTemplateXML(ctx.resourcesFolderPath, Project, template);
				} catch(PsExportException e) {
					GA.ParseEvent.Send("error", "PsExport", e.Message);
					ShowErrorMessageBox(e.Message);
				} finally {
					// Runs whether or not parsing succeeded. Succeded decides between restoring
					// the backup and deleting it, and IO errors there are only shown.
					try {
						RestoreBackupResources(result, ctx!);
					} catch(IOException ioe) {
						ShowErrorMessageBox(ioe.Message);
					}
					if(ctx!.needToSavePsd && template != null) {
						ProposePsdSaving(application, ctx.targetTemplate!);
					}
					if(wasTransformControlsEnabled) {
						// restore state as it was before the parsing process
						try {
							PhotoUtils.SetTransformControlsState(application, true);
						} catch(COMException) {
							// can't restore - PS process was stoped probably.
						}
					}
				}
			});
			return result;
		}

		/// <summary>
		/// Subsizes are copied only when enabled, so a disabled project leaves the template with
		/// none. NoMetaSettings are keyed by ImageIndex. The shared auto-resize and preprocess
		/// values follow through UpdateTemplate.
		/// </summary>
		private void UpdateTemplateOnReparse(TemplateInfo? templateInfo) {
			if(templateInfo != null) {
				templateInfo.Subsizes.Clear();
				if(Project.Subsizes.Enabled) {
					templateInfo.Subsizes.UnionWith(Project.Subsizes);
				}

				templateInfo.NoMetaSettings.Clear();
				foreach(NoMetaSettings setting in Project.NoMetaSettings) {
					templateInfo.NoMetaSettings.Add(setting.ImageIndex, setting);
				}
			}
			UpdateTemplate(templateInfo);
		}

		/// <summary>
		/// A null template is ignored. Otherwise project auto-resize values and preprocess settings
		/// overwrite the template's.
		/// </summary>
		public void UpdateTemplate(TemplateInfo? templateInfo) {
			if(templateInfo != null) {
				templateInfo.AutoResize.Enabled = Project.AutoResize.Enabled;
				templateInfo.AutoResize.MinSize = Project.AutoResize.MinSize;
				templateInfo.AutoResize.ImageIndex = Project.AutoResize.ImageIndex;
				templateInfo.PreProcess.Update(Project.Preprocess.ToTemplate());
			}
		}

		#endregion Load/reparse photoshop document(s)
		#region PS/Documents execution support

		[DebuggerNonUserCode]
		public void ExecuteWithPsApplication(PsAppStore.ApplicationCallback action) {
			photoshopRunner.ExecuteWithPsApplication(action);
		}

		/// <summary>
		/// The callback is skipped when any project document cannot be activated or opened. The
		/// error has already been shown by then.
		/// </summary>
		[DebuggerNonUserCode]
		public void ExecuteWithPsApplicationAndProjectDocs(PsAppStore.ApplicationCallback action) {
			ExecuteWithPsApplication(psApp => {
				if(ActivateProjectDocument(psApp, Project)) {
					action(psApp);
				}
			});
		}

		public bool ActivateProjectDocument(Application application, Ptt2Project pttProject) {
			return ActivateProjectDocument(application, pttProject.GetAllDocuments(), out var _, false);
		}

		/// <summary>
		/// Documents are activated in order, so the last one ends up active. Documents that are not
		/// open are opened. The first failure stops the loop and returns false, after showing an
		/// error or asking whether to go on without documents when userCanProcessdWithoutDocuments
		/// is set. proceedWithoutDocuments carries that answer. On success it is false.
		/// </summary>
		private bool ActivateProjectDocument(Application application, IEnumerable<ProjectDocument> docs, out bool proceedWithoutDocuments, bool userCanProcessdWithoutDocuments = true) {
			foreach(ProjectDocument info in docs) {
				string path = info.Path;
				Document? nextDocument = PhotoUtils.FindDocumentByPath(application, path);
				if(nextDocument != null) {
					application.ActiveDocument = nextDocument;
				} else {
					try {
						PhotoUtils.OpenCorrected(application, path);
					} catch(Exception e) {
						string message = string.Format(StringResources.MainFormMBFailed2OpenDocFmt2, path, e.Message);
						if(!userCanProcessdWithoutDocuments) {
							ShowErrorMessageBox(message);
							proceedWithoutDocuments = false;
						} else {
							message += "\n" + StringResources.MainFormMBOpenNoPSD;
							var response = UserInteractionProvider.Show(message, StringResources.MainFormMBOpenNoPSDTitle,
							UserResponseOption.OKCancel, MessageType.Question, MessageDefaultButton.Button1);
							proceedWithoutDocuments = response == UserResponse.OK;
						}
						return false;
					}
				}
			}
			proceedWithoutDocuments = false;
			return true;
		}

		/// <summary>
		/// With frame animation, each frame of each document is selected in turn before the action
		/// runs. Without it, the action runs once per document. In both cases the action gets
		/// application.ActiveDocument, not docData.Doc.
		/// </summary>
		public void ForEveryFrame(Action<Document> action) {
			ExecuteWithPsApplication(application => {
				if(TimelineUtils.GetTimelineType(application) == TimelineType.FRAME_ANIMATION) {
					foreach(var docData in TemplateParser.EnumerateDocuments(application, Project)) {
						foreach(FrameInfo f in TimelineUtils.GetFrameAnimationFromCurrentDocumentState(application).ByIndex) {
							TimelineUtils.SelectFrame(application, f);
							action(application.ActiveDocument);
						}
					}
				} else {
					foreach(var docData in TemplateParser.EnumerateDocuments(application, Project)) {
						action(application.ActiveDocument);
					}
				}
			});

		}
		#endregion PS/Documents execution support
		#region Template Ed support - Layers insertion

		/// <summary>
		/// A new layer set is added to every orientation, and afterCreation runs for each. When the
		/// requested name equals the default (ignoring case), sets matched by checkName are counted
		/// and a number is appended until the name is free. For example, "Sticker 1" and "Sticker
		/// 2" give a count of 2, "Sticker 2" is taken, so "Sticker 3" is used. layerName is
		/// captured, so once the chosen name differs from the default, later orientations reuse it.
		/// Finally, every created set gets Normal blend mode in every frame.
		/// </summary>
		public void AddNewLayerSet(string layerName, string defaultName, Func<string, bool> checkName, Action<LayerSet>? afterCreation = null) {
			var newSets = new Dictionary<Document, List<LayerSet>>();

			void remember(Document doc, LayerSet set) {
				if(!newSets.ContainsKey(doc)) {
					newSets[doc] = [];
				}
				newSets[doc].Add(set);
			}

			ExecuteWithPsApplication(application => {
				AddItemIntoAllOrientations(new((doc, orientation, sets, layers) => {
					if(string.Equals(defaultName, layerName, StringComparison.OrdinalIgnoreCase)) {
						int copyIndex = 0;
						var namesWithTheDefaultPrefix = new List<string>();
						foreach(LayerSet s in sets) {
							string name = s.Name;
							if(checkName(name)) {
								++copyIndex;
								namesWithTheDefaultPrefix.Add(name);
							}
						}
						string newName = LangUtils.AddSuffixIfRequired(layerName, " " + LangUtils.Int2Str(copyIndex));
						while(namesWithTheDefaultPrefix.Contains(newName, StringComparer.OrdinalIgnoreCase)) {
							++copyIndex;
							newName = LangUtils.AddSuffixIfRequired(layerName, " " + LangUtils.Int2Str(copyIndex));
						}
						layerName = newName;
					}
					LayerSet set = sets.Add();
					set.Name = layerName;
					remember(doc, set);

					afterCreation?.Invoke(set);
				}));
				ForEveryFrame(new(doc => {
					// Documents where no set was created get an empty list, so this pass skips
					// them.
					IEnumerable<LayerSet> createdSets = newSets.TryGetValue(doc, out var list) ? list : [];

					foreach(LayerSet set in createdSets) {
						set.BlendMode = PsBlendMode.psNormal;
					}
				}));
			});
		}

		public void InsertFaceLayer(string layerName) {
			AddItemIntoAllOrientations(new((doc, orientation, sets, layers) => {
				FaceExport.InsertFSO(doc, layers, layerName);
			}));
		}

		public void InsertFrameLayer(string layerName) {
			AddItemIntoAllOrientations(new((doc, orientation, sets, layers) => {
				BlankTemplate.InsertFrameLayer(layers, layerName);
			}));

		}

		/// <summary>
		/// The set gets an embedded smart-object copy of the sticker stub file, moved inside it and
		/// given the set's name.
		/// </summary>
		public void InsertStickerLayer(string layerName) {
			AddNewLayerSet(layerName, Layers.StickerDefaultName, Layers.IsStickerName, set => {
				ArtLayer layer = PhotoUtils.EmbedSmartObjectFromFile(PhotoUtils.GetParentDocument(set).Application,
					FileResourcesPathResolver.Resolve("Data", "stickerstub.psb"), true);
				layer.Move(set, PsElementPlacement.psPlaceInside);
				layer.Name = set.Name;
			});
		}

		/// <summary>
		/// The new set receives an empty art layer.
		/// </summary>
		public void InsertGraphicLayer(string layerName) {
			AddNewLayerSet(layerName, Layers.GraphicLayerDefaultName, Layers.IsGraphicLayerName, set => set.ArtLayers.Add());
		}

		/// <summary>
		/// The texture file is embedded, fitted to the document, rasterized and then moved into the
		/// new set.
		/// </summary>
		public void InsertImageLayer(string layerName) {
			AddNewLayerSet(layerName, Layers.ImageDefaultName, Layers.IsImageLayerName, set => {
				Application app = set.Application;
				Document doc = app.ActiveDocument;
				string texPath = FileResourcesPathResolver.Resolve("Data", "texture.jpg");
				PhotoUtils.EmbedFile(app, texPath);
				ArtLayer layer = doc.ActiveLayerAsArtLayer();
				PhotoUtils.FitLayerSize(layer, doc);

				PhotoUtils.RasterizeSelectedLayer(app);
				layer.Move(set, PsElementPlacement.psPlaceInside);
			});
		}

		public void InsertFaceWarpMeshLayer(string layerName) {
			AddItemIntoAllOrientations(new((doc, orientation, sets, layers) => {
				FaceWarpMeshExport.InsertMeshLayer(doc, layers, layerName);
			}));
		}

		public void InsertFigureLayer(string layerName, bool crop) {
			AddItemIntoAllOrientations(new((doc, orientation, sets, layers) => {
				if(crop) {
					FigureExport.InsertCroppedFigure(doc, layers, layerName);
				} else {
					FigureExport.InsertFigure(doc, layers, layerName);
				}
			}));
		}

		/// <summary>
		/// Binds a document if the project has none, activates all project documents, and asks to
		/// turn off quick mask. Only then does addingAction run for each orientation of each
		/// document, with ruler units set to pixels. Declining any step returns without adding
		/// anything.
		/// </summary>
		public void AddItemIntoAllOrientations(Action<Document, TemplateOrientation, LayerSets, ArtLayers> addingAction) {
			ExecuteWithPsApplication(application => {
				BindCurrentDocumentIfNeeded(application);
				if(!ActivateProjectDocument(application, Project)) {
					return;
				}

				if(!AutoDisableQuickMaskOrCancel()) {
					return;
				}

				using(new RulerUnitsKeeper(application, PsUnits.psPixels)) {
					foreach(var docData in TemplateParser.EnumerateDocuments(application, Project)) {
						Document doc = docData.Doc;
						foreach(var orientationData in TemplateParser.EnumerateOrientations(docData.DocInfo, doc)) {
							addingAction(doc, orientationData.Orientation, orientationData.LayerSets, orientationData.ArtLayers);
						}
					}
				}
			});
		}
		#endregion Template Ed support - Layers insertion
		#region Template Ed support - User Image support

		/// <summary>
		/// The FIXED_RATIO and DISPLACEMENT_MAP flags of the current type carry over to the new
		/// type. The conversion is refused when the new type cannot support a flag that is
		/// currently on. The document is found from the user image's orientation and must pass the
		/// quick-mask check first.
		/// </summary>
		public void ConvertUserImageType(TemplateUserImageInfo ui, UserImage.UserImageType newType) {
			ExecuteWithPsApplication(app => {
				if(!ActivateProjectDocument(app, Project)) {
					return;
				}

				bool wasDisplacementEnabled = UserImage.IsDisplacementMapType(ui.UserImageType);
				bool wasFixedRatioEnabled = UserImage.IsFixedRatioType(ui.UserImageType);
				if(wasDisplacementEnabled | wasFixedRatioEnabled) {
					if(wasDisplacementEnabled && !UserImage.IsDisplacementMapSupported(newType) ||
					   wasFixedRatioEnabled && !UserImage.IsFixedRatioSupported(newType)) {
						UserInteractionProvider.Show(StringResources.ConvertUserImageTypeDispalcementMapAndFixedRatioAreUnsupportedMessage, StringResources.MBTitleError,
							  UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
						return;
					}
					if(wasFixedRatioEnabled) {
						newType |= UserImage.UserImageType.FIXED_RATIO;
					}
					if(wasDisplacementEnabled) {
						newType |= UserImage.UserImageType.DISPLACEMENT_MAP;
					}

				}
				ProjectDocument documentInfo = Project.GetDocumentInfoByOrientation(ui.Orientation);

				Document? document = PhotoUtils.FindDocumentByPath(app, documentInfo.Path);
				if(AutoDisableQuickMaskOrCancel(document!)) {
					UserImageConverter.ConvertTo(document!, ui, newType);
					UserInteractionProvider.Show(StringResources.MainFormConvertinDoneMessage);
				}
			});
		}

		/// <summary>
		/// A document that is not open is reopened through ActivateProjectDocument. Multi-frame
		/// templates select the layer's frame first, and the error shows frameIndex + 1 as a
		/// 1-based number. The Photoshop id of the art layer is used, or the layer set's id if
		/// there is no art layer. Returns true only when the selection call is reached. Exceptions
		/// are shown and give false.
		/// </summary>
		public bool SelectLayerInPhotoshop(TemplateLayerInfoBase? layerToSelect) {
			bool result = false;

			void showLayerNotFoundError(ProjectDocument documentInfo) {
				ShowErrorMessageBox(
					string.Format(StringResources.MainFormVMLayerNotFoundFmt1, Path.GetFileName(documentInfo.Path)));
				result = false;
			}

			void process(Application app) {
				ProjectDocument documentInfo = Project.GetDocumentInfoByOrientation(layerToSelect!.Orientation);

				var document = PhotoUtils.FindDocumentByPath(app, documentInfo.Path);
				if(document == null) {
					ActivateProjectDocument(app, Project);
					document = PhotoUtils.FindDocumentByPath(app, documentInfo.Path);
					if(document == null) {
						showLayerNotFoundError(documentInfo);
						return;
					}
				}
				app.ActiveDocument = document;

				if(Template!.FramesCount > 1) {
					int frameIndex = layerToSelect.Parent.TemplateFrame.index;
					if(!TimelineUtils.TrySelectFrameByIndex(app, frameIndex)) {
						string error = string.Format(StringResources.MainFormExNoSelectedLayerInFrameFmt2, layerToSelect.Name, (frameIndex + 1))
							+ "\n" + StringResources.MainFormMBFramesChangedReparse;
						ShowErrorMessageBox(error);
						result = false;
						return;
					}
				}

				ArtLayer? layerInfo = layerToSelect.LayerInfo.TryFindLayer(document);
				LayerSet? setIndo = layerToSelect.LayerInfo.TryFindLayerSet(document);
				if(layerInfo == null && setIndo == null) {
					showLayerNotFoundError(documentInfo);
					return;
				}
				int layerId = (layerInfo?.id ?? setIndo?.id) ?? 0;
				PhotoUtils.SelectLayerById(app, layerId, document.id, false, false);
				result = true;
			}

			try {
				ExecuteWithPsApplication(process);
			} catch(Exception e) {
				string error = StringResources.CanTSelectLayer + '\n' + e.Message;
				UserInteractionProvider.Show(error, StringResources.MBTitleError,
				  UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
				result = false;
			}

			return result;
		}

		private void RenameSubgroups(LayerSets sets) {
			PsRename(sets);
		}

		private void RenameUserPhotoRegions(ArtLayers artLayers) {
			PsRename(artLayers);
		}

		/// <summary>
		/// All names are registered with a counter of 0. Then each item is renamed only if
		/// UpdateName returns a name. For example, items "A", "A", "B": the first "A" keeps its
		/// name, the second becomes "A 2", and "B" is unchanged.
		/// </summary>
		private void PsRename<PsCollectionType>(PsCollectionType collection)
			where PsCollectionType : System.Collections.IEnumerable {
			var allNames = new SortedDictionary<string, int>();
			List<PsLayerOrSetWrapper> collectionItems = collection.Cast<object>().Select(PsLayerOrSetWrapper.FromObject).ToList();
			foreach(PsLayerOrSetWrapper item in collectionItems) {
				allNames[item.Name] = 0;
			}
			foreach(PsLayerOrSetWrapper item in collectionItems) {
				string newName = UpdateName(allNames, item.Name);
				if(newName != null) {
					item.Name = newName;
				}
			}
		}

		/// <summary>
		/// Returns null when no rename is needed. The first time a name is seen its counter goes to
		/// 1 and it is kept. Later duplicates get " n" with the smallest n above the counter that
		/// is not already a name, and that n becomes the new counter.
		/// </summary>
		private string UpdateName(SortedDictionary<string, int> allNames, string name) {
			string? retVal = null;
			if(allNames.TryGetValue(name, out int counter)) {
				if(counter > 0) {
					retVal = name;
					while(allNames.ContainsKey(retVal)) {
						retVal = name + ' ' + ++counter;
					}
				} else {
					++counter;
				}
				allNames[name] = counter;
			}
			return retVal!;
		}

		#endregion Template Ed support - User Image support
		#region Template Ed support - Frame animation support

		/// <summary>
		/// Needs a parsed template and an animated project. Duplication happens only if Photoshop's
		/// frames still match the template, and the copy is appended at the end. Returns (true,
		/// reparse needed) when Duplicate ran. Refusals and exceptions return (false, false).
		/// </summary>
		public (bool result, bool NeedReparse) DuplicateFrame(int frameIndex) {
			if(Template == null) {
				ShowErrorMessageBox(StringResources.MainFormMBDupFrameReparsePSD);
				return (false, false);
			}
			if(!Project.IsAnimated) {
				ShowErrorMessageBox(StringResources.MainFormMBDupFrameNoFrames);
				return (false, false);
			}

			TemplateFramesManager.FrameCopyResult? res = null;
			ExecuteWithPsApplicationAndProjectDocs(psApp => {
				try {
					TemplateFramesManager manager = new(Template, Project);
					TemplateFramesManager.AnimationChangeType compareRes = manager.CompareFrameAnimationStructure(psApp);
					if(compareRes == TemplateFramesManager.AnimationChangeType.ANIMATION_MISSING) {
						ShowErrorMessageBox(StringResources.MainFormMBDupFrameNoFrames);
						return;
					}
					if(compareRes != TemplateFramesManager.AnimationChangeType.SAME) {
						ShowErrorMessageBox(StringResources.MainFormMBFramesChangedReparse);
						return;
					}
					res = manager.Duplicate(psApp, frameIndex, TemplateFramesManager.PastePosition.AT_END);

					if(res.IsPSDReparseRequired) {
						if(res.ReparseReason == TemplateFramesManager.PSDReparseReason.INDEX_MISSMATCH) {
							ShowErrorMessageBox(StringResources.MainFormMBDupFrameIndexMissmatch);
						} else {
							ShowConfirmMessageBox(StringResources.MainFormMBDupFrameGeneralError);
						}
					}

				} catch(Exception e) {
					ShowErrorMessageBox(string.Format(StringResources.MainFormMBDupFrameFailedFmt1, e.Message));
				}
			});

			if(res == null) {
				return (false, false);
			}

			return (true, res.IsPSDReparseRequired);
		}

		/// <summary>
		/// A plug-in problem is offered for fixing first, and if the fix fails, false is returned.
		/// Frame 0's document-to-frame-id map is cleared and rebuilt from each document. A document
		/// without a timeline gets frame animation with DISP replace type and a delay value of 200.
		/// Each document's default frame record is re-keyed to its first frame id, and the first
		/// frame's delay is copied into the template.
		/// </summary>
		public bool EnableAnimationInAllDocuments(Application application) {
			DocumentStructureValidationResult pluginValidationResult = Validator3000DeluxeEdition.ValidatePlugIn(application);
			if(pluginValidationResult != DocumentStructureValidationResult.OK) {
				if(ValidationIsFailed(TryFixValidationError(application, new DocumentValidationInfo() { result = pluginValidationResult }))) {
					return false;
				}
			}

			TemplateFrameInfo? firstFrame = null;
			if(template != null) {
				firstFrame = template.Frames[0];
				firstFrame.docType2ID.Clear();
			}

			foreach(TemplateParser.EnumerateDocumentsInfo docData in TemplateParser.EnumerateDocuments(application, Project)) {
				ProjectDocument docInfo = docData.DocInfo;
				if(TimelineUtils.GetTimelineType(application) == TimelineType.NONE) {
					TimelineUtils.CreateFrameAnimation(application);
					TimelineUtils.SetFrameReplaceType(application, FrameReplaceType.DISP, null);
					TimelineUtils.SetFrameDelay(application, 200, null);
				}
				FrameInfo firstFrameInfo = TimelineUtils.GetFrameAnimationFromCurrentDocumentState(application).ByIndex[0];
				int firstFrameId = firstFrameInfo.id;
				UseCurrentFrameAsDefault(docInfo, firstFrameId);
				if(firstFrame != null) {
					firstFrame.docType2ID[docInfo.Type] = firstFrameId;
					firstFrame.delay = firstFrameInfo.delay;
				}
			}
			PanelUtils.ShowAnimationPanel(application, true);
			return true;
		}

		/// <summary>
		/// Saves the kept frame to the project. Then each document's frame records are reduced to
		/// that frame alone, stored under -1 as the default frame. The template is told to keep the
		/// same frame. An index beyond the frame count does nothing.
		/// </summary>
		public void KeepFrameData(Application app, int frameIndex) {
			if(template != null && template.FramesCount > frameIndex) {
				var parser = new TemplateParser(app);
				TemplateFrameInfo frame = template.Frames[frameIndex];
				parser.SaveToProject(frame, Project);
				foreach(KeyValuePair<ProjectDocument.TYPE, int> pair in frame.docType2ID) {
					ProjectDocument docInfo = Project.GetDocument(pair.Key);
					DocumentFrame frameToKeep = docInfo.FrameDict[pair.Value];
					docInfo.FrameDict.Clear();
					frameToKeep.frameId = -1;
					docInfo.FrameDict[-1] = frameToKeep;
				}
				template.KeepFrameAsDefault(frameIndex);
			}
		}

		/// <summary>
		/// The frame count comes from the template, or from Photoshop when there is no template.
		/// With more than one frame the user picks one to keep, and declining returns (false,
		/// false). Without a template, frames are only trimmed and (false, false) is returned, so
		/// animation stays on. With a template, each document selects the kept frame and its
		/// animation is deleted. dropTemplateData is true when any user image in the first frame
		/// was not visible.
		/// </summary>
		public (bool deleted, bool dropTemplateData) DeleteAnimation(Application application, IEditProjectUI editProjectUi) {
			int framesCount;
			int frameIndexToKeep = 0;
			if(Template == null) {
				framesCount = TimelineUtils.GetFrameAnimationFromCurrentDocumentState(application).ByIndex.Count;
			} else {
				framesCount = Template.FramesCount;
			}

			if(framesCount > 1) {
				int? selectedIndex = editProjectUi.AskUserForFrameIndexToKeep(framesCount);
				if(selectedIndex.HasValue) {
					frameIndexToKeep = selectedIndex.Value;
				} else {
					return (false, false);
				}
			}

			if(template != null) {
				KeepFrameData(application, frameIndexToKeep);
			} else {
				KeepSingleAnimationFrame(application, framesCount, frameIndexToKeep);
				return (false, false);
			}

			foreach(TemplateParser.EnumerateDocumentsInfo docData in TemplateParser.EnumerateDocuments(application, Project)) {
				try {
					TimelineUtils.SelectFrameByIndex(application, frameIndexToKeep);
				} catch(Exception) {
					// ignored
				}
				TimelineUtils.DeleteFrameAnimation(application);
			}

			TemplateInfo? currentTemplate = Template;
			bool hasHiddenUserImages = currentTemplate != null
				&& currentTemplate.Frames.First().orientations.SelectMany(x => x.Value.UserImages).Any(x => !x.wasVisible);
			return (true, hasHiddenUserImages);
		}

		/// <summary>
		/// Frames before the kept one are deleted first, so it moves to index 0. Then the frames
		/// after it are deleted starting at index 1. For example, 5 frames keeping index 2: delete
		/// 2 frames from 0, then 5 − 2 − 1 = 2 frames from 1. Errors, such as a zero-length range,
		/// are ignored. A single frame cannot be trimmed, so the user is told to reparse.
		/// </summary>
		private void KeepSingleAnimationFrame(Application application, int framesCount, int frameIndexToKeep) {
			void DeleteFrameRange(int startIndex, int count) {
				try {
					TimelineUtils.SelectFrames(application, startIndex, count);
					TimelineUtils.DeleteSelectedFrame(application);
				} catch(Exception) {
					// ignored
				}
			}

			if(framesCount == 1) {
				string message = StringResources.TestTool_KeepSingleAnimationFrame_ReparseNeeded + " " + StringResources.TestTool_KeepSingleAnimationFrame_ReparseAndTryAgainFmt;
				UserInteractionProvider.Show(message, StringResources.MBTitleWarning,
					UserResponseOption.OK, MessageType.Warning, MessageDefaultButton.Button1);
				return;
			}

			string question = StringResources.TestTool_KeepSingleAnimationFrame_ReparseNeeded + " " + StringResources.TestTool_KeepSingleAnimationFrame_AskToDeleteFrames;
			if(UserInteractionProvider.Show(question, StringResources.MBTitleWarning,
				UserResponseOption.OKCancel, MessageType.Warning, MessageDefaultButton.Button2) == UserResponse.OK) {
				foreach(TemplateParser.EnumerateDocumentsInfo docData in TemplateParser.EnumerateDocuments(application, Project)) {
					DeleteFrameRange(0, frameIndexToKeep);
					DeleteFrameRange(1, framesCount - frameIndexToKeep - 1);
				}
			}
		}

		#endregion PSD Ed support - Frame animation support

		#region Template Ed support - DisplacementMap support

		/// <summary>
		/// Works on Photoshop's active layer. It needs an open document, quick mask off, a smart
		/// object, and a frame, figure or cropped-figure name. If the layer already has the
		/// displacement-map type, the user is told and nothing changes.
		/// </summary>
		public void EditActiveLayerDisplacementMap() {
			ExecuteWithPsApplication(app => {
				string wrongLayerError = StringResources.MainFormMBDMWrongLayer;
				Document? document = null;
				ArtLayer? layer = null;
				try {
					document = app.ActiveDocument;
				} catch(COMException) {
					ShowErrorMessageBox(StringResources.MainFormMBNoOpenDocs);
					return;
				}
				if(!AutoDisableQuickMaskOrCancel(document)) {
					return;
				}
				try {
					layer = document.ActiveLayerAsArtLayer();
				} catch(Exception) {
					ShowErrorMessageBox(wrongLayerError);
					return;
				}

				if(layer.Kind != PsLayerKind.psSmartObjectLayer) {
					ShowErrorMessageBox(wrongLayerError);
					return;
				}

				string layerName = layer.Name;
				if(!UserImage.IsFrameName(layerName) && !UserImage.IsFigureName(layerName) && !UserImage.IsFigureCroppedName(layerName)) {
					ShowErrorMessageBox(wrongLayerError);
					return;
				}

				if(UserImage.GetUserPhotoRegionType(layerName).HasFlag(UserImage.UserImageType.DISPLACEMENT_MAP)) {
					UserInteractionProvider.Show(StringResources.MainFormMBDMAlreadyEnabled, string.Empty);
					return;
				}
				SwitchLayerDisplacementMapMode(document, layer, true);
			});
		}

		/// <summary>
		/// The mode is turned on when the user image has no DisplacementMap and turned off
		/// otherwise. The layer is looked up in the document for the image's orientation, and a
		/// missing layer is reported.
		/// </summary>
		public void EditDisplacementMap(TemplateUserImageInfo? userImageInfo) {
			if(userImageInfo != null) {
				ExecuteWithPsApplication(application => {
					Document psDoc = userImageInfo.Parent.TemplateFrame.parent.Documents[userImageInfo.Orientation].Find(application);
					application.ActiveDocument = psDoc;
					if(!AutoDisableQuickMaskOrCancel(psDoc)) {
						return;
					}

					ArtLayer layer;
					try {
						layer = userImageInfo.FindPsLayer(psDoc);
					} catch(PsExportException e) {
						UserInteractionProvider.Show(e.Message + "\n" + StringResources.MainFormMBDMLayerNotFoundSuffix,
								StringResources.MainFormMBDMLayerNotFoundTitle, UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
						return;
					}
					bool turnDisplacementMapModeOn = userImageInfo.DisplacementMap == null;

					SwitchLayerDisplacementMapMode(psDoc, layer, turnDisplacementMapModeOn);
				});
			}
		}

		/// <summary>
		/// Turning the mode on adds the name prefix when it is absent, and only a smart object may
		/// be renamed. Turning it off asks for confirmation before the prefix is removed. If the
		/// prefix is already there, nothing is renamed, but the result message and analytics event
		/// still follow.
		/// </summary>
		private void SwitchLayerDisplacementMapMode(Document doc, ArtLayer layer, bool turnDisplacementMapModeOn) {
			string layerName = layer.Name;
			if(!UserImage.IsDisplacementMapSupported(layerName)) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBDMLayerNotSupportedFmt1, layerName));
				return;
			}

			string result;
			if(turnDisplacementMapModeOn) {
				if(!UserImage.ContainsDisplacementMapPrefix(layerName)) {
					if(layer.Kind == PsLayerKind.psSmartObjectLayer) {
						string newName = UserImage.AddDisplacementMapPrefix(layerName);
						LayerRenameCrunch(doc, layer, newName);
					} else {
						ShowErrorMessageBox(string.Format(StringResources.MainFormMBDMLayerNotSMFmt1, layer.Kind));
						return;
					}
				}
			} else {
				string message = StringResources.MainFormMBDMConfirmDisabling;
				if(UserInteractionProvider.Show(message,
					StringResources.MainFormMBDMConfirmDisablingTitle,
					UserResponseOption.OKCancel, MessageType.None, MessageDefaultButton.Button1) == UserResponse.OK) {
					string newName = UserImage.RemoveDisplacementMapPrefix(layerName);
					LayerRenameCrunch(doc, layer, newName);
				} else {
					return;
				}
			}

			result = turnDisplacementMapModeOn ? StringResources.MainFormMBDMEnabled : StringResources.MainFormMBDMDisabled;
			UserInteractionProvider.Show(result, StringResources.MainFormMBDMChangedTitle);
			GA.FeatureEvent.Send(turnDisplacementMapModeOn ? "enable" : "disable", "DistortionMode");
		}

		#endregion Template Ed support - DisplacementMap support
		#region Template Ed support - Fixed Ratio support

		public void ToggleFixedRatioMode(TemplateUserImageInfo? userImageInfo) {
			if(userImageInfo != null) {
				ExecuteWithPsApplication(application => {
					Document psDoc = userImageInfo.Parent.TemplateFrame.parent.Documents[userImageInfo.Orientation].Find(application);
					application.ActiveDocument = psDoc;
					if(!AutoDisableQuickMaskOrCancel(psDoc)) {
						return;
					}

					ArtLayer layer;
					try {
						layer = userImageInfo.FindPsLayer(psDoc);
					} catch(PsExportException e) {
						UserInteractionProvider.Show(e.Message + "\n" + StringResources.MainFormMBDMLayerNotFoundSuffix,
								StringResources.MainFormMBDMLayerNotFoundTitle, UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
						return;
					}
					// The mode flips relative to the current user image type.
					bool turnFixedRatioModeOn = !userImageInfo.UserImageType.IsFixedRatioType();

					ToggleFixedRatioMode(psDoc, layer, turnFixedRatioModeOn);
				});
			}
		}

		/// <summary>
		/// Works like the displacement-map switch. Enabling it on a displacement-map layer asks for
		/// confirmation first. Disabling removes the prefix without asking.
		/// </summary>
		private void ToggleFixedRatioMode(Document doc, ArtLayer layer, bool turnFixedRatioModeOn) {
			string layerName = layer.Name;
			if(!UserImage.IsFixedRatioSupported(layerName)) {
				ShowErrorMessageBox(string.Format(StringResources.MainFormMBDMLayerNotSupportedFmt1, layerName));
				return;
			}

			string result;
			if(turnFixedRatioModeOn) {
				if(!UserImage.ContainsFixedRatioPrefix(layerName)) {
					if(layer.Kind == PsLayerKind.psSmartObjectLayer) {
						if(UserImage.IsDisplacementMapName(layerName)) {
							string message = StringResources.TestToolToggleFixedRatioModeDisplacementMapWillBeDisabled + "\n" + StringResources.MainFormMBDMConfirmDisabling;
							if(UserInteractionProvider.Show(message, StringResources.MainFormMBDMConfirmDisablingTitle,
											UserResponseOption.OKCancel, MessageType.None, MessageDefaultButton.Button1) != UserResponse.OK) {
								return;
							}
						}
						string newName = UserImage.AddFixedRatioPrefix(layerName);
						LayerRenameCrunch(doc, layer, newName);
					} else {
						ShowErrorMessageBox(string.Format(StringResources.MainFormMBDMLayerNotSMFmt1, layer.Kind));
						return;
					}
				}
			} else {
				string newName = UserImage.RemoveFixedRatioPrefix(layerName);
				LayerRenameCrunch(doc, layer, newName);
			}

			result = turnFixedRatioModeOn ? StringResources.MainFormMBFREnabled : StringResources.MainFormMBFRDisabled;
			UserInteractionProvider.Show(result, StringResources.MainFormMBFRChangedTitle);
			GA.FeatureEvent.Send(turnFixedRatioModeOn ? "enable" : "disable", "FixedRatioMode");
		}

		/// <summary>
		/// While a layer is active its rename is routed through another layer. Any other art layer
		/// is made active, or a temporary one is added when there is none. In finally, the
		/// previously active layer is restored and the temporary layer deleted, even if the rename
		/// failed.
		/// </summary>
		private void LayerRenameCrunch(Document doc, ArtLayer layer, string newName) { // fixes the Photoshop restriction on layer renaming
			object oldLayer = doc.ActiveLayer;
			ArtLayer? tmpLayer = null;
			try {
				ArtLayer? currLayer = layer;
				if(ReferenceEquals(doc.ActiveLayer, layer)) {
					currLayer = doc.ArtLayers.Cast<ArtLayer>().FirstOrDefault(x => !ReferenceEquals(x, layer));
					if(currLayer == null) {
						currLayer = tmpLayer = doc.ArtLayers.Add();
					}
				}

				doc.ActiveLayer = currLayer;
				layer.Name = newName;

			} catch(COMException) {
				ShowErrorMessageBox(StringResources.MainFormMBLayerRenameFailed);
			} finally {
				doc.ActiveLayer = oldLayer;
				if(tmpLayer != null) {
					tmpLayer.Delete();
				}
			}
		}

		#endregion Template Ed support - Fixed Ratio support

		#region Sprites and subsizes

		/// <summary>
		/// Without updateAll, only the selected layer's orientation is refreshed, and a missing
		/// selection is reported.
		/// </summary>
		public void UpdateSpritesInResources(bool updateAll, TemplateFrameInfo templateFrame, TemplateLayerInfoBase? selectedLayer) {
			var orientations = new SortedSet<TemplateOrientation>();
			if(!updateAll) {
				if(selectedLayer == null) {
					ShowErrorMessageBox(StringResources.MainFormMBNoSelectedLayer);
					return;
				}
				orientations.Add(selectedLayer.Orientation);
			} else {
				foreach(TemplateOrientation orientation in templateFrame.orientations.Keys) {
					orientations.Add(orientation);
				}
			}
			UpdateSpritesInResources(orientations, templateFrame);
		}

		/// <summary>
		/// For every rasterization of every user image in the chosen orientations, the sprite PNG
		/// is copied and resized once per template subsize.
		/// </summary>
		public void UpdateSpritesInResources(ISet<TemplateOrientation> orientations, TemplateFrameInfo templateFrame) {
			ISet<int> subsizes = templateFrame.parent.Subsizes;
			foreach(KeyValuePair<TemplateOrientation, TemplateOrientationInfo> pair in templateFrame.orientations.Where(p => orientations.Contains(p.Key))) {
				foreach(SQMethodRasterization rasterization in pair.Value.UserImages.SelectMany(ui => SQMethodRasterization.Select(ui))) {
					UpdateSubsizesOfSprite(rasterization, subsizes);
				}
			}
		}

		private static void UpdateSubsizesOfSprite(SQMethodRasterization rasterization, ISet<int> subsizes) {
			DocumentInfo documentInfo = rasterization.UserImage.Parent.TemplateFrame.parent.Documents[rasterization.UserImage.Orientation];
			foreach(int subsize in subsizes) {
				string folderName = Xml.Subsizes.FolderName(subsize);
				// The copy goes into a subfolder beside the sprite, named by
				// Subsizes.FolderName(subsize), with the same file name. The scale comes from
				// Subsizes.CalculateScale for that document.
				string targetPath = Path.Combine(Path.GetDirectoryName(rasterization.SpriteFilePath)!, folderName, rasterization.SpriteFileName);
				ImageExporter.CopyAndResizePNG(rasterization.SpriteFilePath, targetPath, Xml.Subsizes.CalculateScale(subsize, documentInfo));
			}
		}

		/// <summary>
		/// Picks the smallest project subsize at least as large as the longer side. For example,
		/// subsizes {512, 1024, 2048} and 800×600 give 1024. 3000×100 fits none and gives
		/// OriginalSize (-1). Project.Subsizes.Enabled is not checked here.
		/// </summary>
		public int GetSubsize(int width, int height) {
			int maxDimension = Math.Max(width, height);
			int bestSubsize = int.MaxValue;
			foreach(int subsize in Project.Subsizes) {
				if(subsize < bestSubsize && subsize >= maxDimension) {
					bestSubsize = subsize;
				}
			}
			if(bestSubsize == int.MaxValue) {
				return OriginalSize;
			}
			return bestSubsize;
		}

		/// <summary>
		/// Returns an empty list when subsizes are disabled. When any exist, the original-size
		/// entry comes first, followed by the sizes in set order.
		/// </summary>
		public List<SubsizeInfo> GetSubsizes() {
			var subsizes = new List<SubsizeInfo>();
			if(Project.Subsizes.Enabled) {
				if(Project.Subsizes.Count > 0) {
					subsizes.Add(SubsizeInfo.OriginalSubsize);
				}
				foreach(int size in Project.Subsizes) {
					subsizes.Add(new SubsizeInfo() { size = size });
				}
			}
			return subsizes;
		}

		/// <summary>
		/// ToString formats size into fmt. OriginalSubsize replaces fmt with a fixed label.
		/// </summary>
		public class SubsizeInfo {
			public static readonly SubsizeInfo OriginalSubsize = new() { size = OriginalSize, fmt = StringResources.MainFormOriginalSize };

			public int size;
			public string fmt = StringResources.MainFormSubsize + ": {0}";

			public override string ToString() {
				return string.Format(fmt, size);
			}
		}

		#endregion Sprites and subsizes

		#region Validation

		// The main window's form, before processing: the whole template; the window's callback shows the errors (modally)
		public ValidationResult ValidateTemplateBeforeProcessing(ShowValidationError showValidationError, bool showModal) =>
			ValidateTemplateBeforeProcessing(showValidationError, allFrames: true);

		/// <summary>
		/// Fails at once when there is no template or the test host cannot be reached while it is
		/// in use. Only the selected frame is checked unless allFrames is set. Results with an
		/// instruction go to the callback: true gives SKIPPED, false gives INVALID. Results with
		/// only a message show an error box and give INVALID. The two time-check results raise an
		/// error only with local processing, and otherwise stay VALID. Unknown results throw.
		/// </summary>
		public ValidationResult ValidateTemplateBeforeProcessing(ShowValidationError showValidationError, bool allFrames, int frameIndex = 0) {
			ValidationResult result = ValidationResult.VALID;
			if(Template == null) {
				UserInteractionProvider.Show(StringResources.MainFormMBReloadPSDFirst, StringResources.MBTitleError,
					UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
				return ValidationResult.INVALID;
			}
			if(SessionSettings.Default.UseTestProcessingHost && !Validator3000DeluxeEdition.ValidateTestServerAvailability(Settings.Default.TestProcessingHost)) {
				UserInteractionProvider.Show(string.Format(StringResources.TestServerUnavailableErrorMessageFmt, Settings.Default.TestProcessingHost), StringResources.MBTitleError,
					UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
				return ValidationResult.INVALID;
			}

			List<TemplateFrameInfo> frames;
			if(!allFrames) {
				frames = [Template.Frames[frameIndex]];
			} else {
				frames = Template.Frames;
			}

			TemplateValidationResult validationResult = Validator3000DeluxeEdition.ValidateTemplateFrames(frames, Project);
			if(validationResult == TemplateValidationResult.OK) {
				return result;
			}

			string? message = null;
			string? instruction = null;
			switch(validationResult) {
				case TemplateValidationResult.MissingIndices:
					instruction = StringResources.MainFormVIMissingIndices;
					message = StringResources.MainFormVMMissingIndices;
					break;
				case TemplateValidationResult.MissingZeroIndex:
					instruction = StringResources.MainFormVIMissingZeroIndex;
					message = StringResources.MainFormVMMissingZeroIndex;
					break;
				case TemplateValidationResult.InvalidSeriesOfIndices:
					instruction = StringResources.MainFormVIInvalidSeriesOfIndices;
					message = StringResources.MainFormVMInvalidSeriesOfIndices;
					break;
				case TemplateValidationResult.InvalidMaximumIndex:
					instruction = StringResources.MainFormVIInvalidMaximumIndex;
					message = StringResources.MainFormVMInvalidMaximumIndex;
					break;
				case TemplateValidationResult.MissingDynamicMaskSourceIndex:
					instruction = StringResources.MainFormVMIMissingDynamicMaskSourceIndex;
					message = StringResources.MainFormVMMissingDynamicMaskSourceIndex;
					break;
				case TemplateValidationResult.OneFrameAnimationIsNotSupported:
					message = StringResources.MainFormVMOneFrameAnimationIsNotSupported;
					break;
				case TemplateValidationResult.DynamicMaskWithDisabledSource:
					message = StringResources.MainFormVMDynamicMaskWithDisabledSource;
					break;
				case TemplateValidationResult.StickerMaskNoRasterization:
					message = StringResources.InvalidStickerMaskNoRasterizations + " " + StringResources.InvalidStickerMaskCheckAllLayersMessage;
					break;
				case TemplateValidationResult.StickerMaskInvalidMethodOrder:
					message = StringResources.InvalidStickerMaskMethods + " " + StringResources.InvalidStickerMaskCheckAllLayersMessage;
					break;
				case TemplateValidationResult.LocalMaskNoMaskOnSource:
					message = StringResources.LocalMaskNoMaskOnSourceErrorMessage + " " + StringResources.InvalidStickerMaskCheckAllLayersMessage;
					break;
				case TemplateValidationResult.DynamicPositionCyclicMasksDependencies:
					message = StringResources.DynamicPositionCyclicMasksDependenciesMessage + " " + StringResources.DynamicPositionCyclicMasksDependenciesAllFramesSuffix;
					break;
				case TemplateValidationResult.IncompatibleMethods:
					message = StringResources.MethodCompatibilityCheckErrorMessage;
					break;
				case TemplateValidationResult.NoTimeServerResponce:
					if(Processing.UseLocalProcessing) {
						message = StringResources.MainFormValidationLocalTimeCheckErrorMessage;
					}
					break;
				case TemplateValidationResult.WrongLocalTime:
					if(Processing.UseLocalProcessing) {
						message = StringResources.MainFormValidationWrongLocalTimeMessage;
					}
					break;
				case TemplateValidationResult.FixedRatioInFilter:
					message = StringResources.MainFormValidationDistortionInFilterOrStickerProject;
					break;
				default:
					throw new Exception($"Unknown template validation result: {validationResult}");
			}

			if(!string.IsNullOrEmpty(instruction)) {
				result = showValidationError(message!, instruction) ? ValidationResult.SKIPPED : ValidationResult.INVALID;
			} else if(!string.IsNullOrEmpty(message)) {
				result = ValidationResult.INVALID;
				UserInteractionProvider.Show(message, StringResources.MBTitleError,
					UserResponseOption.OK, MessageType.Error, MessageDefaultButton.Button1);
			}
			return result;
		}

		/// <summary>
		/// RETRY counts as failed here, like INVALID.
		/// </summary>
		public static bool ValidationIsFailed(ValidationResult res) {
			return res != ValidationResult.SKIPPED && res != ValidationResult.VALID;
		}

		/// <summary>
		/// An OK result returns VALID. Cases that can be fixed ask the user, apply the fix and
		/// return RETRY so the caller validates again. Declining returns INVALID, except for a
		/// suspicious name, which returns VALID. Other cases only set errorMessage, which is shown
		/// at the end and forces INVALID. Missing names and files appear as "&lt;null&gt;".
		/// </summary>
		public ValidationResult TryFixValidationError(Application app, DocumentValidationInfo validationInfo) {
			ValidationResult result = ValidationResult.VALID;
			DocumentStructureValidationResult validationResult = validationInfo.result;
			string orientationName = validationInfo.orientationName;
			ProjectDocument docInfo = validationInfo.docInfo;
			string layerName = validationInfo.layerName ?? "<null>";
			int frameNumber = validationInfo.frameIndex + 1;
			if(validationResult == DocumentStructureValidationResult.OK) {
				return result;
			}

			string fileName = "<null>";
			if(docInfo != null) {
				fileName = Path.GetFileName(docInfo.Path);
			}

			string? errorMessage = null;
			switch(validationResult) {
				case DocumentStructureValidationResult.MainGroupIsMissing:
					errorMessage = string.Format(StringResources.MainFormVMMainGroupIsMissingFmt2, fileName, orientationName);
					break;
				case DocumentStructureValidationResult.UserPhotoRegionIsMissing:
					if(validationInfo.orientation.HasValue) {
						errorMessage = string.Format(StringResources.MainFormVMUserPhotoRegionIsMissingFmt2, fileName, orientationName);
					} else {
						errorMessage = string.Format(StringResources.MainFormVMUserPhotoRegionIsMissingFmt1, fileName);
					}
					break;
				case DocumentStructureValidationResult.UnequalLayersCount:
					errorMessage = StringResources.MainFormVMUnequalLayersCount;
					break;
				case DocumentStructureValidationResult.UnequalFaceWarpMeshesCount:
					errorMessage = StringResources.MainFormVMUnequalFaceWarpMeshesCount;
					break;
				case DocumentStructureValidationResult.UnequalUserPhotoRegionsCount:
					errorMessage = StringResources.MainFormVMUnequalUserPhotoRegionsCount;
					break;
				case DocumentStructureValidationResult.FaceWarpMeshWarp:
					errorMessage = string.Format(StringResources.MainFormVMFaceWarpMeshWarpFmt, layerName, orientationName);
					break;
				// Lists every traditional orientation except the group's own, quoted and
				// comma-separated. Remove drops the trailing comma.
				case DocumentStructureValidationResult.UnexpectedGroupName: {
					var expectedNames = new StringBuilder();
					IReadOnlyCollection<TemplateOrientation> traditionalOrientations = TemplateOrientationExtensions.GetTraditionalOrientations();
					TemplateOrientation? groupOrientation = TemplateOrientationExtensions.FromLayerSetName(orientationName);
					foreach(TemplateOrientation orientation in traditionalOrientations.Where(o => o != groupOrientation)) {
						expectedNames.AppendFormat(" \"{0}\",", EnumExtensions.GetFriendlyName(orientation));
					}
					expectedNames.Remove(expectedNames.Length - 1, 1);
					errorMessage = string.Format(StringResources.MainFormVMUnexpectedGroupNameHeaderFmt2, fileName, orientationName, expectedNames);
					break;
				}
				case DocumentStructureValidationResult.UnexpectedGroupNameAllInOne:
					errorMessage = string.Format(StringResources.MainFormVMUnexpectedGroupNameAllInOneFmt2, fileName, orientationName);
					break;
				// Accepting returns RETRY even when the document is not found. A universal
				// orientation renames the document's top-level groups. Otherwise only the
				// subgroups inside the orientation's group are renamed.
				case DocumentStructureValidationResult.SubgroupNameCollision: {
					string message = string.Format(StringResources.MainFormVMSubgroupNameCollisionFmt2, fileName, orientationName);
					if(UserInteractionProvider.Show(message, StringResources.MBTitleError,
						UserResponseOption.YesNo, MessageType.Warning, MessageDefaultButton.Button1) == UserResponse.Yes) {
						result = ValidationResult.RETRY;
						Document? document = PhotoUtils.FindDocumentByPath(app, docInfo.Path);
						if(document != null) {
							app.ActiveDocument = document;
							TemplateOrientation? orientation = TemplateOrientationExtensions.FromOrientationName(orientationName);
							if(orientation.HasValue) {
								if(orientation.Value == TemplateOrientation.Universal) {
									RenameSubgroups(document.LayerSets);
								} else {
									foreach(LayerSet set in document.LayerSets) {
										if(TemplateOrientationExtensions.FromLayerSetName(set.Name) == orientation.Value) {
											RenameSubgroups(set.LayerSets);
											break;
										}
									}
								}
							}
						}
					} else {
						result = ValidationResult.INVALID;
					}
					break;
				}
				case DocumentStructureValidationResult.FaceWarpMeshNameCollision:
				// Accepting renames the duplicated art layers at the document top level for a
				// universal orientation, or inside the matching orientation group, and then
				// retries.
				case DocumentStructureValidationResult.UserPhotoRegionNameCollision: {
					result = ValidationResult.INVALID;
					string format = validationResult == DocumentStructureValidationResult.FaceWarpMeshNameCollision
						? StringResources.MainFormVMFaceWarpMeshNameCollisionFmt2
						: StringResources.MainFormVMUserPhotoRegionNameCollisionFmt2;
					string message = string.Format(format, fileName, orientationName);
					if(UserInteractionProvider.Show(message, StringResources.MBTitleWarning,
						UserResponseOption.YesNo, MessageType.Warning, MessageDefaultButton.Button1) == UserResponse.Yes) {
						result = ValidationResult.RETRY;
						Document? document = PhotoUtils.FindDocumentByPath(app, docInfo.Path);
						if(document != null) {
							app.ActiveDocument = document;
							TemplateOrientation? orientation = TemplateOrientationExtensions.FromOrientationName(orientationName);
							if(orientation.HasValue) {
								if(orientation.Value == TemplateOrientation.Universal) {
									RenameUserPhotoRegions(document.ArtLayers);
								} else {
									foreach(LayerSet set in document.LayerSets) {
										if(TemplateOrientationExtensions.FromLayerSetName(set.Name) == orientation.Value) {
											RenameUserPhotoRegions(set.ArtLayers);
											break;
										}
									}
								}
							}
						}
					}
					break;
				}
				// Accepting selects the layer by name and converts it to a smart object. A
				// conversion error is shown and the result goes back to INVALID.
				case DocumentStructureValidationResult.UserPhotoIsGraphicLayerSmartObject: {
					result = ValidationResult.INVALID;
					string message = string.Format(StringResources.MainFormVMUserPhotoIsGraphicLayerSmartObjectFmt1, layerName);
					if(UserInteractionProvider.Show(message, StringResources.MBTitleError,
						UserResponseOption.YesNo, MessageType.Error, MessageDefaultButton.Button1) == UserResponse.Yes) {
						result = ValidationResult.RETRY;
						Document? document = PhotoUtils.FindDocumentByPath(app, docInfo.Path);
						if(document != null) {
							try {
								app.ActiveDocument = document;
								PhotoUtils.SelectLayerByName(app, layerName, document.id, false);
								PhotoUtils.ConvertActiveLayerToSmartObject(app);
							} catch(Exception e) {
								string error = string.Format("Failed to convert layer \"{0}\" to a Smart Object:\n{1}", layerName, e.Message);
								ShowErrorMessageBox(error);
								result = ValidationResult.INVALID;
							}
						}
					}
					break;
				}
				case DocumentStructureValidationResult.UserPhotoLinkedSmartObject: {
					result = ValidationResult.INVALID;
					string message = string.Format(StringResources.MainFormVMUserPhotoLinkedSmartObjectFmt1, layerName, orientationName);
					if(UserInteractionProvider.Show(message, StringResources.MBTitleError,
						UserResponseOption.YesNo, MessageType.Error, MessageDefaultButton.Button1) == UserResponse.Yes) {
						result = ValidationResult.RETRY;
						Document? document = PhotoUtils.FindDocumentByPath(app, docInfo.Path);
						if(document != null) {
							try {
								app.ActiveDocument = document;
								PhotoUtils.SelectLayerByName(app, layerName, document.id, false);
								PhotoUtils.ConvertActiveSmartObjectToEmbedded(app);
							} catch(Exception e) {
								string error = string.Format("Failed to convert layer \"{0}\" to a embedded smart Object:\n{1}", layerName, e.Message);
								ShowErrorMessageBox(error);
								result = ValidationResult.INVALID;
							}
						}
					}
					break;
				}
				case DocumentStructureValidationResult.LinkedSpritesFromDifferentOrientations:
					errorMessage = StringResources.MainFormVMLinkedSpritesFromDifferentOrientations;
					break;
				case DocumentStructureValidationResult.SmartFilterMaskIsForbidden:
					errorMessage = StringResources.MainFormVMSmartFilterMaskIsForbidden;
					break;
				case DocumentStructureValidationResult.AutoResizeMinValueIsTooHigh:
					errorMessage = StringResources.MainFormVMAutoResizeMinValueIsTooHigh;
					break;
				case DocumentStructureValidationResult.UnsupportedColorMode:
					errorMessage = StringResources.MainFormVMUnsupportedColorMode;
					if(!string.IsNullOrEmpty(validationInfo.orientationName)) {
						errorMessage = errorMessage + " (" + validationInfo.orientationName + ")";
					}
					break;
				case DocumentStructureValidationResult.UnsupportedColorDepth:
					errorMessage = StringResources.MainFormVMUnsupportedColorDepth;
					if(!string.IsNullOrEmpty(validationInfo.orientationName)) {
						errorMessage = errorMessage + " (" + validationInfo.orientationName + ")";
					}
					break;
				case DocumentStructureValidationResult.DocumentNotFound:
					errorMessage = string.Format(StringResources.MainFormVMDocumentNotFoundFmt1, fileName);
					break;
				case DocumentStructureValidationResult.LayerNotFound:
					errorMessage = string.Format(StringResources.MainFormVMLayerNotFoundFmt1, fileName);
					break;
				case DocumentStructureValidationResult.LayerSetNotFound:
					errorMessage = string.Format(StringResources.MainFormVMLayerSetNotFoundFmt1, fileName);
					break;
				case DocumentStructureValidationResult.FramesCountDiffers:
					errorMessage = StringResources.MainFormVMFramesCountDiffers;
					break;
				case DocumentStructureValidationResult.FramesDelayDiffers:
					errorMessage = StringResources.MainFormVMFramesDelayDiffers;
					break;
				case DocumentStructureValidationResult.TimelineTypeDiffers:
					errorMessage = StringResources.MainFormVMTimelineTypeDiffers;
					break;
				case DocumentStructureValidationResult.UnsupportedTimelineType:
					errorMessage = StringResources.MainFormVMUnsupportedTimelineType;
					break;
				case DocumentStructureValidationResult.FramesZeroDelay:
					errorMessage = string.Format(StringResources.MainFormVMFramesZeroDelay1Fmt1, fileName);
					break;
				case DocumentStructureValidationResult.AnimationDisabled:
					errorMessage = string.Format(StringResources.MainFormVMSomePSDAnimationNotEnabled, fileName);
					break;
				case DocumentStructureValidationResult.AnimationNotSupported:
					errorMessage = StringResources.MainFormVMAnimationNotSupported;
					break;
				case DocumentStructureValidationResult.PlugInIsNotInstalled:
					errorMessage = StringResources.MainFormVMPlugInIsNotInstalled;
					break;
				case DocumentStructureValidationResult.PlugInCommunicationIssue:
					errorMessage = StringResources.MainFormVMPlugInCommunicationIssue;
					break;
				case DocumentStructureValidationResult.PlugInVersionTooLow:
					errorMessage = StringResources.MainFormVMPlugInVersionTooLow;
					break;
				case DocumentStructureValidationResult.PlugInVersionTooHigh:
					errorMessage = StringResources.MainFormVMPlugInVersionTooHigh;
					break;
				case DocumentStructureValidationResult.WrongFrameDisposeType:
					errorMessage = string.Format(StringResources.MainFormVMWrongFrameDisposeTypeFmt1, fileName);
					break;
				// validationInfo.data lists the layers to reset, by document and frame. When an
				// animated document has data for its first frame, a frame keeper is created and
				// indices shift by 1. Every listed layer or set is switched to Normal blend mode,
				// then RETRY is returned. Any error becomes a message. Declining gives INVALID
				// with no message. Without data only a message can be given.
				case DocumentStructureValidationResult.UnsupportedBlendMode: {
					var blendingInfos = validationInfo.data as List<Validator3000DeluxeEdition.DocumentBlendingValidationInfo>;
					if(blendingInfos != null && blendingInfos.Count > 0) {
						string details = string.Join("\n\n", blendingInfos.Select(b => b.ToString()));
						string normalModeName = LocalizedBlendMode.GetLocalizedName(PsBlendMode.psNormal);
						string message = string.Format(StringResources.MainFormVMUnsupportedBlendModeFmt1, details) + "\n\n"
							+ string.Format(StringResources.MainFormVMUnsupportedBlendModeChangeFmt1, normalModeName);
						if(UserInteractionProvider.Show(message, StringResources.MBTitleError,
							UserResponseOption.YesNo, MessageType.Question, MessageDefaultButton.Button1) == UserResponse.Yes) {
							try {
								foreach(Validator3000DeluxeEdition.DocumentBlendingValidationInfo blendingInfo in blendingInfos.Where(x => !x.IsEmpty)) {
									Document document = PhotoUtils.FindDocumentByPath(app, blendingInfo.DocumentInfo.Path)!;
									app.ActiveDocument = document;
									TmpFrameKeeper? frameKeeper = null;
									int frameOffset = 0;
									if(blendingInfo.IsPSDAnimated && blendingInfo.HasDataForFirstFrame) {
										frameKeeper = TmpFrameKeeper.CreateForFirstFrame(app, true);
										frameOffset = 1;
									}
									using(frameKeeper) {
										foreach(KeyValuePair<int, List<Validator3000DeluxeEdition.LayerBlendingData>> frameData in blendingInfo.FramesBlendingData) {
											if(blendingInfo.IsPSDAnimated) {
												TimelineUtils.SelectFrameByIndex(app, frameData.Key + frameOffset);
											}
											foreach(Validator3000DeluxeEdition.LayerBlendingData layerData in frameData.Value) {
												PhotoUtils.SelectLayerById(app, layerData.Id, document.id, false, false);
												if(document.ActiveLayer is ArtLayer artLayer) {
													artLayer.BlendMode = PsBlendMode.psNormal;
												} else {
													((LayerSet)document.ActiveLayer).BlendMode = PsBlendMode.psNormal;
												}
											}
										}
									}
								}
								errorMessage = null;
								result = ValidationResult.RETRY;
							} catch(Exception e) {
								errorMessage = StringResources.MainFormVMBlendChangeFailed + "\n" + e.Message;
							}
						} else {
							errorMessage = null;
							result = ValidationResult.INVALID;
						}
					} else {
						errorMessage = string.Format(StringResources.MainFormVMUnsupportedBlendModeNoFixFmt1, validationInfo.layerName ?? "<null>");
					}
					break;
				}
				case DocumentStructureValidationResult.NoEnabledUserPhotoRegion:
					errorMessage = string.Format(StringResources.MainFormVMNoEnabledUserPhotoRegionFmt3, fileName, orientationName, frameNumber);
					break;
				case DocumentStructureValidationResult.MainGroupHasBlending:
					errorMessage = string.Format(StringResources.MainFormVMMainGroupHasBlending, fileName, orientationName);
					break;
				case DocumentStructureValidationResult.MainGroupHasFillOpacity:
					errorMessage = string.Format(StringResources.MainFormVMMainGroupHasFillOpacity, fileName, orientationName);
					break;
				case DocumentStructureValidationResult.MainGroupHasOpacity:
					errorMessage = string.Format(StringResources.MainFormVMMainGroupHasOpacity, fileName, orientationName);
					break;
				// Accepting applies the proposed name to the layer or set and retries. Declining
				// keeps the name and continues as VALID.
				case DocumentStructureValidationResult.SuspiciousLayerName: {
					var proposal = (LayerRenameProposal)validationInfo.data;
					string message = string.Format(proposal.IsLayerSet ? StringResources.MainFormVMLayerSetRenameProposalFmt2 : StringResources.MainFormVMLayerRenameProposalFmt2,
						proposal.OriginalName, proposal.Document.Name, proposal.ProposedName);
					if(UserInteractionProvider.Show(message, StringResources.MBTitleWarning,
						UserResponseOption.YesNo, MessageType.Question, MessageDefaultButton.Button1) == UserResponse.Yes) {
						proposal.Document.Application.ActiveDocument = proposal.Document;
						if(proposal.IsLayerSet) {
							proposal.LayerSet.Name = proposal.ProposedName;
						} else {
							proposal.ArtLayer.Name = proposal.ProposedName;
						}
						result = ValidationResult.RETRY;
					} else {
						result = ValidationResult.VALID;
					}
					errorMessage = null;
					break;
				}
				case DocumentStructureValidationResult.TooLowResolution:
					errorMessage = string.Format(StringResources.MainFormVMMainGroupTooLowResolution, fileName, ((double)validationInfo.data).ToString());
					break;
				case DocumentStructureValidationResult.CloudDocument:
					errorMessage = string.Format(StringResources.MainFormValidationCloudDocumentNotSupported, fileName);
					break;
				// RETRY when the user agrees to turn quick mask off, INVALID otherwise.
				case DocumentStructureValidationResult.QuickMaskEnabled:
					result = AutoDisableQuickMaskOrCancel() ? ValidationResult.RETRY : ValidationResult.INVALID;
					errorMessage = null;
					break;
				default:
					throw new PsExportException("Validation result is not supported: " + validationResult.ToString());
			}

			if(errorMessage != null) {
				result = ValidationResult.INVALID;
				ShowErrorMessageBox(errorMessage);
			}
			return result;
		}

		/// <summary>
		/// docs must not be empty, because the application is taken from the first one. If any
		/// document has quick mask on, the user is asked. Yes turns it off and clears the selection
		/// in each document, and ActiveDocKeeper puts the active document back afterwards.
		/// </summary>
		private bool AutoDisableQuickMaskOrCancel(IEnumerable<Document> docs) {
			Application application = docs.First().Application;
			if(Validator3000DeluxeEdition.ValidateDocumentsQuickMask(docs) == DocumentStructureValidationResult.OK) {
				return true;
			}
			if(UserInteractionProvider.Show(StringResources.MainFormVMQuickMaskAutoDisable, StringResources.MBTitleWarning,
				UserResponseOption.YesNo, MessageType.Warning, MessageDefaultButton.Button1) == UserResponse.Yes) {
				using(new ActiveDocKeeper(application)) {
					foreach(Document document in docs) {
						application.ActiveDocument = document;
						document.QuickMaskMode = false;
						document.Selection.Deselect();
					}
				}
				return true;
			}
			return false;
		}

		public bool AutoDisableQuickMaskOrCancel(Document document) {
			return AutoDisableQuickMaskOrCancel(new[] { document });
		}

		/// <summary>
		/// Stays false when the project documents cannot be activated, so callers also stop in that
		/// case.
		/// </summary>
		public bool AutoDisableQuickMaskOrCancel() {
			bool result = false;
			ExecuteWithPsApplicationAndProjectDocs(psApp => {
				IEnumerable<Document> documents = TemplateParser.EnumerateDocuments(psApp, Project).Select(x => x.Doc);
				result = AutoDisableQuickMaskOrCancel(documents);
			});
			return result;
		}

		private ValidationResult ValidateSingleLayer(Application app, TemplateLayerInfoBase? templateLayerInfo, bool allFrames) {
			DocumentValidationInfo validationInfo = Validator3000DeluxeEdition.ValidateSingleLayer(app, templateLayerInfo, Project, allFrames);
			return TryFixValidationError(app, validationInfo);
		}

		private ValidationResult ValidateAnimationDelays(Application app) {
			DocumentValidationInfo validationInfo = Validator3000DeluxeEdition.ValidateAnimationDelays(app, Project);
			return TryFixValidationError(app, validationInfo);
		}

		/// <summary>
		/// The first INVALID stops the loop. A RETRY is remembered, but the remaining results are
		/// still offered, so several fixes can be applied in one pass before ParsePSDValidate
		/// validates again.
		/// </summary>
		private ValidationResult ValidateProjectStructure(Application app) {
			ValidationResult result = ValidationResult.VALID;
			foreach(DocumentValidationInfo validationInfo in Validator3000DeluxeEdition.ValidateProjectStructure(app, Project)) {
				ValidationResult fixResult = TryFixValidationError(app, validationInfo);
				if(fixResult == ValidationResult.INVALID) {
					result = ValidationResult.INVALID;
					break;
				}
				if(fixResult == ValidationResult.RETRY && result == ValidationResult.VALID) {
					result = ValidationResult.RETRY;
				}
			}
			return result;
		}

		/// <summary>
		/// Only the gamma color-blend setting is checked. It gives an error and INVALID.
		/// </summary>
		private ValidationResult ValidateApplicationSettings(Application app) {
			ApplicationSettingsValidationInfo validationInfo = Validator3000DeluxeEdition.ValidateApplicationSettings(app);
			ValidationResult result = ValidationResult.VALID;
			string? errorMessage = null;
			if(validationInfo.Result == ApplicationSettingsValidationResult.ColorBlendWithGamaEnabled) {
				errorMessage = StringResources.MainFormVMColorBlendWithGamaEnabled;
			}
			if(errorMessage != null) {
				ShowErrorMessageBox(errorMessage);
				result = ValidationResult.INVALID;
			}
			return result;
		}

		#endregion Validation

		#region Check Installed PhotoShop

		public bool CheckPhotoshop(Action? activateSplashScreen = null) {
			return photoshopRunner.CheckPhotoshop(activateSplashScreen);
		}

		#endregion Check Installed PhotoShop

		/// <summary>
		/// Every project document needs at least two frames, otherwise an error is shown and
		/// nothing is tweened. The dialog title shows the frame number 1-based. Returns true only
		/// when the user confirms and tweening runs.
		/// </summary>
		public bool TweenFrames(ITweenForm dlg, int selectedFrameIndex) {
			bool retVal = false;
			ExecuteWithPsApplicationAndProjectDocs(application => {
				using(new ActiveDocKeeper(application)) {
					foreach(TemplateParser.EnumerateDocumentsInfo docData in TemplateParser.EnumerateDocuments(application, Project)) {
						var frameAnimation = TimelineUtils.GetFrameAnimationFromCurrentDocumentState(application);
						if(frameAnimation.ByIndex.Count < 2) {
							ShowErrorMessageBox(StringResources.MainFormTooFewFrameToTween);
							return;
						}
					}
				}

				dlg.Title = string.Format(StringResources.TweenFormTitleFmt1, selectedFrameIndex + 1);
				if(dlg.Show() == UserResponse.OK) {
					TemplateFramesManager manager = new(Template, Project);
					manager.TweenFrames(application, selectedFrameIndex, dlg.GetTweenParams());
					retVal = true;
				}
			});
			return retVal;
		}
	}
}
