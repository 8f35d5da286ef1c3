/*
 * Snapshot of a document's name, pixel size and file path, built from a live document or from
 * plain values; it is used later to find the document again by its path. Name, Width and Height
 * are serialised; Path is not, and it can only be changed through UpdateDocumentPath.
 */
using Photoshop;
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using System.IO;
using GeometryPrimitives;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class DocumentInfo
    {
        [DataMember]
        public readonly string Name;
        [DataMember]
        public readonly double Width, Height;
        public string Path { get; private set; }

        public SizeD Size => new SizeD(Width, Height);

        public System.Drawing.Size IntegerSize
        {
            get
            {
                // Math.Round rounds halves to even: a width of 1022.5 gives 1022 and 1023.5 gives
                // 1024.
                int w = (int)Math.Round(this.Width);
                int h = (int)Math.Round(this.Height);
                return new System.Drawing.Size(w, h);
            }
        }

        public DocumentInfo(Document document)
        {
            Name = document.Name;
            var sizepx = PhotoUtils.GetDocSizeInPixels(document);
            Width = sizepx.Width;
            Height = sizepx.Height;

            Path = null;
            // An unsaved document has no FullName, so Path stays null and later lookups by path
            // receive null.
            try
            {
                Path = document.FullName;
            } 
            catch (COMException _)
            {
                // document is not saved, .FullName not accessible
            }
        }

        public DocumentInfo(string name, double width, double height, string path = null)
        {
            Name = name;
            Width = width;
            Height = height;
            Path = path;
        }

        public Document TryFind(Application app)
        {
            return PhotoUtils.FindDocumentByPath(app, Path);
        }

        public Document Find(Application app)
        {
            // Same lookup as TryFind, but a missing document becomes a PsExportException that
            // names the document.
            Document doc = TryFind(app);
            if (doc == null)
                throw new PsExportException(Properties.StringResources.ParserErrNoDocFoundFmt1, Name);
            return doc;
        }

        public void UpdateDocumentPath(string newPath, bool ignoreFileAbsent = false)
        {
            if (newPath == null)
                throw new ArgumentNullException();

            // The new path must exist on disk unless ignoreFileAbsent is true; the message shows
            // both the old and the new path.
            if (!File.Exists(newPath) && !ignoreFileAbsent)
                throw new FileNotFoundException("Can't update document path from '" 
                                                + Path + "' to '" + newPath + "'. File not found.",
                                                newPath);
            Path = newPath;
        }
    }
}
