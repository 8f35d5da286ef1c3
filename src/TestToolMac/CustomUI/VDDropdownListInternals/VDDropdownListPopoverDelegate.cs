/*
 * Delegate for the dropdown list's popover, registered with the Objective-C runtime under its
 * class name. It forwards the will-show and will-close notifications to the list controller held
 * in its outlet. Once the popover is shown, it scrolls the collection view so the selected item is
 * visible.
 */
using System;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace TestToolMac.CustomUI.VDDropdownListInternals {
    [Register ("VDDropdownListPopoverDelegate")]
    public class VDDropdownListPopoverDelegate : NSPopoverDelegate {

        private VDDropdownListController popoverViewController;
        /// <summary>
        /// Filled in from the interface file through the outlet connection.
        /// </summary>
        [Outlet]
        VDDropdownListController PopoverViewController {
            get { return popoverViewController; }
            set { popoverViewController = value; }
        }

        void ReleaseDesignerOutlets ()
        {
            // Clearing the reference after Dispose keeps a second call from disposing the
            // controller again.
            if (PopoverViewController != null) {
                PopoverViewController.Dispose ();
                PopoverViewController = null;
            }
        }

        public VDDropdownListPopoverDelegate ()
        {
        }

        protected VDDropdownListPopoverDelegate (NSObjectFlag t) : base (t)
        {
        }

        protected internal VDDropdownListPopoverDelegate (NativeHandle handle) : base (handle)
        {
        }

        public override void DidShow (NSNotification notification)
        {
            NSCollectionView cv = this.PopoverViewController.CollectionView;
            // With several items selected, only the lowest selected index is scrolled into view.
            nuint idx = cv.SelectionIndexes.FirstIndex;
            CoreGraphics.CGRect rc = cv.GetFrameForItem ((nint) idx);
            cv.ScrollRectToVisible (rc);
        }

        public override void WillShow (NSNotification notification)
        {
            this.PopoverViewController.OnWillShow ();
        }

        public override void WillClose (NSNotification notification)
        {
            this.PopoverViewController.OnWillClose ();
        }
    }
}
