/*
 * Shows a restore-documents window built from all documents, those still to find and whether a
 * cached template exists, then turns the user's answer into a result: on Yes, an open mode plus
 * the chosen paths; on any other answer, Abort with no paths.
 */
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Core.UI;
using PhotoTestTool2.Project.Xml;

namespace TestToolMac.RestoreDocuments;

public class RestoreDocumentsMac : IRestoreDocumentsProvider
{
    public IRestoreDocumentsProvider.Result RestoreDocuments(IReadOnlyDictionary<Document.TYPE, string> allDocs, List<Document.TYPE> docsToFind, bool cachedTemplateAvailable)
    {
        using var dialog = new RestoreDocumentsWindowController(allDocs, docsToFind, cachedTemplateAvailable);
        dialog.ShowWindow(null);
        if (dialog.DialogResult == SystemDialogs.UserResponse.Yes)
        {
            // Proceeding without the PSD switches to opening from the cache.
            var openMode = dialog.ProceedWithoutPsd ? IRestoreDocumentsProvider.OpenMode.Cache : IRestoreDocumentsProvider.OpenMode.Normal;
            // The paths are copied into a new dictionary, so the result still holds them after the
            // dialog is disposed at the end of the method.
            var docPaths = dialog.DocPaths.ToDictionary(kv => kv.Key, kv => kv.Value);

            return new IRestoreDocumentsProvider.Result(openMode, docPaths);
        }
        else
        {
            return new IRestoreDocumentsProvider.Result(IRestoreDocumentsProvider.OpenMode.Abort, null);
        }
    }
}
