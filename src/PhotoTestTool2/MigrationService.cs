using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Photoshop;
using PhotoTestTool2.Core.UI;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using SystemDialogs;
using Document = Photoshop.Document;

namespace PhotoTestTool2
{
    /// <summary>
    /// Brings a project file written in an earlier format up to <see cref="Ptt2Project.FORMAT_VERSION"/>
    /// before it is opened. The file on disk is left as it is: the caller opens the project from the
    /// migrated data and saves it, and saves the PSDs the migration changed.
    /// </summary>
    public static class MigrationService
    {
        public class CheckResult
        {
            /// <summary>
            /// True only when the file's version is lower than the current format version.
            /// </summary>
            public readonly bool needToMigrate;
            public readonly int projectVersion;

            public CheckResult(bool needToMigrate, int projectVersion)
            {
                this.needToMigrate = needToMigrate;
                this.projectVersion = projectVersion;
            }
        }

        public class MigrationResult
        {
            /// <summary>The project file's XML in the current format.</summary>
            public string data;

            public bool needToSavePSD;

            /// <summary>The documents the migration changed, to be saved when <see cref="needToSavePSD"/>.</summary>
            public List<Document> documents = new List<Document>();
        }

        /// <summary>
        /// Reads the format version of a project file: a file of an earlier format needs migrating.
        /// </summary>
        public static CheckResult CheckProjectVersion(string filePath)
        {
            int version;
            using (var stream = File.OpenRead(filePath))
            {
                // Only the version is read, and the file is closed before the result is built.
                version = ProjectVersionChecker.Parse(stream).Version;
            }

            // A file of the current version or a newer one is reported as needing no migration.
            return new CheckResult(version < Ptt2Project.FORMAT_VERSION, version);
        }

        /// <summary>
        /// Migrates the project file <paramref name="filePath"/> of format <paramref name="projectVersion"/>.
        /// The data carries over as the current format reads it (elements it no longer knows are
        /// skipped), under the current version; no PSD needs changing.
        /// </summary>
        public static MigrationResult Migrate(Application application, string filePath, int projectVersion,
            IUserInteractionProvider userInteractionProvider, IRestoreDocumentsProvider restoreDocumentsProvider)
        {
            XDocument xml = XDocument.Load(filePath);
            // Only the version attribute is rewritten, and the rest of the XML passes through
            // unchanged.
            xml.Root!.SetAttributeValue("version", Ptt2Project.FORMAT_VERSION);

            // The result is returned as a string and the file on disk is not written.
            using var writer = new StringWriter();
            xml.Save(writer);
            // No PSD is touched here, so needToSavePSD is false and the documents list stays
            // empty.
            return new MigrationResult { data = writer.ToString(), needToSavePSD = false };
        }
    }
}
