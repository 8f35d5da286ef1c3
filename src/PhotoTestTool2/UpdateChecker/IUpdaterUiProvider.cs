using SystemDialogs;

namespace PhotoTestTool2.UpdateChecker
{
    /// <summary>
    /// What <see cref="UpdateChecker"/> asks of the application: its version, the update dialog and a browser.
    /// </summary>
    public interface IUpdaterUiProvider
    {
        Version GetAppVersion();

        /// <returns><see cref="UserResponse.Yes"/> when the user chose to open the update page.</returns>
        UserResponse ShowUpdateDialog(UpdateInfo info);

        void OpenUrlInBrowser(Uri url);
    }
}
