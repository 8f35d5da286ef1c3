namespace SystemDialogs;

/// <summary>
/// Provides access to dialogs for selecting files and folders
/// </summary>
public interface IFileSelectionService
{
    /// <summary>
    /// Shows dialog for selecting files to read
    /// </summary>
    /// <param name="options">Options for the dialog</param>
    /// <returns>List of file paths</returns>
    /// <exception cref="OperationCanceledException">Thrown when user cancels the dialog</exception>
    string[] SelectFileToRead(SelectFileToReadOptions? options = null);

    /// <summary>
    /// Shows dialog for selecting files to write or create
    /// </summary>
    /// <param name="options">Options for the dialog</param>
    /// <returns>File path</returns>
    /// <exception cref="OperationCanceledException">Thrown when user cancels the dialog</exception>
    string SelectFileToWrite(SelectFileToWriteOptions? options = null);

    /// <summary>
    /// Shows dialog for selecting folders
    /// </summary>
    /// <param name="options">Options for the dialog</param>
    /// <returns>List of folder paths</returns>
    /// <exception cref="OperationCanceledException">Thrown when user cancels the dialog</exception>
    string[] SelectFolder(SelectFolderOptions? options = null);
}
