/*
 * Supports restoring a project's linked documents: it tracks each document type's path, finds path
 * clashes and checks that candidate files open in Photoshop. The constructor copies the incoming
 * path map into docPaths, and HasPathConflict checks new paths against it. AllDocsValid opens each
 * given file through PhotoshopRunner, gathers any errors into one message box and returns the
 * overall result.
 */
using IOLib;
using Photoshop;
using SysLib;
using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Core;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using Document = PhotoTestTool2.Project.Xml.Document;

namespace PhotoTestTool2.CustomUI
{
    public class RestoreDocumentsHelper
    {
        public bool CachedTemplateAvailable { get; init; }
        public readonly List<Document.TYPE> docsToFind;
        public readonly Dictionary<Document.TYPE, string> docPaths;
        private readonly IMessageBoxProvider messageProvider;

        public RestoreDocumentsHelper(IReadOnlyDictionary<Document.TYPE, string> allDocs, IEnumerable<Document.TYPE> docsToFind, bool cachedTemplateAvailable, IMessageBoxProvider messageProvider)
        {
            // The list and the path map are copies, so later changes here do not change the
            // caller's collections, and the reverse also holds.
            this.docsToFind = new List<Document.TYPE>(docsToFind);
            this.messageProvider = messageProvider;
            this.CachedTemplateAvailable = cachedTemplateAvailable;
            docPaths = new Dictionary<Document.TYPE, string>();
            foreach (var doc in allDocs)
            {
                docPaths[doc.Key] = doc.Value;
            }
        }

        /// <summary>
        /// Returns true when any other document type already uses a path that
        /// FilePathUtils.ComparePaths treats as equal. The entry for docType itself is skipped, so
        /// choosing that document's current path again is not a conflict.
        /// </summary>
        public bool HasPathConflict(string newPath, Document.TYPE docType)
        {
            return docPaths
                   .Where(doc => !doc.Key.Equals(docType))
                   .Select(doc => doc.Value)
                   .Any(path => IOLib.FilePathUtils.ComparePaths(path, newPath));
        }

        public bool AllDocsValid(IEnumerable<string> paths)
        {
            // A path fails if opening it throws or if the open returns no document. An empty
            // sequence returns true without opening anything.
            bool success = true;

            PhotoshopRunner psRunner = new PhotoshopRunner(messageProvider);

            List<string> errors = new List<string>();

            foreach (var docPath in paths)
            {
                Photoshop.Document? doc = null;
                try
                {

                    psRunner.ExecuteWithPsApplication(delegate (Photoshop.Application app)
                    {
                        // Opens with psDisplayNoDialogs so that Photoshop shows no prompts during
                        // the batch check.
                        doc = PhotoUtils.OpenCorrected(app, docPath, PsDialogModes.psDisplayNoDialogs);
                    });
                }
                catch (Exception ex)
                {

                    // The exception is caught per file, so the loop goes on and later paths are
                    // still checked.
                    errors.Add(ex.Message);

                }

                if (doc == null)
                {
                    success = false;
                }
            }

            success &= !errors.Any();

            if (errors.Any())
            {
                // Repeated messages are removed with Distinct and the rest are joined one per line
                // after the localized invalid-format heading.
                var message = StringResources.RestoreDocumentFormInvalidPsdFormat + String.Join("\n", errors.Distinct());

                messageProvider.Show(
                    text: message,
                    caption: StringResources.MBTitleError,
                    buttons: UserResponseOption.OK,
                    icon: MessageType.NORMAL,
                    defaultButton: MessageDefaultButton.First,
                    helpFilePath: null);
            }

            return success;
        }

        public void OpenFaqLink()
        {
            SystemUtils.OpenHyperlink(StringResources.RestoreDocumentFormFaqLink);
        }
    }
}
