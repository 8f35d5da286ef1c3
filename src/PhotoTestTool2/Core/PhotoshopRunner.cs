/*
 * Wraps calls to a borrowed Photoshop application so that interop failures become message boxes
 * for the user. ExecuteWithPsApplication runs an action through PsAppStore.BorrowApplication and
 * maps four Photoshop exception types to dialogs. When Photoshop is unavailable or busy, choosing
 * OK makes PsAppStore recreate its application. In the busy case the runner also switches actions
 * playback to accelerated mode. CheckPhotoshop is a startup probe that compares the application
 * version to a minimum and sends every failure to GA.
 */
using System;
using System.Diagnostics;
using SystemDialogs;
using PhotoTestTool2.GoogleAnalytics;
using PhotoTestTool2.Properties;
using Photoshop;
using _Application = Photoshop._Application;
using PhotoTestTool2.TemplateExport;


namespace PhotoTestTool2.Core
{
    public class PhotoshopRunner
    {
        private readonly IMessageBoxProvider msgBoxProvider;

        public PhotoshopRunner(IMessageBoxProvider msgBoxProvider)
        {
            // The provider is required because every failure path below reports through it.
            this.msgBoxProvider = msgBoxProvider ?? throw new ArgumentNullException(nameof(msgBoxProvider));
        }

        [DebuggerNonUserCode]
        public void ExecuteWithPsApplication(PsAppStore.ApplicationCallback action)
        {
            try
            {
                // Only the four exception types caught below are handled here; any other exception
                // from the callback or the store reaches the caller.
                PsAppStore.BorrowApplication(action);
            }
            catch (PsExportException e)
            {
                ShowErrorMessageBox(e.Message);
            }
            catch (PhotoshopRetryLaterException e)
            {
                OnPhotoshopRetryLater(e);
            }
            catch (PhotoshopUnavailableException e)
            {
                OnPhotoshopUnavailable(e);
            }
            catch (PhotoshopLockedException e)
            {
                ShowErrorMessageBox(e.Message);
            }
        }

        private void OnPhotoshopRetryLater(PhotoshopRetryLaterException ex)
        {
            // On the general execution path the busy dialog always offers the playback-mode
            // change; the startup check passes false instead.
            OnPhotoshopRetryLater(ex, true);
        }

        private void OnPhotoshopUnavailable(PhotoshopUnavailableException exception)
        {
            if (this.msgBoxProvider.Show(StringResources.MainFormMBPSClosed, StringResources.MainFormMBPSTitle, UserResponseOption.OKCancel) ==
                UserResponse.OK)
            {
                // Only an OK answer recreates the application; Cancel leaves the store as it is,
                // and the failed action is not retried.
                PsAppStore.Recreate();
            }
        }

        private void OnPhotoshopRetryLater(PhotoshopRetryLaterException exception, bool ask2ChangePlaybackMode)
        {
            String title = StringResources.MainFormMBPSTitle;
            String message = StringResources.MainFormMBPSBusy;

            if (ask2ChangePlaybackMode)
            {
                // The extra text asks the user to accept switching playback mode, which the OK
                // branch below applies.
                message += "\n" + StringResources.MainFormMBPSBusyPlaybackMode;
                string helpLink = "https://helpx.adobe.com/photoshop/using/playing-actions.html";
                if (this.msgBoxProvider.Show(
                    message,
                    title,
                    UserResponseOption.OKCancel,
                    MessageType.Warning,
                    MessageDefaultButton.Button1,
                    helpLink) == UserResponse.OK)
                {
                    try
                    {
                        PsAppStore.Recreate();
                        PsAppStore.BorrowApplication(app => PhotoUtils.SetActionsPlaybackMode(app, ActionsPlaybackMode.Accelerated));
                    }
                    catch (Exception)
                    {
                        // Ignore. Even if ps fails to enter gpu accelerated mode it seems to continue working normally.
                    }
                }
            }
            else
            {
                msgBoxProvider.Show(message, title, UserResponseOption.OK);
            }
        }

        private void ShowErrorMessageBox(string message)
        {
            this.msgBoxProvider.Show(message, StringResources.MBTitleError, UserResponseOption.OK, MessageType.Error);
        }

        public bool CheckPhotoshop(Action activateSplashScreen = null)
        {
            bool retVal = true;
            Exception error = null;

            try
            {
                // retVal and error are shared by the callback and the catch blocks, so the result
                // is decided only after borrowing ends.
                PsAppStore.BorrowApplication(true, (application) =>
                {
                    GA.StartupEvent.Send("BorrowApplication callback");

                    activateSplashScreen?.Invoke();

                    var appVersion = new System.Version(application.Version);
                    // System.Version compares component by component, so 22.3.0 falls below the
                    // minimum and 22.4 passes; a version string that Version cannot parse throws
                    // inside the callback.
                    var requiredAppVersion = new System.Version("22.3.1");
                    if (appVersion.CompareTo(requiredAppVersion) < 0)
                    {
                        ShowErrorMessageBox(StringResources.MainFormMBPhotoshopVersionError);
                        GA.StartupEvent.Send("Photoshop version check failed", application.Version);
                        retVal = false;
                    }
                    else
                    {
                        GA.StartupEvent.Send("Photoshop version check success", application.Version);
                        retVal = true;
                    }
                });
            }
            catch (PhotoshopRetryLaterException e)
            {
                OnPhotoshopRetryLater(e, false);
                error = e;
            }
            catch (PhotoshopUnavailableException e)
            {
                OnPhotoshopUnavailable(e);
                error = e;
            }
            catch (PhotoshopLockedException e)
            {
                ShowErrorMessageBox(e.Message);
                error = e;
            }
            catch (PhotoshopCustomInteropException e)
            {
                ShowErrorMessageBox(StringResources.MainFormVMPlugInCommunicationIssue + "\n" + e.Message);
                error = e;
            }
            catch (UnauthorizedAccessException e) when (e.InnerException is PhotoshopCustomInteropException)
            {
                // Only access errors that wrap a custom interop exception land here; the error
                // recorded for reporting is that inner exception's own inner exception.
                ShowErrorMessageBox(StringResources.MainFormMacInteropNoPermission);
                error = e.InnerException.InnerException;
            }
            catch (Exception e)
            {
                // Any other exception is shown to the user with the generic no-Photoshop message.
                ShowErrorMessageBox(StringResources.MainFormMBNoPhotoshopError);
                error = e;
            }
            // A caught exception forces false even if the callback had already set retVal to true;
            // the error is sent to GA before returning.
            if (error != null)
            {
                GA.StartupEvent.Send("exception", "When trying to get Photoshop", error.Message);
                GA.SendException(error, true);
                retVal = false;
            }
            return retVal;
        }
    }
}
