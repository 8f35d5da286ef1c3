namespace SystemDialogs;

/// <summary>
/// Provides access to user interaction: message boxes, file and folder selection dialogs, and showing paths in file explorer
/// </summary>
public interface IUserInteractionProvider : IMessageBoxProvider, IFileSelectionService, IShowInExplorer
{
}
