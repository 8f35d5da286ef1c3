/*
 * A modal window controller for editing a set of integer subsizes in a table that is bound through
 * key-value observing to the exported subsizeList array. The set-taking constructor wraps each
 * size in an editable item and hands it SortSubsizes as a callback. ShowWindow blocks in a modal
 * loop until the window closes. Callers then read AcceptChanges and Subsizes. The add segment is
 * disabled once five entries exist, and only the selected row has its stepper enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CocoaUtils;
using CoreUI.GoogleAnalytics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.Project;
using PhotoTestTool2.Properties;
using TestToolMac.CocoaUtils;

namespace TestToolMac.ProjectEditors
{
    public partial class SubsizesConfigureWindowController : NSGaTrackedWindowController
	{
		NSWinDelegate winDelegate = new NSWinDelegate();

        private NSMutableArray<NSSubsizeInfoEditable> subsizeList;

		public SubsizesConfigureWindowController(NativeHandle handle) : base (handle)
		{
            subsizeList = [];
        }

		[Export ("initWithCoder:")]
		public SubsizesConfigureWindowController (NSCoder coder) : base (coder)
		{
            subsizeList = [];
        }

		public SubsizesConfigureWindowController(ISet<int> subsizes) : base("SubsizesConfigureWindow")
		{
            subsizeList = [];
			// The backing array must exist before this line, since the SubsizeList getter just
			// returns the field. Because the input is a set, no duplicate sizes arrive here.
			SubsizeList.AddObjects(subsizes.Select((int size) => new NSSubsizeInfoEditable(SortSubsizes, size)).ToArray());
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override SubsizesConfigureWindow Window
        {
            get
            {
                return (SubsizesConfigureWindow)base.Window;
            }
        }

		public override void ShowWindow(NSObject sender)
		{
			base.ShowWindow(sender);

            // RunModalForWindow does not return until StopModal is called, which the Closed
            // handler set up in WindowDidLoad does, so ShowWindow returns only after the window
            // closes.
            NSApplication.SharedApplication.RunModalForWindow(Window);
		}
        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.Delegate = winDelegate;
            // Every close path, Cancel and OK alike, ends in PerformClose, so this handler is what
            // ends the modal loop.
            winDelegate.Closed += (a, b) => NSApplication.SharedApplication.StopModal();
            Window.PerformKey = PerformKey;

            // Steppers are cleared before the selection moves, and SelectionDidChange then enables
            // only the new row's stepper, so at most one stepper is active.
            SubsizesTableView.SelectionShouldChange = (NSTableView view) =>
            {
                RemoveSteppers();
                return true;
            };
            SubsizesTableView.SelectionDidChange += (s, e) =>
            {
                RemoveSteppers();
                var selectedRow = (int) SubsizesTableView.SelectedRow;
                if (selectedRow >= 0)
                {
                    // The row index is used directly as the array index, and ElementAt walks the
                    // enumeration up to that position.
                    SubsizeList.AsEnumerable().ElementAt(selectedRow).StepperEnabled = true;
                }
            };

            // Announces the list filled in by the constructor, so the bound table shows it.
            this.WillDidChangeValue(x => x.SubsizeList);
            SubsizePanel.SetEnabled(AddEnabled, 0);

            HintText.StringValue = string.Format(StringResources.SubsizeEditorStickerNotice, StringResources.SubsizeEditorStickerNoticeLink);
        }

        public bool AcceptChanges { get; private set; }

        [Export("subsizeList")]
        private NSMutableArray<NSSubsizeInfoEditable> SubsizeList
        {
            get
            {
                return subsizeList;
            }
            set
            {
                subsizeList = value;
            }
        }
        /// <summary>
        /// Building a HashSet collapses repeats: sizes 100, 100 and 150 yield {100, 150}, which is
        /// why OkClick warns before accepting.
        /// </summary>
        public ISet<int> Subsizes => new HashSet<int>(SubsizeList.AsEnumerable().Select((x) => x.Info.size));
        public bool AddEnabled => SubsizeList.Count < 5;

        public void RemoveSteppers()
        {
            foreach(var sub in SubsizeList)
            {
                sub.StepperEnabled = false;
            }
        }

        private bool SubsizesHaveRepeats()
        {
            // Compares each entry only with the next one. With zero or one entries the loop never
            // runs and the result is false. For sizes 100, 100, 150 the check at i = 0 matches and
            // returns true.
            int count = (int)SubsizeList.Count;
            for(int i = 0; i < count - 1; i++)
            {
                if(SubsizeList.AsEnumerable().ElementAt(i).Info.size == SubsizeList.AsEnumerable().ElementAt(i + 1).Info.size)
                {
                    return true;
                }
            }
            return false;
        }

        private void AddSubsize()
        {
            // New entries start at 100 and are moved by the sort, so the row to select is looked
            // up by the object's index after sorting.
            var newEditable = new NSSubsizeInfoEditable(SortSubsizes, 100);
            // Will and Did calls bracket every mutation so the bound table refreshes.
            this.WillChangeValue(x => x.SubsizeList);
            SubsizeList.Add(newEditable);
            this.DidChangeValue(x => x.SubsizeList);

            SubsizePanel.SetEnabled(AddEnabled, 0);
            SortSubsizes();
            SubsizesTableView.SelectRow((nint)SubsizeList.IndexOf(newEditable), false);
        }

        private void RemoveSelectedSubsize()
        {
            if (SubsizesTableView.SelectedRow >= 0)
            {
                // Saved before removal so a nearby row can be selected afterwards.
                var selectedRow = (int)SubsizesTableView.SelectedRow;
                this.WillChangeValue(x => x.SubsizeList);
                // Removes every selected row, not only the first.
                SubsizeList.RemoveObjectsAtIndexes((NSIndexSet)SubsizesTableView.SelectedRows);
                this.DidChangeValue(x => x.SubsizeList);

                SubsizePanel.SetEnabled(AddEnabled, 0);

                SelectSubsize(selectedRow);
            }
        }

        private void SelectSubsize(int index)
        {
            var count = (int)SubsizeList.Count;
            if (count == 0)
            {
                return;
            }

            // Falls back to the last row when the index is past the end. With two rows left after
            // removing row 2, index 2 is not less than 2, so row 1 is selected.
            if (count > index)
            {
                SubsizesTableView.SelectRow(index, false);
            }
            else
            {
                SubsizesTableView.SelectRow(count - 1, false);
            }
        }

        private void SortSubsizes()
        {
            this.WillChangeValue(x => x.SubsizeList);
            // Sorts ascending by the exported name of the Value property.
            SubsizeList.SortUsingDescriptors([new NSSortDescriptor(typeof(NSSubsizeInfoEditable).GetExportName(nameof(NSSubsizeInfoEditable.Value)), true)]);
            this.DidChangeValue(x => x.SubsizeList);
        }

        private bool PerformKey(NSEvent theEvent)
        {
            // check for delete presses, and if present make sure the keyboard responder is the table. If so remove the selected subsizes.
            if(theEvent.KeyCode == 117 && ReferenceEquals(Window.FirstResponder, SubsizesTableView))
            {
                RemoveSelectedSubsize();
                // Returning true reports the key as handled. Other keys, or a delete pressed while
                // another view has focus, return false.
                return true;
            }
            return false;
        }

        [Outlet]
        private NSTextField HintText { get; set; }

        [Outlet]
        private NSSegmentedControl SubsizePanel { get; set; }

        [Outlet]
        private NSTableView SubsizesTableView { get; set; }

        [Action("CancelButton:")]
        private void CancelButton(NSButton sender)
        {
            // AcceptChanges is left false, so the caller can tell a cancel from OK.
            Window.PerformClose(this);
        }

        [Action("HelpClick:")]
        private void HelpClick(NSObject sender)
        {
            SubsizesEditorHelper.OpenHelpLink();
        }

        [Action("OkClick:")]
        private void OkClick(NSObject sender)
        {
            if (SubsizesHaveRepeats())
            {
                // Answering No keeps the window open for editing. Yes proceeds, and the repeats
                // collapse in Subsizes.
                if(AppDelegate.UserInteractionProvider.Show(StringResources.SubsizesEditorMBDupRemove, StringResources.MethodEditorNoticeTitle, SystemDialogs.UserResponseOption.YesNo, SystemDialogs.MessageType.Warning) == SystemDialogs.UserResponse.No)
                {
                    return;
                }
            }

            AcceptChanges = true;

            Window.PerformClose(this);
        }

        [Action("SubsizePanelClick:")]
        private void SubsizePanelClick(NSSegmentedControl sender)
        {
            // Segment 0 adds and segment 1 removes. Any other segment does nothing.
            switch (sender.SelectedSegment)
            {
                case 0:
                    AddSubsize();
                    break;
                case 1:
                    RemoveSelectedSubsize();
                    break;
            }
        }
        
        void ReleaseDesignerOutlets()
        {
            // Each outlet is disposed and then nulled, so a second call skips it.
            if (SubsizePanel != null) {
                SubsizePanel.Dispose ();
                SubsizePanel = null;
            }

            if (SubsizesTableView != null) {
                SubsizesTableView.Dispose ();
                SubsizesTableView = null;
            }

            if (HintText != null) {
                HintText.Dispose ();
                HintText = null;
            }
        }
    }
}
