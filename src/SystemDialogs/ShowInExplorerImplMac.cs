/*
 * Opens a path with its default handler when openTarget is set; otherwise reveals and selects it
 * in a Finder window.
 */
namespace SystemDialogs;

using AppKit;

using Foundation;

public class ShowInExplorerImplMac : IShowInExplorer
{
    public void ShowInExplorer(string path, bool openTarget)
    {
        if (openTarget)
        {
            NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromFilename(path));
        }
        else
        {
            NSWorkspace.SharedWorkspace.SelectFile(path, "");
        }
    }
}
