/*
 * Shows the update notice window modally and records whether the user chose to open the update
 * page. ShowWindow displays the window and blocks in a modal loop. Closing the window raises the
 * delegate's Closed event, which stops that loop. Both buttons close the window, and only
 * OpenUpdatePage sets Result to Yes first, so the caller reads Result after ShowWindow returns.
 */
using System;
using Foundation;
using AppKit;
using ObjCRuntime;
using SystemDialogs;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using PhotoTestTool2.UpdateChecker;
using TestToolMac;

namespace TestToolMac.UpdateDialog
{
    [Register("UpdateDialogController")]
    public class UpdateDialogController : NSGaTrackedWindowController
    {
        /// <summary>
        /// Set only by the UpdateInfo constructor and read by WhatsNew.
        /// </summary>
        private readonly UpdateInfo updateInfo;
        private readonly NSWinDelegate winDelegate = new NSWinDelegate();

        /// <summary>
        /// Stays Cancel unless OpenUpdatePage runs, including when RemindLater is chosen.
        /// </summary>
        public UserResponse Result = UserResponse.Cancel;

        public UpdateDialogController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public UpdateDialogController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Loads the window from the nib named UpdateDialog.
        /// </summary>
        public UpdateDialogController(UpdateInfo updateInfo) : base("UpdateDialog")
        {
            this.updateInfo = updateInfo;
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);
            // Blocks until StopModal runs in the Closed handler, so Result is final when this
            // returns.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            // The Closed subscription below needs this delegate attached; without it the modal
            // loop would never be stopped.
            Window.Delegate = winDelegate;

            winDelegate.Closed += (_, __) =>
            {
                NSApplication.SharedApplication.StopModal();
            };
        }

        // strongly typed window accessor
        public override UpdateDialog Window { get { return (UpdateDialog)base.Window; } }

        /// <summary>
        /// Exported so the nib can bind to the update's notes text.
        /// </summary>
        [Export("WhatsNew")]
        string WhatsNew => updateInfo.WhatsNew;

        [Action("OpenUpdatePage:")]
        void OpenUpdatePage(NSObject sender)
        {
            Result = UserResponse.Yes;
            // Closing raises Closed, which ends the modal loop.
            Window.PerformClose(this);
        }

        [Action("RemindLater:")]
        void RemindLater(NSObject sender)
        {
            Window.PerformClose(this);
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
