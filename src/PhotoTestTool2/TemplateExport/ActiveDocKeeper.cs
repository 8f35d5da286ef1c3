using System;
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// An RAII like keeper of the active document in Photoshop.
    /// </summary>
    public class ActiveDocKeeper : IDisposable
    {
        /// <summary>
        /// Cleared once the document is restored, so a repeated Dispose skips the restore.
        /// </summary>
        private Document? originalActiveDoc;

        /// <summary>
        /// Initializes instance of the <see cref="ActiveDocKeeper"/> class.
        /// </summary>
        /// <param name="app">An Application instance. The current active doc will be stored.</param>
        public ActiveDocKeeper(Application app)
        {
            // Captured before anything changes the active document. The Document constructor
            // depends on this running first through its chained call.
            this.originalActiveDoc = app.ActiveDocument;
        }

        /// <summary>
        /// Initializes instance of the <see cref="ActiveDocKeeper"/> class.
        /// </summary>
        /// <param name="docToSelect">A Document instance. The current active document will be set to the <paramref name="docToSelect"/></param>
        /// <remarks>
        /// The constructor provides a faster way to call 
        /// <code>ActiveDocKeeper(docToSelect.Application); docToSelect.Application.ActiveDocument = docToSelect;</code></remarks>
        public ActiveDocKeeper(Document docToSelect)
            : this(docToSelect.Application)
        {
            var application = docToSelect.Application;

            // The switch happens only when needed, so no assignment is made when the document is
            // already active.
            if (docToSelect != application.ActiveDocument)
            {
                application.ActiveDocument = docToSelect;
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources of the <see cref="ActiveDocKeeper"/> class.
        /// </summary>
        /// <param name="disposing">A value indicating whether we are in Dispose(bool) call.</param>
        /// <remarks>If we are in Dispose(bool) call, the stored <see cref="originalActiveDoc"/>
        /// is made the active document again.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            // The restore is skipped when the stored document is still active, so Dispose makes no
            // change in that case.
            if (disposing && originalActiveDoc != null && originalActiveDoc.Application.ActiveDocument != originalActiveDoc)
            {
                originalActiveDoc.Application.ActiveDocument = originalActiveDoc;
                originalActiveDoc = null;
            }
        }
    }
}
