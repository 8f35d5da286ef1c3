namespace SystemDialogs;

/// <summary>
/// Provides access to user interaction
/// </summary>
/// <remarks>
/// Defines options by injecting message box provider, file dialog services, and show in explorer implementation
/// </remarks>
/// <param name="messageBoxProvider">Message box provider</param>
/// <param name="fileSelectionProvider">File selection service</param>
/// <param name="showInExplorerService">Show in explorer implementation</param>
public class UserInteractionProvider(
    IMessageBoxProvider messageBoxProvider,
    IFileSelectionService fileSelectionProvider,
    IShowInExplorer showInExplorerService) : IUserInteractionProvider
{
    /// <summary>
    /// The underlying message box provider
    /// </summary>
    protected readonly IMessageBoxProvider msgBoxProvider = messageBoxProvider;

    /// <summary>
    /// The underlying file selection service
    /// </summary>
    protected readonly IFileSelectionService fileSelectionService = fileSelectionProvider;

    /// <summary>
    /// The underlying show in explorer implementation
    /// </summary>
    protected readonly IShowInExplorer showInExplorerImpl = showInExplorerService;

    /// <inheritdoc/>
    public virtual UserResponse Show(
        string text,
        string? caption = null,
        UserResponseOption buttons = UserResponseOption.Ok,
        MessageType icon = MessageType.Default,
        MessageDefaultButton defaultButton = MessageDefaultButton.Button1,
        string? helpFilePath = null)
    {
        // Optional-argument defaults are bound at the call site by static type. A call through
        // this class uses Ok and Default, while a call through an interface uses that interface's
        // defaults.
        return msgBoxProvider.Show(text, caption, buttons, icon, defaultButton, helpFilePath);
    }

    /// <inheritdoc/>
    public virtual string[] SelectFileToRead(SelectFileToReadOptions options)
    {
        // Every member is virtual and forwards its arguments unchanged, so a subclass can override
        // one kind of interaction and keep the rest.
        return fileSelectionService.SelectFileToRead(options);
    }

    /// <inheritdoc/>
    public virtual string SelectFileToWrite(SelectFileToWriteOptions options)
    {
        return fileSelectionService.SelectFileToWrite(options);
    }

    /// <inheritdoc/>
    public virtual string[] SelectFolder(SelectFolderOptions options)
    {
        return fileSelectionService.SelectFolder(options);
    }

    /// <inheritdoc/>
    public virtual void ShowInExplorer(string path, bool openTarget)
    {
        showInExplorerImpl.ShowInExplorer(path, openTarget);
    }
}
