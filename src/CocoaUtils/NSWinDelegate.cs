using System;
using System.ComponentModel;
using AppKit;
using Foundation;

namespace CocoaUtils;

/// <summary>
/// Window delegate that reports the window's life as events: Closing before it closes (cancelable),
/// Closed when it closes, BecomeKeyWindow when it becomes key
/// </summary>
[Register("NSWinDelegate")]
public class NSWinDelegate : NSWindowDelegate
{
    public event CancelEventHandler? Closing;
    public event EventHandler? Closed;
    public event EventHandler? BecomeKeyWindow;

    public override bool WindowShouldClose(NSObject sender)
    {
        var e = new CancelEventArgs();
        // Handlers share one CancelEventArgs, so the value of Cancel after the last handler
        // decides.
        Closing?.Invoke(sender, e);
        return !e.Cancel;
    }

    public override void WillClose(NSNotification notification)
    {
        // The sender is the closing window (the notification's object), not this delegate.
        Closed?.Invoke(notification.Object, EventArgs.Empty);
    }

    public override void DidBecomeKey(NSNotification notification)
    {
        BecomeKeyWindow?.Invoke(notification.Object, EventArgs.Empty);
    }

    /// <summary>
    /// While a modal window runs, another window that became key gives the key back to the modal one
    /// </summary>
    public static void FixModalWindowToKey()
    {
        var modalWindow = NSApplication.SharedApplication.ModalWindow;
        // Does nothing when no modal session runs or the modal window is already key.
        if (modalWindow != null && !modalWindow.IsKeyWindow)
            modalWindow.MakeKeyAndOrderFront(null);
    }
}
