/*
 * Extension methods on a Photoshop document: one reports whether it is a cloud document, and the
 * other saves it by running the save action with the document's id.
 */
using Photoshop;
using PhotoTestTool2.PhotoshopInterop;

using System;

namespace PhotoTestTool2.TemplateExport
{
    public static class DocumentExtensions
    {
        public static bool IsCloud(this Document doc)
        {
            // Late binding makes a document object without a cloudDocument member report false
            // instead of failing.
            dynamic dyn = doc;
            try
            {
                return dyn.cloudDocument;
            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException)
            {
                return false;
            }
        }

        public static void SaveCorrected(this Document doc)
        {
            ArgumentNullException.ThrowIfNull(doc, nameof(doc));

            var app = doc.Application;

            // Builds a save action whose descriptor names the document by id and runs it with no
            // dialogs shown.
            int evtId = app.CharIDToTypeID("save");
            ActionDescriptor desc = PS.CreateActionDescriptor();

            int keyId = app.CharIDToTypeID("DocI");
            desc.PutInteger(keyId, doc.id);

            app.ExecuteAction(evtId, desc, PsDialogModes.psDisplayNoDialogs);
        }
    }
}
