namespace SystemDialogs;

/// <summary>
/// Options for folder selection dialog
/// </summary>
/// <param name="Description">A brief description of what the user should select</param>
/// <param name="InitialDir">Starting directory</param>
/// <param name="Title">The title of the dialog window</param>
/// <param name="ShowNewFolderButton">Whether the New Folder button is enabled</param>
/// <param name="Multiselect">Whether multiple folders can be selected</param>
public record SelectFolderOptions(
    string? Description = null,
    string? InitialDir = null,
    string? Title = null,
    bool ShowNewFolderButton = true,
    bool Multiselect = false);
