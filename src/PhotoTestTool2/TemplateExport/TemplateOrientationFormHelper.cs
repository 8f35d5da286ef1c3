/*
 * Backs the dialog that copies a template from one orientation to another. ComboItem wraps an
 * optional orientation for the combo boxes, with EMPTY meaning nothing is chosen.
 * GetAvailableDocumentOption and GetNewDocumentUiState decide from the template's documents
 * whether a new PSD can be requested. GetNewDocFileName and GetDefaultNewDocFilename shape that
 * PSD's name. CreateResult turns the choices into CopySettings or null, and ValidateResult then
 * checks the new path, reporting problems through the injected message box provider.
 */
using System;
using System.IO;
using System.Linq;
using SystemDialogs;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport;

/// <summary>
/// Provides tools for TemplateOrientationForm
/// </summary>
public class TemplateOrientationFormHelper
{
    /// <summary>
    /// For CheckBox.CheckState
    /// </summary>
    public enum AvailableDocumentOptions
    {
        NEW,
        ORIGINAL,
        BOTH
    }

    /// <summary>
    /// Enum.GetValues also returns aliases (Empty and Unspecified are both 0, Vertical equals
    /// Portrait, and so on). Distinct collapses them by value to six entries: 0, 1, 2, 4, 8 and 16.
    /// </summary>
    public static readonly TemplateOrientation[] ALL_ORIENTATIONS = Enum.GetValues<TemplateOrientation>().Distinct().ToArray();

    public class ComboItem
    {
        private readonly TemplateOrientation? orientation;

        public string Name
        {
            get
            {
                if (!orientation.HasValue)
                {
                    return StringResources.OrientationFormNotSelected;
                }
                else
                {
                    return orientation.Value.GetFriendlyName();
                }
            }
        }

        public TemplateOrientation? Orientation
        {
            get
            {
                return orientation;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return !orientation.HasValue;
            }
        }

        public ComboItem Self
        {
            get
            {
                return this;
            }
        }

        private ComboItem()
        {
            this.orientation = null;
        }

        public ComboItem(TemplateOrientation orientation)
        {
            this.orientation = orientation;
        }

