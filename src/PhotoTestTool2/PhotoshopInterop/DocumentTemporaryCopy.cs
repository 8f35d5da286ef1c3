/*
 * Saves a temporary copy of a document through PhotoUtils, makes that copy the active document and
 * exposes it together with its file path. Disposing closes the copy without saving and deletes the
 * file.
 */
using IOLib;
using PhotoTestTool2.TemplateExport;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop;

public class DocumentTemporaryCopy : IDisposable
{
    public readonly string path;
    public readonly Document doc;

    private bool disposed = false;

    private DocumentTemporaryCopy() { }

    public DocumentTemporaryCopy(Document doc)
    {
        var app = doc.Application;
        var docAndPath = PhotoUtils.SaveAsTemporaryCopy(doc);
        app.ActiveDocument = docAndPath.Item1;
        this.doc = docAndPath.Item1;
        this.path = docAndPath.Item2;
    }

    private void Dispose(bool disposing)
    {
        // Repeated Dispose calls return here, so the copy is closed and deleted at most once.
        if (disposed)
            return;

        if (disposing)
        {
            // Освободить управляемые ресурсы
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
            FilesystemUtils.DeleteFile(path, noExceptions: false);
        }

        disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
