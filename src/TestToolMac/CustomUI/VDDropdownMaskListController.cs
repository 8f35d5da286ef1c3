/*
 * Runs a two-pane dropdown for picking a dynamic mask: the left table lists the allowed mask kinds
 * and the right table lists face parts with checkboxes. Face parts only count when the kind is
 * DynamicMaskKind.Nones. Row selection sets MaskKind and checkbox toggles update the
 * faceSegmentsValue bit flags; together these form Mask. Showing the view snapshots the mask, so
 * Escape can restore it. Enter, a mouse pick of a kind without parts, or the popover closing
 * commits the value once through ValueChanged and asks the host to close via RequestPopupClose.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ControlLibrary;
using CoreUI;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using PhotoTestTool2.Methods;
using PhotoTestTool2.TemplateExport;
using TestToolMac.CocoaUtils;
using AppKit;
using CocoaUtils;

namespace TestToolMac.CustomUI
{
#pragma warning disable CA1416

    [Register("VDDropdownMaskListController")]
    public class VDDropdownMaskListController : NSViewController
    {
        #region Nested classes

        /// <summary>
        /// Bindable row model for one face part; it forwards checkbox changes back to the owning
        /// controller.
        /// </summary>
        public class FacePartInfo : NSObject
        {
            private readonly VDDropdownMaskListController controller;
            private bool selected;

            public FacePartInfo(FaceSegments part, VDDropdownMaskListController controller)
            {
                Part = part;
                this.controller = controller;
            }

            #region UI Bindings

            public FaceSegments Part { get; }

            [Export("name")]
            public string Name => Part.GetFriendlyName();

            [Export("selected")]
            public bool Selected
            {
                get => selected;
                set
                {
                    // The stored flag is updated and change-notified first, then the controller's
                    // bit mask is updated. Re-assigning the same value just re-applies the same
                    // bit.
                    this.SetProperty(ref selected, value);
                    controller.SetFacePart(Part, value);
                }
            }

            #endregion
        }

        #endregion

        #region UI Bindings

        #region Properties

        private FaceSegments faceSegmentsValue = default;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the value of the control changes.
        /// </summary>
        public event EventHandler? ValueChanged;

        /// <summary>
        /// Raised when the controller wants its host popover closed, after a confirm or a cancel.
        /// The controller never closes the popover itself.
        /// </summary>
        public event EventHandler? RequestPopupClose;

        #endregion

        #region Methods
        /// <summary>
        /// Raises ValueChanged only when ValueIsValid holds, so a Nones kind with no parts ticked
        /// is never reported.
        /// </summary>
        private void OnValueChanged()
        {
            if (ValueIsValid())
            {
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        [Export(nameof(FaceParts))]
        private NSMutableArray<FacePartInfo> FaceParts
        {
            get => facePartsValue;
        }

        [Export("availableValues")]
        private NSMutableArray<NSDynamicMaskKind> AvailableValues
        {
            get => availableValuesValue;
        }
        #endregion
        private readonly NSMutableArray<FacePartInfo> facePartsValue = new NSMutableArray<FacePartInfo>();
        private readonly NSMutableArray<NSDynamicMaskKind> availableValuesValue = new NSMutableArray<NSDynamicMaskKind>();
        /// <summary>
        /// While a guard from this suppressor is alive, UpdateKind ignores table selection changes.
        /// This keeps programmatic row selection from being treated as a user pick.
        /// </summary>
        private readonly EventsSuppressor selectionDidChangeEventsSuppressor = new EventsSuppressor();
        #endregion

        #region Methods
        public VDDropdownMaskListController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public VDDropdownMaskListController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public VDDropdownMaskListController() : base("VDDropdownMaskList", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Fills the left pane's source list in the order of AllowedMaskKinds. That order
            // defines the row indices later used by UpdateKind and UpdateKindSelection.
            AvailableValues.AddObjects(SQMethodColorsGenerate.AllowedMaskKinds.Select(x => new NSDynamicMaskKind(x)).ToArray());
            // The zero enum value is left out, so every listed face part corresponds to a
            // non-empty bit.
            var faceSegments = Enum.GetValues<FaceSegments>().Except(((FaceSegments)0).EnumerableFromItem());
            FaceParts.AddObjects(faceSegments.Select(x => new FacePartInfo(x, this)).ToArray());
        }
        #endregion

        #region Properties

        #region Internal values

        public override VDDropdownMaskList View => (VDDropdownMaskList)base.View;

        private NSObject? escapeKeyMonitor;
        /// <summary>
        /// Mask as it was when the view appeared; CancelAndCloseFromKeyboard restores this value.
        /// </summary>
        private DynamicMaskType initialMask;
        /// <summary>
        /// Set by cancel so that HandlePopoverWillClose skips committing; reset on each appearance.
        /// </summary>
        private bool closeCancelled;
        /// <summary>
        /// Ensures ValueChanged is attempted at most once per appearance, even though confirm and
        /// the later disappear both try to commit.
        /// </summary>
        private bool closeCommitProcessed;
        private DynamicMaskKind maskKind;
        private NSTableView? facePartsListView;
        private NSTableView? maskListView;

        #endregion
        #endregion

        #region Methods

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // The mouse check runs on the event being handled when the selection changes. It lets
            // a mouse pick close immediately while arrow-key navigation does not.
            MaskListView.SelectionDidChange += (_, _) => UpdateKind(IsCurrentSelectionFromMouse());
            View.PerformKeyAction = PerformViewKeyEquivalent;
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Tables are synced from the current state before that state is snapshotted, so the
            // initial mask matches what is displayed.
            UpdateKindSelection();
            UpdatePartsSelection();
            initialMask = Mask;
            closeCancelled = false;
            closeCommitProcessed = false;
            FocusLeftPane();
            AttachEscapeKeyMonitor();
        }

        public override void ViewWillDisappear()
        {
            // Commits before the escape monitor is removed. If the popover closes without Enter or
            // Escape, the current value is still reported unless cancel ran.
            HandlePopoverWillClose();
            DetachEscapeKeyMonitor();
            base.ViewWillDisappear();
        }
        [Export("cancelOperation:")]
        public void CancelOperation(NSObject sender)
        {
            CancelAndCloseFromKeyboard();
        }

        [Action("CloseAction:")]
        private void CloseAction(NSObject sender)
        {
            ConfirmAndCloseFromKeyboard();
        }

        /// <summary>
        /// Example: with bits 0b0011 and part 0b0100 selected, the mask becomes 0b0111; deselecting
        /// 0b0001 leaves 0b0110.
        /// </summary>
        private void SetFacePart(FaceSegments part, bool selected)
        {
            if (selected)
                faceSegmentsValue |= part;
            else
                faceSegmentsValue &= ~part;
        }

        private void UpdateKind(bool selectionFromMouse)
        {
            // A negative SelectedRow means no selection, so there is nothing to read.
            if (!selectionDidChangeEventsSuppressor.EventsEnabled || MaskListView.SelectedRow < 0) return;
            MaskKind = AvailableValues[(nuint)MaskListView.SelectedRow].WrappedEnumItem;
            // A mouse pick of a kind that has no face parts finishes the dropdown at once. Picking
            // Nones keeps it open so parts can be ticked.
            if (selectionFromMouse && !FacePartsSelected)
                ConfirmAndCloseFromKeyboard();
        }

        private void UpdateKindSelection()
        {
            if (MaskListView != null)
            {
                // Finds the wrapper whose kind equals MaskKind. If the kind is not in the allowed
                // list, the table selection is left untouched.
                var item = AvailableValues.AsEnumerable().FirstOrDefault(x => x == MaskKind);
                if (item != null)
                {
                    // Guarded so that selecting the row does not re-enter UpdateKind.
                    using (selectionDidChangeEventsSuppressor.CreateGuard())
                    {
                        MaskListView.SelectRow((nint)AvailableValues.IndexOf(item), false);
                    }
                }
            }
        }

        private void UpdatePartsSelection()
        {
            foreach (var facePart in FaceParts)
            {
                facePart.Selected = faceSegmentsValue.HasFlag(facePart.Part);
            }
        }


        /// <summary>
        /// Order matters: MaskKind must be set first, because FacePartsSelected is derived from it.
        /// Parts from maskType are then kept only for Nones; otherwise the bits are cleared.
        /// </summary>
        public void SetMaskTypeAndUpdateParts(DynamicMaskType maskType)
        {
            MaskKind = maskType.MaskKind;
            UpdateKindSelection();
            faceSegmentsValue = FacePartsSelected ? maskType.MaskParts : FaceSegments.None;
            UpdatePartsSelection();
        }

        private bool ValueIsValid()
        {
            return !FacePartsSelected || faceSegmentsValue != FaceSegments.None;
        }

        private void ConfirmAndCloseFromKeyboard()
        {
            // Clears a cancel flag that an earlier Escape in this session may have set, so that
            // the later disappear path is not mistaken for a cancel.
            closeCancelled = false;
            // Re-reads the current row, because a keyboard move may have changed the row without
            // its value being final yet.
            UpdateKind(selectionFromMouse: false);
            CommitCurrentValueIfNeeded();
            RequestPopupClose?.Invoke(this, EventArgs.Empty);
        }

        private void CancelAndCloseFromKeyboard()
        {
            // Set before the host is asked to close, so HandlePopoverWillClose sees it and commits
            // nothing.
            closeCancelled = true;
            //Restore values on the cancel
            if (Mask != initialMask)
            {
                // Kind and bits are restored before the tables are refreshed. UpdatePartsSelection
                // rewrites each checkbox from the restored bits.
                MaskKind = initialMask.MaskKind;
                faceSegmentsValue = initialMask.MaskParts;
                UpdatePartsSelection();
                UpdateKindSelection();
            }
            RequestPopupClose?.Invoke(this, EventArgs.Empty);
        }

        public void HandlePopoverWillClose()
        {
            if (closeCancelled) return;
            UpdateKind(selectionFromMouse: false);
            CommitCurrentValueIfNeeded();
        }

        private void CommitCurrentValueIfNeeded()
        {
            // After the first attempt, later calls do nothing even if ValueChanged was suppressed
            // as invalid.
            if (closeCommitProcessed) return;
            OnValueChanged();
            closeCommitProcessed = true;
        }

        private static bool IsCurrentSelectionFromMouse()
        {
            // Reads the event the application is currently dispatching; any non-mouse event, such
            // as a key press, yields false.
            var currentEventType = NSApplication.SharedApplication.CurrentEvent.Type;
            return currentEventType is NSEventType.LeftMouseDown or
                   NSEventType.LeftMouseUp or
                   NSEventType.RightMouseDown or
                   NSEventType.RightMouseUp or
                   NSEventType.OtherMouseDown or
                   NSEventType.OtherMouseUp;
        }

        private void AttachEscapeKeyMonitor()
        {
            if (escapeKeyMonitor != null) return;
            // A local monitor sees key-down events before the views do. Returning null swallows
            // Escape so nothing else reacts to it, while any other key passes through unchanged.
            escapeKeyMonitor = NSEvent.AddLocalMonitorForEventsMatchingMask(NSEventMask.KeyDown, keyEvent =>
            {
                if (IsEscapeKey(keyEvent))
                {
                    CancelAndCloseFromKeyboard();
                    return null;
                }
                return keyEvent;
            });
        }

        private void DetachEscapeKeyMonitor()
        {
            if (escapeKeyMonitor == null) return;
            NSEvent.RemoveMonitor(escapeKeyMonitor);
            escapeKeyMonitor = null;
        }

        /// <summary>
        /// Returning true marks the key as handled. Enter confirms from either pane; Tab or Right
        /// moves to the parts pane; Backtab or Left moves back; the toggle key ticks the
        /// highlighted part. Anything else falls through as unhandled.
        /// </summary>
        private bool PerformViewKeyEquivalent(NSEvent theEvent)
        {
            if (IsEnterKey(theEvent))
            {
                ConfirmAndCloseFromKeyboard();
                return true;
            }
            if (IsFirstResponderInMaskPane())
            {
                if (IsTabKey(theEvent) || IsRightArrowKey(theEvent))
                {
                    // Returns false when the parts pane is inactive, so the key is left unhandled
                    // rather than swallowed.
                    return FocusRightPane();
                }
            }
            if (IsFirstResponderInFacePartsPane())
            {
                if (IsBacktabKey(theEvent) || IsLeftArrowKey(theEvent))
                {
                    return FocusLeftPane();
                }
            }
            return IsFirstResponderInFacePartsPane()
                   && IsFacePartsToggleKey(theEvent)
                   && ToggleSelectedFacePart();
        }

        private bool FocusLeftPane()
        {
            if (MaskListView == null) return false;
            // Selects the first row when none is selected, so the focused table has a current row.
            // This SelectRow is not guarded, so it passes through UpdateKind.
            if (MaskListView.SelectedRow < 0 && MaskListView.RowCount > 0)
                MaskListView.SelectRow(0, false);
            return View.Window!.MakeFirstResponder(MaskListView);
        }

        private bool FocusRightPane()
        {
            // The parts pane takes focus only while the Nones kind is chosen.
            if (!FacePartsSelected || FacePartsListView == null) return false;
            if (FacePartsListView.SelectedRow < 0 && FacePartsListView.RowCount > 0)
                FacePartsListView.SelectRow(0, false);
            return View.Window!.MakeFirstResponder(FacePartsListView);
        }

        private bool IsFirstResponderInMaskPane()
        {
            return IsFirstResponderInView(MaskListView);
        }

        private bool IsFirstResponderInFacePartsPane()
        {
            return IsFirstResponderInView(FacePartsListView);
        }

        private bool IsFirstResponderInView(NSView? container)
        {
            if (container == null) return false;

            // Walks up from the first responder because focus may sit in a subview, such as a
            // cell's checkbox, rather than in the table itself.
            var firstResponder = View.Window?.FirstResponder as NSView;
            while (firstResponder != null)
            {
                if (ReferenceEquals(firstResponder, container))
                    return true;
                firstResponder = firstResponder.Superview;
            }
            return false;
        }

        private bool ToggleSelectedFacePart()
        {
            var tableView = FacePartsListView;
            if (tableView == null || tableView.SelectedRow < 0) return false;

            // Takes the cell in column 0 of the highlighted row and clicks its first button. This
            // reuses the same path a mouse click would take.
            var rowView = tableView.GetView(0, (nint)tableView.SelectedRow, false) as NSTableCellView;
            var checkbox = rowView?.Subviews.OfType<NSButton>().FirstOrDefault();
            if (checkbox == null) return false;

            checkbox.PerformClick(this);
            return true;
        }

        private static bool IsEnterKey(NSEvent keyEvent)
        {
            // Matches either of two hardware key codes, or falls back to the first character
            // typed, ignoring modifiers.
            if (keyEvent.KeyCode is 36 or 76)
            {
                return true;
            }
            var characters = keyEvent.CharactersIgnoringModifiers;
            return !string.IsNullOrEmpty(characters) && characters[0] is '\r' or '\n' or '\u0003';
        }

        private static bool IsEscapeKey(NSEvent keyEvent)
        {
            var characters = keyEvent.CharactersIgnoringModifiers;
            return keyEvent.KeyCode == 53 ||
                   (!string.IsNullOrEmpty(characters) && characters[0] == '\u001b');
        }

        private static bool IsTabKey(NSEvent keyEvent)
        {
            var characters = keyEvent.CharactersIgnoringModifiers;
            // Key code 48 counts only without Shift; with Shift it is handled by IsBacktabKey.
            return (keyEvent.KeyCode == 48 && !IsShiftPressed(keyEvent)) ||
                   (!string.IsNullOrEmpty(characters) && characters[0] == '\t');
        }

        private static bool IsBacktabKey(NSEvent keyEvent)
        {
            var characters = keyEvent.CharactersIgnoringModifiers;
            return (keyEvent.KeyCode == 48 && IsShiftPressed(keyEvent)) ||
                   (!string.IsNullOrEmpty(characters) && characters[0] == '\u0019');
        }

        private static bool IsShiftPressed(NSEvent keyEvent)
        {
            return (keyEvent.ModifierFlags & NSEventModifierMask.ShiftKeyMask) != 0;
        }

        private static bool IsLeftArrowKey(NSEvent keyEvent)
        {
            return keyEvent.KeyCode == 123;
        }

        private static bool IsRightArrowKey(NSEvent keyEvent)
        {
            return keyEvent.KeyCode == 124;
        }

        private static bool IsFacePartsToggleKey(NSEvent keyEvent)
        {
            var characters = keyEvent.CharactersIgnoringModifiers;
            return keyEvent.KeyCode == 49 ||
                   (!string.IsNullOrEmpty(characters) && characters[0] == ' ');
        }

        #endregion

        #region UI Bindings

        #region Properties
        /// <summary>
        /// Every kind change notifies observers of facePartsSelected, which is computed from this
        /// field and drives the parts pane.
        /// </summary>
        private DynamicMaskKind MaskKind
        {
            get => maskKind;
            set
            {
                maskKind = value;
                this.WillDidChangeValue(x => x.FacePartsSelected);
                // If focus is in the parts pane when that pane becomes inactive, focus moves back
                // to the kinds list.
                if (!FacePartsSelected && IsFirstResponderInFacePartsPane())
                {
                    FocusLeftPane();
                }
            }
        }

        /// <summary>
        /// Bits are only reported for Nones; for any other kind, parts are None regardless of what
        /// is ticked.
        /// </summary>
        public DynamicMaskType Mask => new DynamicMaskType(maskKind, FacePartsSelected ? faceSegmentsValue : FaceSegments.None);

        [Export("facePartsSelected")]
        public bool FacePartsSelected => maskKind == DynamicMaskKind.Nones;

        [Outlet]
        private NSTableView? FacePartsListView
        {
            get => facePartsListView;
            set => facePartsListView = value;
        }

        [Outlet]
        private NSTableView? MaskListView
        {
            get => maskListView;
            set => maskListView = value;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Disposes each table outlet before clearing its field, so no disposed view stays
        /// referenced.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            FacePartsListView?.Dispose();
            FacePartsListView = null;
            MaskListView?.Dispose();
            MaskListView = null;
        }
        #endregion
        #endregion
    }

#pragma warning restore CA1416
}
