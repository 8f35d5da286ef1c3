/*
 * Shows a modal NSAlert with localized buttons for a chosen button set and maps the clicked button
 * back to a UserResponse. Calls from other threads wait for any open panel region to end, then
 * rerun Show synchronously on the main thread. Each button's tag holds its UserResponse value, so
 * the alert's result is cast directly. Return and Escape are rebound to the default and cancel
 * buttons.
 */
namespace SystemDialogs;


using System;
using System.Diagnostics;

using AppKit;
using Foundation;

using SystemDialogs.Properties;

public class MessageBoxProviderService : NSObject, IMessageBoxProvider
{
    public UserResponse Show(
        string text,
        string? caption = null,
        UserResponseOption buttons = UserResponseOption.None,
        MessageType icon = MessageType.None,
        MessageDefaultButton defaultButton = MessageDefaultButton.Button1,
        string? helpFilePath = null)
    {
        if (!NSThread.IsMain)
        {
            // Waits until no NSPanelRegionGuard is active, so the alert does not open while a file
            // panel is running.
            NSPanelRegionGuard.Wait();
            var resFromMainThread = UserResponse.Cancel;

            // InvokeOnMainThread blocks until the delegate runs; this path always uses Button1 and
            // drops helpFilePath.
            InvokeOnMainThread(() =>
            {
                // default mac button
                var defaultButton = MessageDefaultButton.Button1;
                resFromMainThread = Show(text, caption, buttons, icon, defaultButton, null);
            });

            return resFromMainThread;
        }

        int index;
        // A value of -1 means no button gets the Escape key.
        int cancelIndex = -1;

        using var alert = new NSAlert() { MessageText = caption ?? string.Empty, InformativeText = text ?? string.Empty };
        // Each case adds buttons in index order and records which index is the cancel button.
        switch (buttons)
        {
            case UserResponseOption.OkCancel:
                alert.AddButton(StringResources.FormButtonOK);
                alert.Buttons[0].Tag = (int)UserResponse.Ok;
                alert.AddButton(StringResources.ButtonCancel);
                alert.Buttons[1].Tag = (int)UserResponse.Cancel;
                index = 0;
                cancelIndex = 1;
                break;
            case UserResponseOption.YesNo:
                alert.AddButton(StringResources.ButtonYes);
                alert.Buttons[0].Tag = (int)UserResponse.Yes;
                alert.AddButton(StringResources.ButtonNo);
                alert.Buttons[1].Tag = (int)UserResponse.No;
                index = 0;
                cancelIndex = 1;
                break;
            case UserResponseOption.YesNoCancel:
                alert.AddButton(StringResources.ButtonYes);
                alert.Buttons[0].Tag = (int)UserResponse.Yes;
                alert.AddButton(StringResources.ButtonNo);
                alert.Buttons[1].Tag = (int)UserResponse.No;
                alert.AddButton(StringResources.ButtonCancel);
                alert.Buttons[2].Tag = (int)UserResponse.Cancel;
                index = 0;
                cancelIndex = 2;
                break;
            case UserResponseOption.CancelTryAgainContinue:
                alert.AddButton(StringResources.ButtonCancel);
                alert.Buttons[0].Tag = (int)UserResponse.Cancel;
                alert.AddButton(StringResources.ButtonTryAgain);
                alert.Buttons[1].Tag = (int)UserResponse.TryAgain;
                alert.AddButton(StringResources.ButtonContinue);
                alert.Buttons[2].Tag = (int)UserResponse.Continue;
                index = 0;
                cancelIndex = -1;
                break;
            case UserResponseOption.AbortRetryIgnore:
                alert.AddButton(StringResources.ButtonAbort);
                alert.Buttons[0].Tag = (int)UserResponse.Abort;
                alert.AddButton(StringResources.ButtonRetry);
                alert.Buttons[1].Tag = (int)UserResponse.Retry;
                alert.AddButton(StringResources.ButtonIgnore);
                alert.Buttons[2].Tag = (int)UserResponse.Ignore;
                index = 0;
                cancelIndex = -1;
                break;
            case UserResponseOption.RetryCancel:
                alert.AddButton(StringResources.ButtonRetry);
                alert.Buttons[0].Tag = (int)UserResponse.Retry;
                alert.AddButton(StringResources.ButtonCancel);
                alert.Buttons[1].Tag = (int)UserResponse.Cancel;
                index = 0;
                cancelIndex = 1;
                break;
            case UserResponseOption.None:
            default:
                alert.AddButton(StringResources.FormButtonOK);
                alert.Buttons[0].Tag = (int)UserResponse.Ok;
                index = 0;
                break;
        }

        // Question shares the Warning style; an undefined MessageType throws before the alert is
        // shown.
        alert.AlertStyle = icon switch
        {
            MessageType.Error => NSAlertStyle.Critical,
            MessageType.Warning => NSAlertStyle.Warning,
            MessageType.Question => NSAlertStyle.Warning,
            MessageType.Information => NSAlertStyle.Informational,
            MessageType.None => NSAlertStyle.Informational,
            _ => throw new ArgumentOutOfRangeException(nameof(icon)),
        };
 
        index = defaultButton switch
        {
            MessageDefaultButton.Button1 => 0,
            MessageDefaultButton.Button2 => 1,
            MessageDefaultButton.Button3 => 2,
            _ => 0,
        };
        // Clamps a default beyond the button count: Button3 with OkCancel has only two buttons, so
        // index falls back to 0.
        if (index >= alert.Buttons.Length)
        {
            index = 0;
        }

        // for all defaut keys
        foreach (var item in alert.Buttons)
        {
            item.KeyEquivalent = string.Empty;
        }

        alert.Buttons[index].KeyEquivalent = "\r";
        // Escape is skipped when the cancel button is also the default: YesNoCancel with Button3
        // gives index 2, equal to cancelIndex 2, so Cancel keeps only Return.
        if (index != cancelIndex && cancelIndex != -1)
        {
            alert.Buttons[cancelIndex].KeyEquivalent = "\x1b";
        }

        // With a help path, the alert's help button opens it; the predicate returns true to report
        // the request as handled.
        if (helpFilePath is not null)
        {
            alert.ShowsHelp = true;
            alert.ShowHelp = new NSAlertPredicate(
                sender =>
                {
                    OpenFile(helpFilePath);
                    return true;
                });
        }

        // The modal result is the clicked button's tag, which the switch set to a UserResponse
        // value.
        return (UserResponse)(int)alert.RunModal();
    }

    /// <summary>
    /// UseShellExecute hands the path to the system so it opens in its default application.
    /// </summary>
    private static void OpenFile(string url)
    {
        var processStartInfo = new ProcessStartInfo
        {
            FileName = url,
            UseShellExecute = true
        };
        Process.Start(processStartInfo);
    }
}
