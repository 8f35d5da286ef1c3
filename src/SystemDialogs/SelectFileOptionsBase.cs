namespace SystemDialogs;

/// <summary>
/// Options common for all file selection dialogs
/// </summary>
/// <remarks>
/// Creates options
/// </remarks>
/// <param name="initialDir">Starting directory</param>
/// <param name="fileName">Selected or default file name in starting directory</param>
/// <param name="defaultExtension">Default extension for file name</param>
/// <param name="filter">
/// File name filter as "(Grouping Text1)|(Extensions1)|(Grouping Text2)|(Extensions2)|...".
/// Eg. "Plain Text (*.txt)|*.txt|All files (*.*)|*.*"
/// </param>
/// <param name="defaultFilterIndex">Index of filter used by the dialog as default, starting at 0</param>
/// <param name="title">Title for the dialog</param>
/// <param name="validatePath">File path validation</param>
public class SelectFileOptionsBase(
    string? initialDir = null,
    string? fileName = null,
    string? defaultExtension = null,
    string? filter = null,
    int defaultFilterIndex = 0,
    string? title = null,
    SelectFileValidate? validatePath = null)
{
    /// <summary>
    /// Starting directory
    /// </summary>
    public string? InitialDir { get; set; } = initialDir;

    /// <summary>
    /// Selected or default file name in starting directory
    /// </summary>
    public string? FileName { get; set; } = fileName;

    /// <summary>
    /// Default extension for file name
    /// </summary>
    public string? DefaultExtension { get; set; } = defaultExtension;

    /// <summary>
    /// File name filter as "(Grouping Text1)|(Extensions1)|(Grouping Text2)|(Extensions2)|...".
    /// Eg. "Plain Text (*.txt)|*.txt|All files (*.*)|*.*"
    /// </summary>
    public string? Filter { get; set; } = filter;

    /// <summary>
    /// Index of filter used by the dialog as default, starting at 0
    /// </summary>
    public int DefaultFilterIndex { get; set; } = defaultFilterIndex;

    /// <summary>
    /// Title for the dialog
    /// </summary>
    public string? Title { get; set; } = title;

    /// <summary>
    /// File path validation
    /// </summary>
    public SelectFileValidate? ValidatePath { get; set; } = validatePath;

    /// <summary>
    /// Sets Filter property
    /// </summary>
    /// <param name="filter">Filter</param>
    public void SetFilter(string filter)
    {
        Filter = filter;
    }

    /// <summary>
    /// Sets Filter property based on file extension list
    /// </summary>
    /// <param name="allowedExtensions">File extensions</param>
    /// <param name="includeAllFiles">Whether to add filter for "All files (*.*)"</param>
    public void SetFilter(
        IEnumerable<string> allowedExtensions,
        bool includeAllFiles = true)
    {
        // Read once into an array, because the list is enumerated several times below.
        string[] extensions = allowedExtensions.ToArray();

        // An empty list with no "All files" entry gives a null Filter, not an empty string.
        if (extensions.Length == 0 && !includeAllFiles)
        {
            Filter = null;
            return;
        }

        // For example, ["txt", ".md"] with includeAllFiles gives "txt, .md|*.txt;*.md|All
        // files|*.*". The grouping text keeps the names as passed.
        string groupingText = string.Join(", ", extensions);
        string extensionText = string.Join(";", extensions.Select(ext => NormalizeExtension(ext)));

        string filter = extensions.Length == 0 ? string.Empty : groupingText + "|" + extensionText;
        if (includeAllFiles)
        {
            // With no extensions the filter is only "All files|*.*", without a leading separator.
            string spacer = extensions.Length == 0 ? string.Empty : "|";
            filter += spacer + "All files|*.*";
        }

        Filter = filter;
    }

    /// <summary>
    /// Turns "txt" into "*.txt" and ".txt" into "*.txt".
    /// </summary>
    private static string NormalizeExtension(string ext)
    {
        if (!ext.StartsWith("."))
        {
            return "*." + ext;
        }

        return "*" + ext;
    }
}
