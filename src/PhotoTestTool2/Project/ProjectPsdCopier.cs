/*
 * Copies every document of a project to PSD files named after a new project path, using Photoshop
 * to save each one. All target names are computed first, and any that already exist are reported
 * in one OK/Cancel prompt. Declining returns null before anything is written. The saves run inside
 * a PhotoshopRunner session, and each written path is recorded. If any step throws, the recorded
 * files are deleted and the exception is rethrown. On success, the map from document type to new
 * path is returned.
 */
using System.Reflection;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using static PhotoTestTool2.PsAppStore;
using SystemDialogs;
using IOLib;

namespace PhotoTestTool2.Project
{
    public class ProjectPsdCopier
    {
        private readonly IMessageBoxProvider msgBoxProvider;

        public ProjectPsdCopier(IMessageBoxProvider msgBoxProvider)
        {
            ArgumentNullException.ThrowIfNull(msgBoxProvider);

            this.msgBoxProvider = msgBoxProvider;
        }

        /// <remarks>
        /// If error occured while copying exception is thrown.
        /// Copied psd files are removed.
        /// </remarks>
        public Dictionary<Document.TYPE, string> CopyProjectPSDFiles(Ptt2Project project, string newProjectPath, bool openCopiedPSDs = true)
        {
            // For example, a new project D:\p\card.pttp2 yields D:\p\card.psd for the universal
            // document. Other types get their orientation's suffix added to that name by
            // AddSuffix.
            string commonFilename = Path.ChangeExtension(newProjectPath, ".psd");
            Dictionary<Document.TYPE, string> oldPaths = new(project.DocumentsCount);
            Dictionary<Document.TYPE, string> newPaths = new(project.DocumentsCount);
            List<string> existingPsdPaths = new();
            List<string> copiedPsdPaths = new();

            foreach (Document doc in project.GetAllDocuments())
            {
                string oldPath = doc.Path;
                string newPath = commonFilename;
                if (doc.Type != Document.TYPE.UNIVERSAL)
                {
                    TemplateOrientation oritation = Ptt2Project.GetOrientationByDocType(doc.Type);
                    newPath = oritation.AddSuffix(commonFilename);
                }

                oldPaths[doc.Type] = oldPath;
                newPaths[doc.Type] = newPath;

                // Existing targets are collected before any save so that the user is asked only
                // once, up front.
                if (File.Exists(newPath))
                {
                    existingPsdPaths.Add(newPath);
                }
            }

            // Прежде, чем скопировать файлы, проверяем, могут быть перезаписаны некоторые из них
            if (existingPsdPaths.Count > 0)
            {
                string existingFilenames = string.Join("\n", existingPsdPaths);
                string message = string.Format(StringResources.MainFormSaveAsOverwritePSDsFmt1, existingFilenames);
                var reaction = msgBoxProvider.Show(message, StringResources.MBTitleWarning, UserResponseOption.OK_CANCEL, MessageType.QUESTION);
                // Any answer other than OK returns null, and no file has been touched at that
                // point.
                if (reaction != UserResponse.OK)
                {
                    return null;
                }
            }

            // Копируем файлы. При ошибке они должны быть удалены
            try
            {
                var runner = new PhotoshopRunner(msgBoxProvider);

                // Documents already open in Photoshop are reused and made active. Others are
                // opened and then taken as the active document, and open failures are rethrown
                // with the path in the message.
                runner.ExecuteWithPsApplication(application =>
                {
                    foreach (var kvp in oldPaths)
                    {
                        string oldPath = kvp.Value;
                        string newPath = newPaths[kvp.Key];

                        var doc = PhotoUtils.FindDocumentByPath(application, oldPath);
                        if (doc is null)
                        {
                            try
                            {
                                PhotoUtils.OpenCorrected(application, oldPath);
                            }
                            catch (Exception e)
                            {
                                throw new Exception(string.Format(StringResources.MainFormMBFailed2OpenDocFmt2, oldPath, e.Message));
                            }
                            doc = application.ActiveDocument;
                        }
                        else
                        {
                            application.ActiveDocument = doc;
                        }

                        // Missing.Value leaves the save-options argument unset.
                        doc.SaveAs(newPath, Missing.Value, true);
                        // The path is recorded right after each save, so a later failure also
                        // removes this file.
                        copiedPsdPaths.Add(newPath);

                        // Each copy can be reopened after saving, and a failure there also
                        // triggers the cleanup.
                        if (openCopiedPSDs)
                        {
                            try
                            {
                                PhotoUtils.OpenCorrected(application, newPath);
                            }
                            catch (Exception e)
                            {
                                throw new Exception(string.Format(StringResources.MainFormMBFailed2OpenDocFmt2, newPath, e.Message));
                            }
                        }
                    }
                });
                return newPaths;
            }
            catch (Exception)
            {
                // Удаляем скопированные файлы 
                foreach (string path in copiedPsdPaths)
                {
                    // Only files written during this call are deleted. The bare throw then lets
                    // the original exception propagate with its stack intact.
                    FilesystemUtils.DeleteFile(path, false);
                }
                throw;
            }
        }
    }
}
