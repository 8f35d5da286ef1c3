/*
 * Creates a new Photoshop document through the COM Documents.Add call and closes it without saving
 * when disposed, so a using block bounds its lifetime. Each constructor records the layer that is
 * active right after creation as the background layer, which RemoveBackgroundLayer can delete
 * once. The overloads that take an existing document copy its size, bit depth and color profile,
 * with or without an initial fill. Dispose closes the document at most once and clears both
 * references.
 */
using System;
using Photoshop;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;

namespace PhotoTestTool2.TemplateExport
{
    /*disposable blank (white bg) document*/
    public class TemporaryDocument : IDisposable
    {
        /// <summary>
        /// Null once the object has been disposed; callers must not use it after Dispose.
        /// </summary>
        public Document Doc { get; private set; }
        private ArtLayer bgLayer;
        private bool disposed;
        
        public TemporaryDocument(Application app, double w, double h)
        {
            // Arguments the caller does not supply are passed as Type.Missing, so Photoshop
            // applies its own defaults for them.
            Doc = app.Documents.Add(w, h, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 
                Type.Missing, Type.Missing, Type.Missing);
            // In a freshly added document the active layer is its only layer, so it is kept as the
            // background layer for later removal.
            bgLayer = Doc.ActiveLayerAsArtLayer();
        }
        
        public TemporaryDocument(Application app, double w, double h, PsBitsPerChannelType bitsPerChannel)
        {
            Doc = app.Documents.Add(w, h, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 
                Type.Missing, bitsPerChannel, Type.Missing);
            bgLayer = Doc.ActiveLayerAsArtLayer();
        }

        // bpc and color profile are provided because of possible conversion during resizing
        public TemporaryDocument(Application app, double w, double h, PsBitsPerChannelType bitsPerChannel, 
            PsColorProfileInfoWrapper colorProfile)
        {
            Doc = app.Documents.Add(w, h, Type.Missing, Type.Missing, Type.Missing, Type.Missing, 
                Type.Missing, bitsPerChannel, colorProfile.GetColorProfileNameAsObject());
            
            // A source without a profile is mirrored by setting psNo on the new document after it
            // has been created.
            if (colorProfile.ProfileType == PsColorProfileType.psNo)
            {
                Doc.ColorProfileType = PsColorProfileType.psNo;
            }
            
            bgLayer = Doc.ActiveLayerAsArtLayer();
        }
        
        public TemporaryDocument(Application app, double w, double h, 
            PsBitsPerChannelType bitsPerChannel, PsColorProfileInfoWrapper colorProfile, PsDocumentFill initialFill)
        {
            Doc = app.Documents.Add(w, h, Type.Missing, Type.Missing, Type.Missing, initialFill, 
                Type.Missing, bitsPerChannel, colorProfile.GetColorProfileNameAsObject());
            
            if (colorProfile.ProfileType == PsColorProfileType.psNo)
            {
                Doc.ColorProfileType = PsColorProfileType.psNo;
            }
            
            bgLayer = Doc.ActiveLayerAsArtLayer();
        }

        /// <summary>
        /// Copies width, height, bit depth and color profile from the source document and passes
        /// the fill on to the six-argument constructor.
        /// </summary>
        public TemporaryDocument(Document doc, PsDocumentFill initialFill) : this(doc.Application, doc.Width, doc.Height,
            doc.BitsPerChannel, new PsColorProfileInfoWrapper(doc), initialFill)
        {
            
        }
        
        /// <summary>
        /// Same copy without a fill argument, so the five-argument constructor leaves the fill to
        /// Photoshop's default.
        /// </summary>
        public TemporaryDocument(Document doc) : 
        this(doc.Application, doc.Width, doc.Height,
            doc.BitsPerChannel, new PsColorProfileInfoWrapper(doc))
        {
            
        }

        public void RemoveBackgroundLayer()
        {
            // The null check makes repeated calls do nothing; after Dispose the field is also
            // null.
            if (bgLayer != null)
            {
                bgLayer.Delete();
                bgLayer = null;
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            
            if (disposing)
            {
                if (Doc != null)
                {
                    // Changes are discarded, so nothing drawn into the temporary document is ever
                    // written to disk.
                    Doc.Close(PsSaveOptions.psDoNotSaveChanges);
                    Doc = null;
                    bgLayer = null;
                }
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
