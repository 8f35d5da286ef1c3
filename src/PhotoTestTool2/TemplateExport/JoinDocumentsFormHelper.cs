using IOLib;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Works out the default output path for joined template documents and, per orientation, the
    /// labels for the orientation radio buttons.
    /// </summary>
    public class JoinDocumentsFormHelper
    {
        /// <summary>
        /// If project is temporary: for each source document of each orientation looks for document file name with "forced orientation" suffix.
        /// If file name with correct suffix found - remove suffix from that file name and use same directory.
        /// If no matching file name part found in all orientations build file name from the 1st document's file name with "_joined" added, in the same directory.
        /// If project is not temporary - build file name from project file name, use project directory.
        /// Returns guaranteed to not-exists document path.
        /// </summary>
        public static string GetDefaultTargetPath(Project.Ptt2Project project, TemplateInfo template)
        {
            string candidatePath = null;
            if (project.IsTemporary)
            {
                foreach(var pair in template.Documents)
                {
                    var suffix = pair.Key.GetSuffix();
                    var templatePath = pair.Value.Path;
                    var docFileName = Path.GetFileNameWithoutExtension( templatePath );
                    // try to detect where documents names look like project_name + "_portrait" then use project_name as output and remove that part
                    // values like project_name-portrait and project_name_PORTRAIT (with uppercase versions) also will be recognized
                    Regex r = new Regex($@"[\s_\-]{Regex.Escape(suffix)}\b", RegexOptions.IgnoreCase);
                    var match = r.Match( docFileName );
                    if (match.Success)
                    {
                        // Drops the last match.Length characters of the name. For example,
                        // "shot_portrait" with the 9-character match "_portrait" keeps 13 - 9 = 4
                        // characters, giving "shot".
                        string newFileName = docFileName.Substring( 0, docFileName.Length - match.Length );
                        candidatePath = FilePathUtils.ChangeFileNameWithoutExtension( templatePath, newFileName );
                        // The first orientation whose document name matches wins, and later
                        // documents are not examined.
                        break;
                    }
                }
                // Also reached when no document name matched the suffix pattern.
                if (string.IsNullOrEmpty(candidatePath))
                {
                    // First() throws if the template has no documents.
                    var templatePath = template.Documents.First().Value.Path;
                    var docFileName = Path.GetFileNameWithoutExtension( templatePath ) + "_joined";
                    candidatePath = FilePathUtils.ChangeFileNameWithoutExtension( templatePath, docFileName );
                }
            }
            else
                candidatePath = Path.ChangeExtension( project.FilePath, ".psd" );
            // The candidate may already exist, so a free path is derived from it.
            return FilePathUtils.GetNonExistingFilePath( candidatePath );
        }

        /// <summary>
        /// Build dictionaries with labels for radio buttons to select orientation:
        /// Labels have formats like: "1000x2000 Portrait" when doc for this orientation exists, otherwise the "no orientation" text.
        /// Also calculates maximum width and height among all exist documents.
        /// </summary>
        public JoinDocumentsFormHelper(TemplateInfo template)
        {
            var dict = new Dictionary<TemplateOrientation, string>();
            // Both start at zero, so MaxDimensions is 0x0 when no orientation has a document.
            int maxWidth = 0;
            int maxHeight = 0;
            foreach (var orientation in TemplateOrientationExtensions.GetTraditionalOrientations())
            {
                var rawName = EnumExtensions.GetFriendlyName( orientation ).CapitalizeFirstLetter();
                if (template.Documents.TryGetValue( orientation, out var doc ))
                {
                    var size = doc.IntegerSize;
                    maxWidth = Math.Max( maxWidth, size.Width );
                    maxHeight = Math.Max( maxHeight, size.Height );
                    // InvariantCulture keeps the numbers free of locale formatting, for example
                    // "1000x2000 Portrait".
                    var s = string.Format( CultureInfo.InvariantCulture, "{0}x{1} {2}", size.Width, size.Height, rawName );
                    dict.Add( orientation, s );
                }
                else
                    dict.Add( orientation, string.Format( StringResources.JoinFormNoOrientationFmt1, rawName ) );
            }
            // Width and height are maximised separately, so they may come from different
            // documents.
            MaxDimensions = new Size( maxWidth, maxHeight );
            OrientationRadioNames = new ReadOnlyDictionary<TemplateOrientation, string>( dict );
        }

        public Size MaxDimensions { get; }
        public IReadOnlyDictionary<TemplateOrientation, string> OrientationRadioNames { get; }

        public static string GetHiddenLayersWarningHelpUrl()
            => StringResources.TemplateOrientationForm_HiddenLayerWarningLink;

        public static void OpenHelpLink()
            => SysLib.SystemUtils.OpenHyperlink( GetHiddenLayersWarningHelpUrl() );
    }
}