        /// <summary>
        /// Checks reference identity first, then compares the wrapped orientations by value. Two
        /// items for the same orientation are equal, and so are two empty items.
        /// </summary>
        public override bool Equals(object? obj)
        {
            if (this == obj)
            {
                return true;
            }
            else if (obj != null && obj is ComboItem item)
            {
                return item.orientation == orientation;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            if (!orientation.HasValue)
            {
                return 0;
            }
            else
            {
                return orientation.Value.GetHashCode();
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public static readonly ComboItem EMPTY = new ComboItem();
    }

    private readonly string projectName;
    private readonly IMessageBoxProvider messageBoxProvider;

    private TemplateInfo template;

    public TemplateOrientationFormHelper(TemplateInfo template, string projectName, IMessageBoxProvider messageBoxProvider)
    {
        this.template = template;
        this.projectName = projectName;
        // Only the message box provider is checked for null; template and projectName are stored
        // as given.
        this.messageBoxProvider = messageBoxProvider ?? throw new ArgumentNullException(nameof(messageBoxProvider));
    }

    /// <summary>
    /// With fewer than two documents the result is BOTH. Otherwise only the first two documents in
    /// enumeration order are compared: the same file path gives ORIGINAL, different paths give NEW.
    /// </summary>
    public AvailableDocumentOptions GetAvailableDocumentOption()
    {
        if (template.Documents.Count < 2)
        {
            return AvailableDocumentOptions.BOTH;
        }

        string? projectPath = null;
        foreach (var (_, docInfo) in template.Documents)
        {
            var docPath = docInfo.Path;
            if (projectPath == null)
            {
                projectPath = docPath;
            }
            else if (IOLib.FilePathUtils.ComparePaths(projectPath, docPath))
            {
                return AvailableDocumentOptions.ORIGINAL;
            }
            else
            {
                return AvailableDocumentOptions.NEW;
            }
        }
        return AvailableDocumentOptions.BOTH;
    }

    /// <summary>
    /// Construct state for Universal-TradDocument checkbox
    /// </summary>
    /// <returns>(торчать, вкл)</returns>
    public (bool, bool) GetNewDocumentUiState()
    {
        var docOption = GetAvailableDocumentOption();
        // The checkbox is shown for NEW and BOTH but can be toggled only for BOTH; for ORIGINAL it
        // is hidden.
        bool visible = (docOption == AvailableDocumentOptions.NEW
                        || docOption == AvailableDocumentOptions.BOTH);
        bool enabled = (docOption == AvailableDocumentOptions.BOTH);

        return (visible, enabled);
    }

    /// <summary>
    /// Trims the input and ensures a .psd extension, compared ignoring case: "proj_h" becomes
    /// "proj_h.psd", "x.PSD" stays, and "x.png" becomes "x.png.psd". Null or blank input, or text
    /// that Path.GetExtension rejects with ArgumentException, gives an empty string.
    /// </summary>
    public string GetNewDocFileName(string? rawValue)
    {
        if (rawValue == null)
        {
            return string.Empty;
        }

        rawValue = rawValue.Trim();
        if (rawValue.Length == 0)
        {
            return string.Empty;
        }

        try
        {
            if (! ".psd".Equals(Path.GetExtension(rawValue), StringComparison.OrdinalIgnoreCase))
            {
                rawValue += ".psd";
            }
            return rawValue;
        }
        catch (System.ArgumentException)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Сформировать по вводу юзера (спец. поля)
    /// </summary>
    public OrientationManager.CopySettings? CreateResult(ComboItem sourceItem, ComboItem targetItem,
        ComboItem changeItem, bool isNewDocRequired, string? newDocName)
    {
        // Returns null for an incomplete or meaningless choice: a missing source or target,
        // Universal as the target, or a source equal to the target.
        if (sourceItem.IsEmpty || targetItem.IsEmpty)
        {
            return null;
        }

        TemplateOrientation source = sourceItem.Orientation!.Value;
        TemplateOrientation target = targetItem.Orientation!.Value;
        if (target == TemplateOrientation.Universal || source == target)
        {
            return null;
        }

        // Copying out of Universal also needs a third orientation in changeItem that differs from
        // both source and target. For any other source, changeItem is not checked and may be
        // empty, which leaves NewSource null.
        if (source == TemplateOrientation.Universal)
        {
            if (changeItem.IsEmpty || changeItem.Orientation!.Value == source || changeItem.Orientation!.Value == target)
            {
                return null;
            }
        }

        string? newDocPath = null;
        // When a new document is required, newDocName must not be null. An empty name rejects the
        // result; otherwise the file goes into the folder of the source orientation's document.
        if (isNewDocRequired)
        {
            if (newDocName!.Length == 0)
            {
                return null;
            }

            newDocPath = Path.Combine(Path.GetDirectoryName(template.Documents[source].Path)!, newDocName);
        }

        return new OrientationManager.CopySettings()
        {
            Source = source,
            Target = target,
            NewSource = changeItem.Orientation,
            NewDocPath = newDocPath
        };
    }

    /// <summary>
    /// Returns a name only when it should change, otherwise null. For example, with projectName
    /// "proj": empty input and target Vertical give "proj_v.psd", and "proj_h.psd" with target
    /// Vertical also gives "proj_v.psd". A name without a traditional suffix, such as "mine.psd" or
    /// "proj_uv.psd", is left alone.
    /// </summary>
    public string? GetDefaultNewDocFilename(string filename, ComboItem sourceItem, ComboItem targetItem)
    {
        if (filename.Length == 0)
        {
            if (!targetItem.IsEmpty)
            {
                return this.projectName + "_" + targetItem.Orientation!.Value.GetSuffix() + ".psd";
            }
        }
        else
        {
            string orientationSuffix = GetOrientationSuffix(filename);

            // если оно таки было и имя НЕ "empty"
            if (orientationSuffix.Length > 0 && !targetItem.IsEmpty)
            {
                string expectedSuffix = "_" + targetItem.Orientation!.Value.GetSuffix();

                // если они не равны, менем на нужный
                if (!expectedSuffix.Equals(orientationSuffix, StringComparison.OrdinalIgnoreCase))
                {
                    // Works on the file name only, so any directory part of filename is dropped
                    // from the result.
                    string withoutOrientation = Path.GetFileNameWithoutExtension(filename);
                    string extension = Path.GetExtension(filename);
                    return withoutOrientation.Substring(0, withoutOrientation.Length - orientationSuffix.Length)
                        + expectedSuffix + extension;
                }
            }

        }
        return null;
    }

    /// <summary>
    /// Tries _v, _h, _sq and _st in list order, ignoring case, and returns the match with its
    /// underscore, so "_uv" is never found. A path rejected with ArgumentException counts as having
    /// no suffix.
    /// </summary>
    private string GetOrientationSuffix(string? filename)
    {
        try
        {
            string? withoutExt = Path.GetFileNameWithoutExtension(filename);
            foreach (var orientation in TemplateOrientationExtensions.GetTraditionalOrientations())
            {
                var testSuffix = "_" + orientation.GetSuffix();
                if (withoutExt!.EndsWith(testSuffix, StringComparison.OrdinalIgnoreCase))
                {
                    return testSuffix;
                }
            }
        }
        catch (ArgumentException)
        {
            // В случае ошибки парсинга пути суффикс не существует
        }
        return string.Empty;
    }

    public bool ValidateResult(OrientationManager.CopySettings result)
    {
        if (result == null)
        {
            throw new ArgumentNullException(nameof(result));
        }

        // Forbidden symbols are checked relative to the first document's path. On a hit, an error
        // box lists the forbidden symbols and validation fails.
        if (result.NewDocPath != null)
        {
            var docPath = template.Documents.First().Value.Path;
            if (IOLib.FilePathUtils.PathContainsForbiddenSymbolsRelative(result.NewDocPath, docPath))
            {
                var msg = string.Format(StringResources.NewPsdPathContainsForbiddenSymbols, IOLib.FilePathUtils.ForbiddenSymbolsStr);
                messageBoxProvider.Show(msg, StringResources.MBTitleError, UserResponseOption.Ok, MessageType.Error);
                return false;
            }
        }

        if (!string.IsNullOrEmpty(result.NewDocPath) && File.Exists(result.NewDocPath))
        {
            // An existing file that is one of the template's own documents is never overwritten.
            // Any other existing file needs the user's OK in a warning box, and cancelling fails
            // validation.
            if (template.Documents.Any(d => IOLib.FilePathUtils.ComparePaths(d.Value.Path, result.NewDocPath)))
            {
                messageBoxProvider.Show(StringResources.OrientationFormMBCantOwerwriteProjectPSD,
                    StringResources.MBTitleError, UserResponseOption.Ok, MessageType.Error);
                return false;
            }
            var msg = string.Format(StringResources.OrientationFormMBOverwriteFmt1, result.NewDocPath);
            string title = StringResources.MBTitleWarning;
            if (messageBoxProvider.Show(msg, title, UserResponseOption.OkCancel, MessageType.Warning)
                != UserResponse.Ok)
            {
                return false;
            }
        }

        return true;
    }
}
