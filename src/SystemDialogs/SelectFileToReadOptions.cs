namespace SystemDialogs;

/// <summary>
/// Options for dialog for selecting files to read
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
/// <param name="multiSelect">Switch indicating whether it is allow to select multiple files</param>
/// <param name="title">Title for the dialog</param>
/// <param name="validatePath">File path validation</param>
public class SelectFileToReadOptions(
    string? initialDir = null,
    string? fileName = null,
    string? defaultExtension = null,
    string? filter = null,
    int defaultFilterIndex = 0,
    bool multiSelect = false,
    string? title = null,
    SelectFileValidate? validatePath = null) : SelectFileOptionsBase(initialDir, fileName, defaultExtension, filter, defaultFilterIndex, title, validatePath)
{
    /// <summary>
    /// Switch indicating whether it is allowed to select multiple files
    /// </summary>
    public bool MultiSelect { get; set; } = multiSelect;
}
