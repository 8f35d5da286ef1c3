/*
 * Lets an export write to a path that a project document already uses. When the target path
 * matches an existing project document, the output goes to a randomly named temporary path
 * instead. SaveResult then saves the Photoshop document open at that temporary path under the real
 * target path. Callers read TempResultPath or TempResultPaths after construction, write the
 * document there, keep it open, and then call SaveResult. Each subclass constructor decides
 * whether a collision exists and fills the protected fields that SaveResult reads.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IOLib;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;

namespace PhotoTestTool2.TemplateExport.OrientationManager
{
    public abstract class CollisionFixer
    {
        private readonly Photoshop.Application psApp;
        private readonly Ptt2Project project;

        protected Document.TYPE documentType;
        protected string resultPath;
        protected string tempPath;
        /// <summary>
        /// Set only by the subclass constructors; while it is false, SaveResult does nothing.
        /// </summary>
        protected bool collisionExist = false;

        public CollisionFixer(Ptt2Project project, Photoshop.Application psApp)
        {
            this.psApp = psApp;
            this.project = project;
        }

        public CollisionFixer(Ptt2Project project, Photoshop.Application psApp, string resultPath, Document.TYPE documentType)
            : this(project, psApp)
        {
            this.resultPath = resultPath;
            this.documentType = documentType;
            // With no collision, the temporary and final paths are the same, so callers can always
            // write to TempResultPath.
            this.tempPath = resultPath;
        }

        public void SaveResult()
        {
            if (!collisionExist) return;

            // The document at tempPath must still be open in Photoshop for this lookup.
            var document = PhotoUtils.FindDocumentByPath(psApp, tempPath);
            psApp.ActiveDocument = document;
            document.SaveAs(resultPath);

            // The project entry of this type is pointed at the final path, and only after that is
            // the temporary file removed.
            project.GetDocument(documentType).XmlPath = resultPath;
            IOLib.FilesystemUtils.DeleteFile(tempPath, false);
        }
    }

    public class JoinCollisionFixer : CollisionFixer
    {
        public string TempResultPath { get { return tempPath; } }

        public JoinCollisionFixer(Ptt2Project project, Photoshop.Application psApp, string resultPath)
            : base(project, psApp, resultPath, Document.TYPE.AllInOne)
        {
            // A collision is any project document, of any type, whose path matches resultPath.
            collisionExist = project.GetAllDocuments().Any(doc => FilePathUtils.ComparePaths(doc.Path, resultPath));

            if (collisionExist)
                tempPath = FilePathUtils.ChangeFileNameWithoutExtension(resultPath, Path.GetRandomFileName());
        }
    }

    public class SplitCollisionFixer : CollisionFixer
    {
        public Dictionary<TemplateOrientation, string> TempResultPaths { get; private set; }

        public SplitCollisionFixer(Ptt2Project project, Photoshop.Application psApp, IDictionary<TemplateOrientation, string> resultPaths)
            : base(project, psApp)
        {
            TempResultPaths = new Dictionary<TemplateOrientation, string>(resultPaths);

            var joint = project.GetDocument(Document.TYPE.AllInOne);
            foreach (var entry in resultPaths)
            {
                // Only the AllInOne document is checked. If several entries match, each gets its
                // own temporary path, but the fields keep only the last match, and that is the one
                // SaveResult handles.
                if (FilePathUtils.ComparePaths(joint.Path, entry.Value))
                {
                    collisionExist = true;
                    documentType = Ptt2Project.GetDocTypeByOrientation(entry.Key);
                    resultPath = entry.Value;

                    tempPath = FilePathUtils.ChangeFileNameWithoutExtension(resultPath, Path.GetRandomFileName());
                    TempResultPaths[entry.Key] = tempPath;
                }
            }
        }
    }
}
