/*
 * Runs a modal macOS dialog that edits a DynamicMaskGeometry value through Cocoa bindings, with a
 * DynamicMaskEditorHelper doing the mask logic and calling back into this controller through
 * IMaskEditorUI. Init must run before the window loads, because it creates the helper and fills
 * the mask item array, and WindowDidLoad and several bound properties read the helper. ShowWindow
 * starts a modal loop that OnWindowClosed stops. OK builds a new value from the current UI state
 * and accepts it only if the helper validates it. Every change to the shared item array is wrapped
 * in WillChangeValue/DidChangeValue so bound controls see it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using AppKit;
using CocoaUtils;
using CoreGraphics;
using CoreUI;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.DynamicMaskEditor;
using static PhotoTestTool2.DynamicMaskEditor.DynamicMaskEditorValidator;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using TestToolMac.CustomUI.ModalTypeEditor;
using TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph;
using TestToolMac.PositionEditors.Internals;
using static PhotoTestTool2.DynamicMaskEditor.DynamicMaskEditorHelper<TestToolMac.DynamicMaskEditors.ApplyMaskEditor.NSApplyMaskEditorItem>;
using static PhotoTestTool2.DynamicMaskEditor.IMaskEditorUI<TestToolMac.DynamicMaskEditors.ApplyMaskEditor.NSApplyMaskEditorItem>;
using static PhotoTestTool2.Properties.StringResources;
using static TestToolMac.CocoaUtils.NSObjectExtensions;
using Mode = PhotoTestTool2.DynamicMaskEditor.EditorMode;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor
{
    [Register("ApplyMaskEditorController")]
    public class ApplyMaskEditorController : NSModalEditorWindowController, IMaskEditorUI<NSApplyMaskEditorItem>
    {
        #region Private fields

        /// <summary>
        /// Backing fields for bound properties; their setters go through SetProperty rather than
        /// assigning these fields directly.
        /// </summary>
        private bool naturalOrder;
        private bool ignorePsdMask;
        private string hintMessage;
        /// <summary>
        /// Starts as an empty set, so any read before the selection is first assigned sees no
        /// selection rather than null.
        /// </summary>
        private NSIndexSet selectionIndexes = new NSIndexSet();

        /// <summary>
        /// Its Closed event is what triggers OnWindowClosed, which ends the modal session.
        /// </summary>
        private readonly NSWinDelegate winDelegate = new NSWinDelegate();
        /// <summary>
        /// Owns its items: InitMasksInfo and Dispose dispose every element before it is cleared or
        /// released.
        /// </summary>
        private readonly NSMutableArray<NSApplyMaskEditorItem> maskInfoArray = [];

        /// <summary>
        /// Filled once in Initialize with one wrapper per distinct enum value. InitMaskGeometryInfo
        /// picks SelectedPositionType from these same instances, matched by enum value.
        /// </summary>
        private NSMutableArray<NSEnumWrapper<DynamicPositionType>> positionTypes = [];
        /// <summary>
        /// Uses an implicit enum-to-wrapper conversion, so this default is a separate wrapper, not
        /// one of the PositionTypes instances.
        /// </summary>
        private NSEnumWrapper<DynamicPositionType> selectedPositionType = DynamicPositionType.Continuous;

        #region UI Elements

        [Outlet]
        private NSArrayController blendModesArrayController { get; set; }
        [Outlet]
        private NSMenuItem CopyFromMenu { get; set; }
        [Outlet]
        private NSArrayController MaskInfoArrayController { get; set; }
        [Outlet]
        private NSArrayController maskKindArrayController { get; set; }
        [Outlet]
        private NSPopover maskPartsPopover { get; set; }
        [Outlet]
        private MasksPartsPopverController masksPartPopoverViewController { get; set; }
        [Outlet]
        private NSTableView tableView { get; set; }

        #endregion

        /// <summary>
        /// Assigned only in Init; DynamicPositionEditor, the Can* properties and WindowDidLoad
        /// dereference it, so they need Init to have run first.
        /// </summary>
        private DynamicMaskEditorHelper<NSApplyMaskEditorItem> helper;
        /// <summary>
        /// Undoes what MenuHelper.UpdateMenuFromDescriptor set up; it is disposed and nulled on
        /// close and on Dispose, so the second call finds null and does nothing.
        /// </summary>
        private IDisposable copyMenuCleanup;

        #endregion

        #region Properties

        public override ApplyMaskEditor Window => (ApplyMaskEditor)base.Window;

        [Export("masksInfoArray")]
        public NSMutableArray<NSApplyMaskEditorItem> MasksInfoArray => maskInfoArray;

        [Export(nameof(SelectionIndexes))]
        private NSIndexSet SelectionIndexes {
            get => selectionIndexes;
            set => this.SetProperty(ref selectionIndexes, value);
        }

        /// <summary>
        /// Derived from the helper's mode, so it needs the helper created in Init.
        /// </summary>
        [Export(nameof(DynamicPositionEditor))]
        public bool DynamicPositionEditor => helper.EditorMode == Mode.DynamicPosition;

        [Export(nameof(DialogTitle))]
        public string DialogTitle => !DynamicPositionEditor ? DynamicMaskEditorCaption : DynamicPositionEditorCaption;

        [Export(nameof(HintMessage))]
        public string HintMessage {
            get => hintMessage;
            set => this.SetProperty(ref hintMessage, value);
        }

        [Export(nameof(NaturalOrder))]
        public bool NaturalOrder {
            get => naturalOrder;
            set => this.SetProperty(ref naturalOrder, value);
        }
        
        [Export(nameof(IgnorePsdMask))]
        public bool IgnorePsdMask {
            get => ignorePsdMask;
            set => this.SetProperty(ref ignorePsdMask, value);
        }

        /// <summary>
        /// The setter sends no change notification; Initialize brackets its in-place mutation with
        /// WillChangeValue/DidChangeValue itself.
        /// </summary>
        [Export("positionTypes")]
        private NSMutableArray<NSEnumWrapper<DynamicPositionType>> PositionTypes {
            get => positionTypes;
            set => positionTypes = value;
        }

        [Export("selectedPositionType")]
        public NSEnumWrapper<DynamicPositionType> SelectedPositionType {
            get => selectedPositionType;
            set => this.SetProperty(ref selectedPositionType, value);
        }

        /// <summary>
        /// These Can* values are computed on each read and never stored.
        /// keyPathsForValuesAffectingValueForKey ties them to SelectionIndexes, so observers
        /// re-read them when the selection changes.
        /// </summary>
        [Export(nameof(CanMoveUp))]
        private bool CanMoveUp => helper.CanMoveUp(SelectedItems);

        [Export(nameof(CanMoveDown))]
        private bool CanMoveDown => helper.CanMoveDown(SelectedItems);

        [Export(nameof(CanDuplicate))]
        private bool CanDuplicate => helper.CanDuplicate(SelectedItems);

        [Export(nameof(CanRemove))]
        private bool CanRemove => helper.CanRemove(maskInfoArray, SelectedItems);

        [Export(nameof(CanOpenSettings))]
        private bool CanOpenSettings => helper.CanOpenSettings(SelectedItems);

        /// <summary>
        /// Reads the array controller's selected objects, not the SelectionIndexes property.
        /// </summary>
        private IEnumerable<NSApplyMaskEditorItem> SelectedItems => MaskInfoArrayController.SelectedObjects.Cast<NSApplyMaskEditorItem>();

        public DynamicMaskGeometry Value {
            get => (DynamicMaskGeometry)base.Value;
            private set => base.Value = value;
        }

        /// <summary>
        /// Raised from OnWindowClosed with whatever DialogResult holds at that moment.
        /// </summary>
        public event EventHandler<UiCloseEventArgs> UiClosed;

        #endregion
        #region Constructors

        #region ApplyMaskEditorController(NativeHandle handle)

        public ApplyMaskEditorController(NativeHandle handle) : base(handle)
        {
        }

        #endregion
        #region ApplyMaskEditorController(NSCoder coder)

        /// <summary>
        /// Both this and the parameterless constructor call Initialize; the NativeHandle
        /// constructor does not.
        /// </summary>
        [Export("initWithCoder:")]
        public ApplyMaskEditorController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        #endregion
        #region ApplyMaskEditorController()

        public ApplyMaskEditorController() : base("ApplyMaskEditor")
        {
            Initialize();
        }

        #endregion

        #region Init(value, context, provider)

        /// <summary>
        /// The value must be a DynamicMaskGeometry, or the cast throws. The helper receives this
        /// controller as its IMaskEditorUI, so later helper calls can call back into
        /// UpdateSettingsInUI and CreateUiItem. InitMaskGeometryInfo runs last because it reads
        /// both Value and the helper.
        /// </summary>
        public override void Init(object value, ITypeDescriptorContext context, IServiceProvider provider)
        {
            ArgumentNullException.ThrowIfNull(value);
            ArgumentNullException.ThrowIfNull(context);
            ArgumentNullException.ThrowIfNull(context.Instance);

            base.Init(value, context, provider);

            this.helper = Create(
                (DynamicMaskGeometry)value, 
                context, 
                provider, 
                this,
                new ValidationActionsMacImpl());

            InitMaskGeometryInfo();
        }

        #endregion

        #region Initialize()

        private void Initialize()
        {
            // The bracket is needed because AddObjects mutates the array in place and
            // PositionTypes itself raises no notification.
            this.WillChangeValue(x => x.PositionTypes);

            // Distinct drops repeats that Enum.GetValues returns for enum names sharing one
            // numeric value, leaving one wrapper per value.
            var types = Enum.GetValues<DynamicPositionType>().Distinct();
            PositionTypes.AddObjects(types.Select(type => new NSEnumWrapper<DynamicPositionType>(type)).ToArray());

            this.DidChangeValue(x => x.PositionTypes);
        }

        #endregion

        #endregion

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.Delegate = winDelegate;
            winDelegate.Closed += OnWindowClosed;

            // Each mask kind is converted to NSDynamicMaskKind by an explicit cast before being
            // handed to the array controller.
            var maskKinds = DynamicMaskKindEnumerator
                .Masks
                .Select(x => (NSDynamicMaskKind)x)
                .ToArray();

            maskKindArrayController.AddObjects(NSArray.FromNSObjects(maskKinds));

            var nsBlendModes = CocoaExtensions.ToNSArray(NSEnumWrapper.GetValues<DynamicMaskInfo.MaskBlendModeEnum>());

            blendModesArrayController.AddObjects(nsBlendModes);

            // Both variants format the first annotation with its help link, then append the shared
            // second annotation after a blank line.
            HintMessage = DynamicPositionEditor
                ? string.Format(DynamicPositionEditorAnnotation1, DynamicPositionEditorAnnotationHelpLink) + "\n\n" + DynamicMaskEditorAnnotation2
                : string.Format(DynamicMaskEditorAnnotation1, DynamicMaskEditorAnnotationHelpLink) + "\n\n" + DynamicMaskEditorAnnotation2;

            AddPreviewBorders();

            // The selector name comes from the MenuItemAction expression, so items built from the
            // helper's descriptor are wired to the MenuItemAction: action.
            copyMenuCleanup = MenuHelper.UpdateMenuFromDescriptor(CopyFromMenu, helper.CopyMenuDescriptor, new Selector(this.GetActionName(x => x.MenuItemAction(null))));

            // Puts CopyFromMenu into the application main menu for as long as the dialog is open;
            // OnWindowClosed removes it.
            ReinitMainMenu(show: true);
        }

        private void OnWindowClosed(object sender, EventArgs e)
        {
            // OkButton_Click sets DialogResult before closing, so listeners see OK only on an
            // accepted result.
            UiClosed?.Invoke(this, new UiCloseEventArgs(DialogResult));

            ReinitMainMenu(show: false);

            copyMenuCleanup?.Dispose();
            copyMenuCleanup = null;

            // Ends the RunModalForWindow loop that ShowWindow started.
            NSApplication.SharedApplication.StopModal();
        }

        private void AddPreviewBorders()
        {
            // Covers only rows that exist when this runs, and assumes column 1 holds the cell
            // view; the as cast passes null for any other view type.
            for (nint i = 0; i < tableView.RowCount; i++)
            {
                PreviewHelper.AddPreviewBorder(tableView.GetRowView(i, true).ViewAtColumn(1) as NSTableCellView);
            }
        }

        /// <summary>
        /// Key-value observing calls this class method to learn dependencies. For any of the five
        /// Can* keys it returns a set holding the SelectionIndexes export name, so a
        /// SelectionIndexes change also notifies observers of those keys. For every other key it
        /// returns an empty set.
        /// </summary>
        [Export($"{nameof(keyPathsForValuesAffectingValueForKey)}:")]
        public static NSSet keyPathsForValuesAffectingValueForKey(NSString key)
        {
            var exportName = GetExportName<ApplyMaskEditorController>();

            if (new[]
                {
                    exportName.GetExportName<bool>(x => x.CanMoveUp),
                    exportName.GetExportName<bool>(x => x.CanMoveDown),
                    exportName.GetExportName<bool>(x => x.CanDuplicate),
                    exportName.GetExportName<bool>(x => x.CanRemove),
                    exportName.GetExportName<bool>(x => x.CanOpenSettings),
                }.Contains((string)key))
            {
                return new NSSet(exportName.GetExportName<NSIndexSet>(x => x.SelectionIndexes));
            }

            return new NSSet();
        }

        public override void ShowWindow(NSObject sender)
        {
            base.ShowWindow(sender);

            // Blocks here until OnWindowClosed calls StopModal.
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        #region Private methods

        /// <summary>
        /// When Value is null, the mode-specific fields keep their defaults, but the item list is
        /// still loaded. Default mode reads the PSD-mask flag. DynamicPosition mode selects the
        /// PositionTypes wrapper whose enum equals the value's position type; First throws if none
        /// matches. Other modes set nothing here.
        /// </summary>
        private void InitMaskGeometryInfo()
        {
            if (Value is not null)
            {
                switch (this.helper.EditorMode)
                {
                    case Mode.Default:
                        {
                            var applyInfo = (DynamicMaskApplyInfo)Value;
                            IgnorePsdMask = applyInfo.IgnorePSDMask;
                        }
                        break;

                    case Mode.DynamicPosition:
                        {
                            var dynamicPositionInfo = (DynamicPositionMaskInfo)Value;
                            this.SelectedPositionType = PositionTypes
                                .AsEnumerable()
                                .First(type => type.WrappedEnumItem == dynamicPositionInfo.PositionType);
                            break;
                        }
                }
            }

            InitMasksInfo();
        }

        private void InitMasksInfo()
        {
            // Old items are disposed before removal because the array owns them. The helper
            // supplies the sorted items and reports whether that order is natural.
            this.WillChangeValue(x => x.MasksInfoArray);

            foreach (var item in MasksInfoArray)
            {
                item.Dispose();
            }

            MasksInfoArray.RemoveAllObjects();

            var items = helper.GetSortedMaskSources(out bool isNaturalOrder);

            NaturalOrder = isNaturalOrder;

            MasksInfoArray.AddObjects(items.ToArray());

            this.DidChangeValue(x => x.MasksInfoArray);
        }

        [Action("MenuItemAction:")]
        public void MenuItemAction(NSMenuItem sender)
        {
            MenuHelper.MenuItemAction(sender);
        }

        private void ReinitMainMenu(bool show)
        {
            var mainMenu = NSApplication.SharedApplication.MainMenu;

            if (show)
            {
                // The title is updated before the item is added, and Update refreshes the main
                // menu so the new item shows at once.
                NSMenuExtention.UpdateMainMenuItemTitle(CopyFromMenu);
                mainMenu.AddItem(CopyFromMenu);
                mainMenu.Update();
            }
            else
            {
                mainMenu.RemoveItem(CopyFromMenu);
            }
        }
        
        private DynamicMaskGeometry CreateEditedValue()
        {
            // Takes a snapshot of the current UI state (items, PSD flag, position type) and lets
            // the helper build a DynamicMaskGeometry from it.
            return helper.CreateEditedValue(CreateUiParameters());
        }

        private UIParameters<NSApplyMaskEditorItem> CreateUiParameters()
        {
            return helper.CreateUiParametersFromUiItems(
                items: MasksInfoArray.AsEnumerable<NSApplyMaskEditorItem>(), 
                ignorePsdMask: IgnorePsdMask,
                dynamicPositionType: SelectedPositionType.WrappedEnumItem);
        }

        #endregion

        #region IMaskEditorUI

        /// <summary>
        /// Called by the helper to push settings back into the UI. It replaces the array contents
        /// in one notified change, then sets the scalar properties, each of which notifies through
        /// its own setter.
        /// </summary>
        void IMaskEditorUI<NSApplyMaskEditorItem>.UpdateSettingsInUI(UIParameters<NSApplyMaskEditorItem> uiParameters, bool locNaturalOrder)
        {
            this.WillChangeValue(x => x.MasksInfoArray);
            MasksInfoArray.RemoveAllObjects();
            MasksInfoArray.AddObjects(uiParameters.UIItems.ToArray());
            this.DidChangeValue(x => x.MasksInfoArray);
            
            IgnorePsdMask = uiParameters.IgnorePsdMask;
            SelectedPositionType = uiParameters.PositionType;
            NaturalOrder = locNaturalOrder;
        }

        NSApplyMaskEditorItem IMaskEditorUI<NSApplyMaskEditorItem>.CreateUiItem(TemplateUserImageInfo userImage) => new(userImage);
        /// <summary>
        /// Items made from mask info start selected; items made from a user image use the
        /// constructor's default.
        /// </summary>
        NSApplyMaskEditorItem IMaskEditorUI<NSApplyMaskEditorItem>.CreateUiItem(DynamicMaskInfo maskInfo) => new(maskInfo, isSelected: true);

        PhotoTestTool2.CustomUI.IPropertyEditorRunner IMaskEditorUI<NSApplyMaskEditorItem>.CreatePropertyEditorRunner(object instance, string propertyName, IServiceProvider serviceProvider)
        {
            // Uses the overload without a provider when serviceProvider is null.
            return serviceProvider != null
                ? new PropertyEditorRunnerMac(instance, propertyName, serviceProvider)
                : new PropertyEditorRunnerMac(instance, propertyName);
        }

        /// <summary>
        /// Shows a modal warning with one OK button and a suppression checkbox. The out value is
        /// true only when that checkbox is on after the alert is dismissed.
        /// </summary>
        void IMaskEditorUI<NSApplyMaskEditorItem>.ShowDetectionSettingsWarning(out bool doNotShowAgain)
        {
            using var alert = new NSAlert 
            {
                MessageText = DynamicMaskDetectionEditorWarningTitle,
                InformativeText = DynamicMaskDetectionEditorWarningMessage, 
                AlertStyle = NSAlertStyle.Warning
            };

            alert.AddButton(FormButtonOK);
            
            alert.ShowsSuppressionButton = true;
            alert.SuppressionButton.Title = DynamicMaskDetectionEditorWarningDontShowAgain;
            
            alert.RunModal();

            doNotShowAgain = alert.SuppressionButton.State == NSCellStateValue.On;
        }

        #endregion

        #region Actions

        [Action("CancelButton_Click:")]
        private void CancelButton_Click(NSObject sender)
        {
            Window.PerformClose(this);
        }

        [Action("DuplicateAction:")]
        private void DuplicateAction(NSObject sender)
        {
            // Indexes are taken in ascending order, and each earlier insertion shifts later
            // originals down by one, hence offset = index + i. Example: selection {1,3}. For i=0,
            // offset 1 and the copy goes to 2. For i=1, the original at 3 is now at 4, so offset 4
            // and the copy goes to 5.
            var indexes = SelectionIndexes.Order().ToList();

            var newItems = new NSObject[SelectionIndexes.Count];

            this.WillChangeValue(x => x.MasksInfoArray);

            for (int i = 0; i < indexes.Count; i++)
            {
                nuint offset = indexes[i] + (nuint)i;

                var nextIndex = offset + 1;

                var item = MasksInfoArray[offset];
                // The item's Info is cloned, so the copy can be edited independently; the selected
                // flag is copied as is.
                var newItem = new NSApplyMaskEditorItem(item.Info.Clone(), item.IsSelected);

                MasksInfoArray.Insert(newItem, (nint)nextIndex);

                newItems[i] = newItem;
            }

            this.DidChangeValue(x => x.MasksInfoArray);

            // The selection moves from the originals to the new copies.
            MaskInfoArrayController.RemoveSelectionIndexes(SelectionIndexes);
            MaskInfoArrayController.AddSelectedObjects(newItems);
        }

        [Action("HelpClick:")]
        private void HelpClick(NSObject sender)
        {
            helper.OpenHelpLink();
        }

        [Action("MoveDownAction:")]
        private void MoveDownAction(NSObject sender)
        {
            // Descending order means the lowest selected items move first into slots freed below
            // them. The first loop skips a run of selected items already at the bottom. Example
            // with 5 items and selection {4,3,1}: the limit drops to 3, then 2, and stops at 1. So
            // 4 and 3 stay put, and 1 swaps with 2.
            var indexes = SelectionIndexes.OrderDescending().ToList();

            nuint lastPossibleIndex = MasksInfoArray.Count - 1;

            foreach (var index in indexes)
            {
                if (index != lastPossibleIndex)
                    break;

                lastPossibleIndex--;
            }

            this.WillChangeValue(x => x.MasksInfoArray);

            foreach (var index in indexes)
            {
                if (index > lastPossibleIndex) 
                    continue;

                MasksInfoArray.SwapNotNull(index, index + 1);
            }

            this.DidChangeValue(x => x.MasksInfoArray);
        }

        [Action("MoveUpAction:")]
        private void MoveUpAction(NSObject sender)
        {
            // Mirrors MoveDownAction with ascending order and a top limit. Example with selection
            // {0,1,3}: the limit rises to 1, then 2, and stops at 3. So 0 and 1 stay put, and 3
            // swaps with 2.
            var indexes = SelectionIndexes.Order().ToList();

            nuint firstPossibleIndex = 0;

            foreach (var index in indexes)
            {
                if (index != firstPossibleIndex) 
                    break;

                firstPossibleIndex++;
            }

            this.WillChangeValue(x => x.MasksInfoArray);

            foreach (var index in indexes)
            {
                if (index < firstPossibleIndex)
                    continue;

                MasksInfoArray.SwapNotNull(index - 1, index);
            }

            this.DidChangeValue(x => x.MasksInfoArray);
        }

        [Action("OkButton_Click:")]
        private void OkButton_Click(NSObject sender)
        {
            // If the helper rejects the value, nothing is assigned and the window stays open.
            var value = CreateEditedValue();

            if (helper.IsResultValid(value))
            {
                Value = value;

                DialogResult = SystemDialogs.UserResponse.OK;

                Window.PerformClose(this);
            }
        }

        [Action("OpenDetectorSettingsAction:")]
        private void OpenDetectorSettingsAction(NSObject sender)
        {
            // Passes the selected items together with the full current UI state.
            helper.RunDetectionSettingsEditor(SelectedItems, CreateUiParameters());
        }

        [Action("OpenMaskPartsPopup:")]
        private void OpenMaskPartsPopup(NSObject sender)
        {
            // The sender must be an NSButton inside the table. Its row picks the item that becomes
            // the popover's represented object, and the popover opens at the button's top edge.
            var button = (NSButton)sender;
            nint rowIndex = this.tableView.RowForView(button);
            var maskObj = maskInfoArray[(nuint)rowIndex];
            masksPartPopoverViewController.RepresentedObject = maskObj;
            maskPartsPopover.Show(button.VisibleRect(), button, NSRectEdge.MaxYEdge);
        }

        [Action("RemoveAction:")]
        private void RemoveAction(NSObject sender)
        {
            // ReSharper disable once PossibleMultipleEnumeration
            var firstSelectedItemIndex = SelectionIndexes.OrderDescending().ToList().DefaultIfEmpty(0u).First();
            // The bulk removal uses the non-generic NSMutableArray API, wrapped in one
            // notification bracket.
            this.WillChangeValue(x => x.MasksInfoArray);
            ((NSMutableArray)MasksInfoArray).RemoveObjectsAtIndexes(SelectionIndexes);
            this.DidChangeValue(x => x.MasksInfoArray);

            if (MasksInfoArray.Count > 0)
            {
                // firstSelectedItemIndex holds the highest selected index, or 0 when nothing is
                // selected. It is clamped to the new last index. Example: 5 items, remove {1,3}.
                // The highest index is 3, the count becomes 3, and min(3,2)=2 selects the new last
                // row.
                var newIndex = System.Math.Min(firstSelectedItemIndex, MasksInfoArray.Count - 1);
                
                MaskInfoArrayController.SelectionIndex = (nuint)newIndex;
            }
        }
        
        [Action("ShowDependenciesGraph:")]
        private void ShowDependenciesGraph(NSButton sender)
        {
            // The graph is built from the current, unvalidated edited value and the helper's
            // target layer and its parent. The window is shown only if a graph was created, and
            // the controller is disposed when this method returns.
            using var controller = MaskDependenciesGraphController
                .CreatePositionDependencyGraphVisualizationForm(helper.TargetLayer.Parent, helper.TargetLayer, CreateEditedValue());
            if (controller.GraphCreated)
                controller.ShowWindow(sender);
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Disposes each outlet that is still set and then nulls it, so outlets already released
        /// are skipped.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (blendModesArrayController != null)
            {
                blendModesArrayController.Dispose();
                blendModesArrayController = null;
            }

            if (CopyFromMenu != null)
            {
                CopyFromMenu.Dispose();
                CopyFromMenu = null;
            }

            if (MaskInfoArrayController != null)
            {
                MaskInfoArrayController.Dispose();
                MaskInfoArrayController = null;
            }

            if (maskKindArrayController != null)
            {
                maskKindArrayController.Dispose();
                maskKindArrayController = null;
            }

            if (maskPartsPopover != null)
            {
                maskPartsPopover.Dispose();
                maskPartsPopover = null;
            }

            if (masksPartPopoverViewController != null)
            {
                masksPartPopoverViewController.Dispose();
                masksPartPopoverViewController = null;
            }

            if (tableView != null)
            {
                tableView.Dispose();
                tableView = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Base cleanup runs first. The managed cleanup below happens only on an explicit
            // Dispose: the owned items, the copy-menu cleanup handle, which is nulled so a repeat
            // call is harmless, and the window delegate.
            base.Dispose(disposing);

            if (!disposing)
                return;

            foreach (var item in MasksInfoArray)
            {
                item.Dispose();
            }

            copyMenuCleanup?.Dispose();
            copyMenuCleanup = null;

            winDelegate.Dispose();
        }

        #endregion
    }
}
