namespace SystemDialogs;

/// <summary>
/// Options for dialog for selecting files to write or create
/// </summary>
/// <remarks>
/// Creates options
/// </remarks>
/// <param name="initialDirectory">Starting directory</param>
/// <param name="initialFileName">Selected or default file name in starting directory</param>
/// <param name="defaultExtension">Default extension for file name</param>
/// <param name="filter">
/// File name filter as "(Grouping Text1)|(Extensions1)|(Grouping Text2)|(Extensions2)|...".
/// Eg. "Plain Text (*.txt)|*.txt|All files (*.*)|*.*"
/// </param>
/// <param name="defaultFilterIndex">Index of filter used by the dialog as default, starting at 0</param>
/// <param name="title">Title for the dialog</param>
/// <param name="validatePath">File path validation</param>
public class SelectFileToWriteOptions(
    string? initialDirectory = null,
    string? initialFileName = null,
    string? defaultExtension = null,
    string? filter = null,
    int defaultFilterIndex = 0,
    string? title = null,
    SelectFileValidate? validatePath = null) : SelectFileOptionsBase(initialDirectory, initialFileName, defaultExtension, filter, defaultFilterIndex, title, validatePath)
{
}
