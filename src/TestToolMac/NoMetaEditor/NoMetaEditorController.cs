/*
 * Shows a modal Cocoa window that lists detectors, each with an IgnoreMeta checkbox bound through
 * key-value coding to an array of wrapper objects. Init builds a helper from the edited value and
 * fills that array from it. ShowWindow blocks in a modal loop until the window delegate reports
 * closing. OK commits pending edits, sets Value from the helper and the wrapped entries, then
 * closes; Cancel closes without touching Value. OK depends on Init having run first, since it uses
 * the helper.
 */
using System;
using System.Linq;
using AppKit;
using CocoaUtils;
using Foundation;
using PhotoTestTool2;
using SystemDialogs;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.NoMetaEditor
{
    [Register("NoMetaEditorController")]
    public class NoMetaEditorController : NSModalEditorWindowController
    {
        /// <summary>
        /// Wraps a helper detector entry as an NSObject so bindings can read DisplayName and read
        /// or write IgnoreMeta by key.
        /// </summary>
        public class NSDetectorDisplayInfo : NSObject
        {
            public PhotoTestTool2.NoMetaSettingsEditorHelper.DetectorDisplayInfo Info { get; }

            public NSDetectorDisplayInfo(PhotoTestTool2.NoMetaSettingsEditorHelper.DetectorDisplayInfo info)
            {
                Info = info;
            }

            [Export("DisplayName")]
            public string DisplayName => Info.DisplayName;

            [Export("IgnoreMeta")]
            public bool IgnoreMeta
            {
                get => Info.IgnoreMeta;
                set
                {
                    // Skipping unchanged values avoids sending change notifications when nothing
                    // changed.
                    if (value == IgnoreMeta) return;
                    // The will/did change notifications make bound checkboxes refresh, including
                    // when SelectAll sets the flag from code.
                    TestToolMac.CocoaUtils.NSObjectExtensions.WillChangeValue(this, "IgnoreMeta");
                    Info.IgnoreMeta = value;
                    TestToolMac.CocoaUtils.NSObjectExtensions.DidChangeValue(this, "IgnoreMeta");
                }
            }
        }

        private PhotoTestTool2.NoMetaSettingsEditorHelper helper;
        private readonly NSWinDelegate winDelegate = new NSWinDelegate();

		/// <summary>
		/// Holds one wrapper per detector, exposed to key-value coding through the exported
		/// Datasource property.
		/// </summary>
		private readonly NSMutableArray<NSDetectorDisplayInfo> datasource =
            new NSMutableArray<NSDetectorDisplayInfo>();
        [Export("Datasource")]
        private NSMutableArray<NSDetectorDisplayInfo> Datasource => datasource;

        public NoMetaEditorController(ObjCRuntime.NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public NoMetaEditorController(NSCoder coder) : base(coder)
        {
        }

        public NoMetaEditorController() : base("NoMetaEditor")
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override NoMetaEditor Window => (NoMetaEditor)base.Window;

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);
            // RunModalForWindow returns only after WinDelegate_Closed calls StopModal.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.Delegate = winDelegate;
            // Stops the modal session when the window closes; otherwise the modal loop would keep
            // running.
            winDelegate.Closed += WinDelegate_Closed;
        }

        private void WinDelegate_Closed(object? sender, EventArgs e)
        {
            NSApplication.SharedApplication.StopModal();
        }

        public override void Init(object? value, System.ComponentModel.ITypeDescriptorContext? context,
            IServiceProvider? provider)
        {
            base.Init(value, context, provider);

            helper = new PhotoTestTool2.NoMetaSettingsEditorHelper(value);
            // Each wrapper keeps a reference to its helper entry, so checkbox changes write
            // directly into those entries.
            Datasource.AddObjects(helper.GetDataSourceData().Select(x => new NSDetectorDisplayInfo(x)).ToArray());
        }

        private void SelectAll(bool select)
        {
            foreach (var nsObject in Datasource)
            {
                nsObject.IgnoreMeta = select;
            }
        }

        [Outlet] private NSObjectController mainModelController { get; set; }

        [Action("CancelButtonAction:")]
        private void CancelButtonAction(NSObject sender)
        {
            Close(UserResponse.Cancel);
        }

        [Action("DeselectAllAction:")]
        private void DeselectAllAction(NSObject sender)
        {
            SelectAll(false);
        }

        [Action("OkButtonAction:")]
        private void OkButtonAction(NSObject sender)
        {
            // If a pending edit cannot be committed, the window stays open and Value is left
            // unchanged.
            if (!mainModelController.CommitEditing())
            {
                return;
            }

            // The helper builds the new value from every wrapper's entry, in array order.
            Value = helper.GetNewValue(Datasource.AsEnumerable().Select(x => x.Info));
            Close(UserResponse.Ok);
        }

        [Action("SelectAllAction:")]
        private void SelectAllAction(NSObject sender)
        {
            SelectAll(true);
        }

        void ReleaseDesignerOutlets()
        {
            if (mainModelController != null)
            {
                mainModelController.Dispose();
                mainModelController = null;
            }
        }
    }
}
