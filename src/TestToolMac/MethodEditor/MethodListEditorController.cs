/*
 * Runs a modal window for editing the ordered list of methods attached to one
 * TemplateUserImageInfo. Assigning UserImage unwraps the image's MethodsList into a KVO-observed
 * array of NSMethodInfo rows, and the table and property grid bind to that array. Add, remove,
 * reorder, copy, cut and paste all change that array, each time bracketed by
 * WillChangeValue/DidChangeValue and setting IsEdited. When the window closes, the rows are
 * validated and wrapped back into the image's MethodsList. All list operations go through
 * methodDescriptor, so it must be set (by assigning UserImage) before the nib wakes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.CustomUI.CollectionEditor;
using PhotoTestTool2.GoogleAnalytics.Decorators;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using CocoaUtils;
using TestToolMac.CocoaUtils;
using AppKit;
using Foundation;
using ObjCRuntime;
using MacPropertyGrid;
using TestToolMac.CustomUI;
using TestToolMac.MethodEditor.MethodHelpWindow;
using SystemDialogs;

namespace TestToolMac.MethodEditor;

[Register("MethodListEditorController")]
public partial class MethodListEditorController : CoreUI.GoogleAnalytics.NSGaTrackedWindowController, INSUserInterfaceValidations
{
    /// <summary>
    /// Exposes the editor's current methods as a service, so other code can read the list being
    /// edited.
    /// </summary>
    public class CurrentListService : ICurrentListService<SQMethodBase>
    {
        private readonly MethodListEditorController controller;

        public CurrentListService(MethodListEditorController controller)
        {
            this.controller = controller ?? throw new ArgumentNullException(nameof(controller));
        }

        /// <summary>
        /// Builds a new List snapshot of the rows' Method values on each access, so later edits
        /// don't change a list already returned.
        /// </summary>
        public IReadOnlyList<SQMethodBase> CurrentList => controller.MethodInfoArray.AsEnumerable().Select(x => x.Method).ToList();
    }

    /// <summary>
    /// Minimal ISite given to the property grid; only its service lookup does real work, and it
    /// forwards to the controller's ServiceProvider.
    /// </summary>
    public class TestSite : ISite, IServiceProvider
    {
        private readonly MethodListEditorController editorController;

        public TestSite(MethodListEditorController editorController)
        {
            this.editorController = editorController;
        }

        #region ISite implementation

        public IComponent Component => throw new NotSupportedException();

        public IContainer Container => throw new NotSupportedException();

        public bool DesignMode => false;

        public string Name
        {
            // TestSite does not override ToString, so this returns the default object text, i.e.
            // the type name.
            get { return ToString(); }
            set { throw new NotSupportedException(); }
        }

        #endregion

        #region IServiceProvider implementation

        public object GetService(Type serviceType)
        {
            return editorController.ServiceProvider.GetService(serviceType);
        }

        #endregion

    }

    /// <summary>
    /// Moves method lists through the general pasteboard under a custom type string, so other
    /// clipboard content is never taken for methods.
    /// </summary>
    private class ClipboardWorkerMac : ClipboardWorkerBase
	{
		static readonly NSPasteboard pasteboard;
        static readonly Class nsStringClassToUnarchive;

		static ClipboardWorkerMac()
		{
			pasteboard = NSPasteboard.GeneralPasteboard;
            // The Class handle limits unarchiving in PasteFromClipboard to NSString objects.
            nsStringClassToUnarchive = new Class(typeof(NSString));
		}

		public override void CopyToClipboard(IEnumerable<SQMethodBase> methods)
		{
			// The base Serialize result is cast to NSString, so the archive always holds a single
			// string.
			var nsString = (NSString)Serialize(methods);

            var data = NSKeyedArchiver.GetArchivedData(nsString, false, out NSError error);
			// A null archive means archiving failed; the error is shown and the pasteboard keeps
			// its old contents.
			if (data == null)
			{
				AppDelegate.UserInteractionProvider.Show(
					string.Format(StringResources.MethodEditorCopyErrorFmt1, error?.LocalizedDescription),
					StringResources.MethodEditorCopyErrorTitle,
					icon: MessageType.Error);
				return;
            }

			// ClearContents must precede SetDataForType so the pasteboard holds only this entry.
			pasteboard.ClearContents();
            pasteboard.SetDataForType(data, "text/phototesttool2-methods-clipboardmethodslist");
		}

		public override bool IsPresentedInClipboard()
		{
			return pasteboard.Types.Contains("text/phototesttool2-methods-clipboardmethodslist");
		}

		public override List<SQMethodBase> PasteFromClipboard(TemplateUserImageInfo userImage)
		{
			var data = pasteboard.GetDataForType("text/phototesttool2-methods-clipboardmethodslist");

			var nsString = (NSString)NSKeyedUnarchiver.GetUnarchivedObject(nsStringClassToUnarchive, data, out NSError error);
            // Missing pasteboard data or a failed unarchive yields an error message and an empty
            // list, not an exception.
            if (nsString == null)
			{
				AppDelegate.UserInteractionProvider.Show(
					string.Format(StringResources.MethodEditorPasteErrorFmt1, error?.LocalizedDescription),
					StringResources.MethodEditorPasteErrorTitle,
                    icon: MessageType.Error);
                return new List<SQMethodBase>();
            }

            return Deserialize(nsString, userImage);
		}
	}

	/// <summary>
	/// Descriptor for this editor; it reports enablement toggles so the controller can refresh the
	/// grid and mark the list edited.
	/// </summary>
	private class MethodDescriptorMac : MethodDescriptorBase
	{
		static MethodDescriptorMac()
		{
			// Sets the inherited clipboardWorker once, on first use of the type.
			clipboardWorker = new ClipboardWorkerMac();
		}

		public event EventHandler<EnabledChangedEventArgs> EnabledChanged;

		public MethodDescriptorMac(TemplateUserImageInfo userImage)
			: base(userImage)
		{
		}

		public override SQMethodBase Create()
		{
			// New methods are not built through this overload; AddMethod(Type) uses CreateSilent
			// instead.
			throw new NotSupportedException();
		}

		public override void SetEnabled(SQMethodBase item, bool state)
		{
			base.SetEnabled(item, state);
			// Raised after the base call, so handlers already see the new enabled state.
			EnabledChanged?.Invoke(this, new EnabledChangedEventArgs(item));
		}

		public class EnabledChangedEventArgs : EventArgs
		{
			public EnabledChangedEventArgs(SQMethodBase method)
			{
				this.Method = method;
			}

			public SQMethodBase Method { get; }
		}
	}

	public event EventHandler Closed;

	void Initialize()
	{
		// Registers the service that lets other components read the list being edited.
		ServiceProvider.AddService(typeof(ICurrentListService<SQMethodBase>), new CurrentListService(this));
		ServiceProvider.AddService(typeof(ICancellationService), new SimpleCancellationService());
	}

    /// <summary>
    /// Lazily evaluated against the selection at enumeration time, so each use reflects the current
    /// rows.
    /// </summary>
    private IEnumerable<SQMethodBase> SelectedMethods => MethodInfoSelection.Select(index => MethodInfoArray[index].Method);
	
    private bool AnyMethodSelected => MethodInfoSelection.Count > 0;
    
    /// <summary>
    /// An empty selection gives false; otherwise every selected method must be copyable.
    /// </summary>
    private bool CanCopy => AnyMethodSelected && SelectedMethods.All(method => methodDescriptor.CanCopy(method));
    
    private bool CanDelete => AnyMethodSelected && SelectedMethods.All(method => methodDescriptor.CanDelete(method));
    
    /// <summary>
    /// Cut needs both rights because it copies and then removes.
    /// </summary>
    private bool CanCut => CanDelete && CanCopy;
    
    private bool CanPaste => methodDescriptor.ClipboardHasItems();

	[Export("methodInfoArray")]
	public NSMutableArray<NSMethodInfo> MethodInfoArray
    {
        get { return _methodInfoArray; }
    }

	[Export("methodInfoSelection")]
    public NSIndexSet MethodInfoSelection { get; set; }

    public override MethodListEditor Window => (MethodListEditor)base.Window;

	public NSTableView MethodNamesTableView => methodNamesTableView;

	public TemplateUserImageInfo UserImage
	{
		get
		{
			return _userImage;
		}
		set
		{
			if (_userImage == value) return;
			_userImage = value;
			// Old rows are disposed and cleared inside one Will/DidChange pair, so observers get a
			// single change for the whole swap.
			this.WillChangeValue(x => x.MethodInfoArray);
			foreach (var item in MethodInfoArray)
			{
				item.Dispose();
			}
			MethodInfoArray.RemoveAllObjects();
			if (_userImage != null)
			{
				// The Mac descriptor is wrapped in the analytics decorator; EnabledChanged is
				// hooked on the inner object since the decorator exposes no such event.
				var new_md = new MethodDescriptorMac(_userImage);
				new_md.EnabledChanged += MacDescriptorOnEnabledChanged;
				methodDescriptor = new MethodDescriptorGADecorator(new_md);
				methodDescriptor.Init(AppDelegate.UserInteractionProvider);
				// Unwrap here pairs with Wrap in WinDelegate_Closing, which writes the rows back.
				foreach (var elem in methodDescriptor.Unwrap(_userImage.MethodsList))
				{
					MethodInfoArray.Add(new NSMethodInfo(elem, methodDescriptor));
				}
			}
			else
			{
				// With no image there is no descriptor, and the Can* properties and other list
				// operations cannot be used until one is assigned.
				methodDescriptor = null;
			}
			this.DidChangeValue(x => x.MethodInfoArray);

			// Falls back to a placeholder name when UserImage is null.
			this.Window.Title = string.Format(StringResources.MethodEditorTitleFmt1, _userImage?.Name ?? "<unknown layer>");
		}
	}
	private void MacDescriptorOnEnabledChanged(object sender, MethodDescriptorMac.EnabledChangedEventArgs e)
	{
		// Only refreshes the grid when the toggled method is shown in it, but any toggle counts as
		// an edit.
		if (SelectedMethods.Contains(e.Method))
			PropertyGridView.Refresh();
		IsEdited = true;
	}

	private void InitBindings()
	{
		using (var methodsControllerKeyPath = new NSString("selectedObject"))
		{
			// Binds the grid's selectedObject to the array controller's selection, so selecting a
			// row shows its properties.
			PropertyGridView.Bind(methodsControllerKeyPath, methodsArrayController, "selection.self", null);
		}
	}

    private TemplateUserImageInfo _userImage;

	public override void AwakeFromNib()
	{
		// methodDescriptor is dereferenced below, so UserImage must already be non-null here.
		base.AwakeFromNib();

        PropertyGridView.Site = new TestSite(this);
		InitBindings();

		IsEdited = false;
        newMethodTypes = methodDescriptor.CreateNewItemTypes();

		Window.Delegate = winDelegate;
		// Closing the window also ends the modal session started in ShowWindow.
		winDelegate.Closed += (_, _) =>
		{
			Closed?.Invoke(this, EventArgs.Empty);
			NSApplication.SharedApplication.StopModal();
		};
		winDelegate.Closing += WinDelegate_Closing;

        PropertyGridView.PropertyValueChanged += (_, _) => IsEdited = true;

        methodNamesTableView.SelectionDidChange += SelectionDidChangeEventHandler;

        CoreUI.CocoaUtils.LocalizationHelper.LocalizeSegmentedControl(methodsPlusMinusControl, ButtonNames);
        UpdateButtons();

		// An optional startup service can append items and open them for editing as soon as the
		// window loads.
		var startupService = (IStartupService<SQMethodBase>)ServiceProvider.GetService(typeof(IStartupService<SQMethodBase>));
		if (startupService != null)
		{
			var additionalItems = startupService.GetAdditionalItems(methodDescriptor);
			if (additionalItems?.Length > 0)
			{
				this.WillChangeValue(x => x.MethodInfoArray);
				// Added items count as an edit even if the user changes nothing else.
				MethodInfoArray.AddObjects(methodDescriptor.Unwrap(additionalItems).Select(x => new NSMethodInfo(x, methodDescriptor)).ToArray());
				this.DidChangeValue(x => x.MethodInfoArray);
				IsEdited = true;
			}

			var itemsToEdit = startupService.GetItemsToEdit(additionalItems, out var caption);
			if (itemsToEdit?.Length > 0)
			{
				object objToEdit = itemsToEdit;
				// A single item is edited directly; several are passed to the property editor
				// together as an array.
				if (itemsToEdit.Length == 1)
					objToEdit = itemsToEdit[0];

				var runner = new PropertyEditorRunnerMac(objToEdit, caption, ServiceProvider);
				runner.Run();
				IsEdited = true;

                if (itemsToEdit?.Length > 0)
					SelectMethod(itemsToEdit[0]);
			}
		}
    }

	[Export("cancel:")]
	void Cancel(NSObject _)
	{
		// Goes through the normal close path so WinDelegate_Closing still validates and saves.
		Window.PerformClose(this);
	}

	void WinDelegate_Closing(object sender, CancelEventArgs e)
	{
		if (UserImage != null)
		{
			// Invalid lists are only kept open if the user answers Yes; answering No closes the
			// window and still saves the rows.
			if (!methodDescriptor.Validate(MethodInfoArray.AsEnumerable().Select(x => x.Method)))
			{
				if (AppDelegate.UserInteractionProvider.Show(
					StringResources.MethodCompatibilityCheckErrorMessage + StringResources.MethodCompatibilityStayInEditor,
					StringResources.MBTitleError,
					UserResponseOption.YesNo,
					MessageType.Error) == UserResponse.Yes)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		// Closes the help window along with the editor.
		helpWindowController?.Window?.PerformClose(this);

		if (UserImage == null)
			return;
		var methods = UserImage.MethodsList;
		// Wraps rows back to stored form and replaces the image's list in place, keeping the same
		// list object.
		var wrappedMethods = methodDescriptor.Wrap(MethodInfoArray.AsEnumerable().Select(x => x.WrappedObject)).ToList();
		methods.Clear();
		methods.AddRange(wrappedMethods);
	}

	public override void WindowDidLoad()
	{
		base.WindowDidLoad();
		// Routes key events to PerformKey for the table shortcuts.
		Window.PerformKey = PerformKey;
	}

	public override void ShowWindow(NSObject sender)
	{
		base.ShowWindow(sender);
		// Blocks until StopModal is called from the window delegate's Closed handler.
		NSApplication.SharedApplication.RunModalForWindow(Window);
	}

	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		if (disposing)
		{
			// Disposes the row array, window delegate and help window only on explicit dispose,
			// after the base class.
			MethodInfoArray.Dispose();
			winDelegate.Dispose();
			helpWindowController?.Dispose();

			ReleaseDesignerOutlets();
        }
	}

	void UpdateButtons()
	{
		// Segment indexes come from the MethodsButton enum, matching OnMethodsPlusMinusAction.
		AddRemoveButtons.SetEnabled(CanDelete, (int)MethodsButton.Remove);
		AddRemoveButtons.SetEnabled(AnyMethodSelected, (int)MethodsButton.ShiftUp);
		AddRemoveButtons.SetEnabled(AnyMethodSelected, (int)MethodsButton.ShiftDown);
        AddRemoveButtons.SetEnabled(CanCopy, (int)MethodsButton.Copy);
        AddRemoveButtons.SetEnabled(CanCut, (int)MethodsButton.Cut);
        AddRemoveButtons.SetEnabled(CanPaste, (int)MethodsButton.Paste);
	}

	void SelectionDidChangeEventHandler(object sender, EventArgs e)
	{
		UpdateButtons();
	}

    void CopySelectedNodesToClipboard()
    {
        if (!CanCopy)
            return;

		// Rows are wrapped before copying, the same form used when saving to the image.
		var methods = MethodInfoSelection.Select(index => MethodInfoArray[index].Method);
		var methodsArray = methodDescriptor.Wrap(methods).ToArray();

        methodDescriptor.CopyToClipboard(methodsArray);

        UpdateButtons();
    }

    void CutSelectedNodesToClipboard()
    {
        if (!CanCut)
            return;

        CopySelectedNodesToClipboard();
        // Copy runs before removal; RemoveSelectedMethods disposes the rows, so the order matters.
        RemoveSelectedMethods();
    }

	void PasteFromClipboard()
    {
        if (!CanPaste)
            return;

		try
		{
			var pastedMethods = methodDescriptor.CopyFromClipboard();
			// An empty paste is a no-op and leaves IsEdited unchanged.
			if (pastedMethods.Length == 0)
				return;

            var pastedMethodInfos = methodDescriptor.Unwrap(pastedMethods).Select(method => new NSMethodInfo(method, methodDescriptor)).ToArray();
            // Inserts after the last selected row, else at the end; e.g. selection {2,4} and three
            // pasted methods gives indices 5, 6, 7.
            int newIndex = (int)(AnyMethodSelected ? MethodInfoSelection.LastIndex + 1 : MethodInfoArray.Count);

            this.WillChangeValue(x => x.MethodInfoArray);
            IsEdited = true;
            var newIndexSet = new NSMutableIndexSet();
            for (int i = 0; i < pastedMethodInfos.Length; ++i)
            {
                newIndexSet.Add((nuint)i + (nuint)newIndex);
            }
            MethodInfoArray.InsertObjects(pastedMethodInfos, newIndexSet);
            this.DidChangeValue(x => x.MethodInfoArray);

            this.WillChangeValue(x => x.MethodInfoSelection);
            // The pasted rows become the new selection.
            MethodInfoSelection = newIndexSet;
            this.DidChangeValue(x => x.MethodInfoSelection);
        }
        catch (Exception e)
		{
			// Any failure while reading or inserting pasted methods is shown to the user and not
			// rethrown.
			AppDelegate.UserInteractionProvider.Show(e.Message, StringResources.MBTitleError, icon: MessageType.Error);
		}
    }

    bool CanRemoveMethodAt(nuint rowIdx)
	{
		return methodDescriptor.CanDelete(MethodInfoArray[rowIdx].Method);
    }

	void AddNewMethod()
	{
		// Each call builds a new dropdown; picking a type closes the popover and appends a method
		// of that type.
		var popoverDataSource = new MethodListDropdownController(methodDescriptor);
		popoverDataSource.SelectionChanged += (sender, eventArgs) => 
                                              {
                                                  AddMethodPopover.PerformClose(this);
                                                  AddMethod(eventArgs.MethodType);
                                              };

		AddMethodPopover.ContentViewController = popoverDataSource;
		AddMethodPopover.Show(methodsPlusMinusControl.Bounds, methodsPlusMinusControl, NSRectEdge.MaxYEdge);

	}

	void RemoveSelectedMethods()
    {
        if (!CanDelete)
            return;
        
        // Saved before removal to pick the next selection near where the removed rows were.
        var firstSelectedIndex = MethodInfoSelection.First();
        // Disposes selected rows in reverse index order before removing them from the array.
        MethodInfoSelection.EnumerateIndexes(NSEnumerationOptions.Reverse, (nuint idx, ref bool stop) =>
                                                                           {     
                                                                               MethodInfoArray[idx].Dispose();
                                                                               stop = false;
                                                                           });

        this.WillChangeValue(x => x.MethodInfoArray);
        MethodInfoArray.RemoveObjectsAtIndexes(MethodInfoSelection);
        this.DidChangeValue(x => x.MethodInfoArray);
        this.WillChangeValue(x => x.MethodInfoSelection);
		// The new selection comes from SelectClosestIndex applied to the first removed index.
		MethodInfoSelection = MethodInfoArray.SelectClosestIndex((nuint)firstSelectedIndex);
		this.DidChangeValue(x => x.MethodInfoSelection);
        IsEdited = true;
    }

    /// <summary>
    /// Expects oldIndices ascending and newIndices paired by position with oldIndices.
    /// </summary>
    void MoveMethods(IEnumerable<int> oldIndices, IEnumerable<int> newIndices)
    {
        if (!oldIndices.Any())
            return;

        var movedRowContent = oldIndices.Select(oldIndex => MethodInfoArray.AsEnumerable().ElementAt(oldIndex)).ToList();
        this.WillChangeValue(x => x.MethodInfoArray);
        // Removing from the highest index down keeps the lower indices still to remove valid.
        foreach (var oldIndex in oldIndices.Reverse())
        {
            MethodInfoArray.RemoveObject(oldIndex);
        }

        // Inserts in order, so each new index refers to positions after earlier inserts.
        for (int i = 0; i < oldIndices.Count(); i++)
        {
            var newIndex = newIndices.ElementAt(i);
            MethodInfoArray.Insert(movedRowContent.ElementAt(i), newIndex);
        }

        IsEdited = true;
        this.DidChangeValue(x => x.MethodInfoArray);
    }

    void MoveSelectedMethods(bool up)
    {
        if (!AnyMethodSelected)
            return;

        List<int> selectionIndices = MethodInfoSelection.Select(index => (int)index).ToList(); 
        if (up)
        {
            // make sure we consider cluttered selection for moving
            selectionIndices.RemoveAll(index => selectionIndices.IndexOf(index) == index);
        }
        else
        {
            // Drops rows packed at the bottom; with 5 rows and selection [1,3,4], rows 3 and 4 are
            // dropped and 1 moves to 2.
            selectionIndices.RemoveAll(index => selectionIndices.Count - selectionIndices.IndexOf(index) == MethodInfoArray.AsEnumerable().Count() - index);
        }
        var offset = up ? -1 : 1;
        var newSelectionIndices = selectionIndices.Select(selectionIndex => selectionIndex + offset);
        MoveMethods(selectionIndices, newSelectionIndices);
    }

    void MoveSelectedMethodToEdge(bool up)
    {
        if (!AnyMethodSelected)
            return;

        // The last N slots, where N is the selection size; e.g. 5 rows with selection [1,3] gives
        // [3,4].
        var newIndices = Enumerable.Range(MethodInfoArray.AsEnumerable().Count() - MethodInfoSelection.Count(), MethodInfoSelection.Count());
        // Moving up sends the selection to slots 0..N-1, keeping its relative order.
        var newSelectionIndices = up ? Enumerable.Range(0, MethodInfoSelection.Count()) : newIndices;

        MoveMethods(MethodInfoSelection.Select(index => (int)index).ToList(), newSelectionIndices);
    }

    public void SelectMethod(SQMethodBase method)
    {
        // Falls back to the last row when the method is not found, or -1 if the list is empty.
        nint newIndex = (nint)MethodInfoArray.Count - 1;
        var info = MethodInfoArray.AsEnumerable().FirstOrDefault(methodInfo => methodInfo.Method == method);

        if (info != null)
        {
            newIndex = (nint)MethodInfoArray.IndexOf(info);
        }

        methodNamesTableView.SelectRow(newIndex, false);
        methodNamesTableView.ScrollRowToVisible(newIndex);
    }

    public void AddMethod(SQMethodBase newMethod)
    {
        this.WillChangeValue(x => x.MethodInfoArray);
        MethodInfoArray.Add(new NSMethodInfo(newMethod, methodDescriptor));
        IsEdited = true;
        this.DidChangeValue(x => x.MethodInfoArray);
    }

    public SQMethodBase AddMethod(Type methodType)
    {
        try
        {
            // CreateSilent makes the method; any exception is shown in a sheet and null is
            // returned.
            var newMethod = methodDescriptor.CreateSilent(methodType);
            AddMethod(newMethod);
            SelectMethod(newMethod);
            return newMethod;
        }
        catch (Exception e)
        {
            ShowError("Failed to create filter", e.Message);
        }

        return null;
    }

    void ShowError(string title, string message)
    {
        // Shown as a sheet on the editor window; the using declaration disposes the alert when the
        // method returns.
        using var alert = new NSAlert { MessageText = title, InformativeText = message, AlertStyle = NSAlertStyle.Warning };
        alert.AddButton(StringResources.FormButtonOK);
        alert.RunSheetModal(Window);
    }

	bool PerformKey(NSEvent theEvent)
	{
        // Shortcuts only apply while the table has focus; returning false lets other handling run.
        if (Window.FirstResponder == methodNamesTableView)
        {
            bool hasCommandModifier = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.CommandKeyMask);
            bool hasShiftModifier = theEvent.ModifierFlags.HasFlag(NSEventModifierMask.ShiftKeyMask);

            // command + shift + N
			if (hasCommandModifier && hasShiftModifier && theEvent.KeyCode == (ushort)KeyboardKeySymbol.N)
			{
                AddNewMethod();
			}
			// command + [
			else if (hasCommandModifier && theEvent.KeyCode == (ushort)KeyboardKeySymbol.BracketLeft)
			{
                // The left bracket calls the move with false, which shifts toward higher indices;
                // with Shift it goes all the way to the end.
                if (hasShiftModifier)
                    MoveSelectedMethodToEdge(false);
                else
                    MoveSelectedMethods(false);
			}
			// command + ]
			else if (hasCommandModifier && theEvent.KeyCode == (ushort)KeyboardKeySymbol.BracketRight)
			{
                if (hasShiftModifier)
                    MoveSelectedMethodToEdge(true);
                else
                    MoveSelectedMethods(true);
			}
			// delete or forward delete
			else if (theEvent.KeyCode == (ushort)KeyboardKeySymbol.Delete || theEvent.KeyCode == (ushort)KeyboardKeySymbol.ForwardDelete)
			{
                RemoveSelectedMethods();
			}
            else 
            {
                return false;
            }
            return true;
        }
        return false;
	}

    [Action("copy:")]
    void Copy(NSObject sender)
    {
        CopySelectedNodesToClipboard();
    }
    
    [Action("cut:")]
    void Cut(NSObject sender)
    {
        CutSelectedNodesToClipboard();
    }

    [Action("paste:")]
    void Paste(NSObject sender)
    {
        PasteFromClipboard();
    }

    [Action("delete:")]
    void Delete(NSObject sender)
    {
        RemoveSelectedMethods();
    }

    public bool ValidateUserInterfaceItem(INSValidatedUserInterfaceItem item)
    {
        // Copy, cut, paste and delete menu items are only enabled while the table has focus; any
        // other action returns false.
        if (Window.FirstResponder == methodNamesTableView)
		{
			switch (item.Action.Name)
            {
                case "copy:":
                    return CanCopy;
                case "cut:":
                    return CanCut;
                case "paste:":
                    return CanPaste;
                case "delete:":
                    return CanDelete;
            }
        }
        return false;
    }

	[Export("initWithCoder:")]
	public MethodListEditorController(NSCoder coder) : base(coder)
	{
	}

	[Outlet]
	NSPopover AddMethodPopover { get; set; }

	[Outlet]
	NSSegmentedControl AddRemoveButtons { get; set; }

	[Outlet]
	NSMenu methodAddMenu { get; set; }

	[Outlet]
	NSTableView methodNamesTableView { get; set; }

	[Outlet]
	NSArrayController methodsArrayController { get; set; }

	[Outlet]
	NSSegmentedControl methodsPlusMinusControl { get; set; }

	[Outlet]
	VDPropertyGridView PropertyGridView { get; set; }

	[Action("MethodHelpAction:")]
	void MethodHelpAction(NSObject sender)
	{
		// Shows help for the first selected row only.
		if (!MethodInfoSelection.Any())
			return;
		var methodInfo = MethodInfoArray[MethodInfoSelection.FirstIndex];
		
		var documentationId = methodDescriptor.DocumentationId(methodInfo.Method);
			
		// The help window controller is created once and reused.
		if (helpWindowController == null)
			helpWindowController = new MethodHelpWindowController();
		
		helpWindowController.ShowWindow(this, documentationId);
	}

	[Action("onMethodsPlusMinusAction:")]
	void OnMethodsPlusMinusAction(NSObject sender)
	{
        // The segment index maps to a MethodsButton value; unmatched segments do nothing.
        nint selectedSegment = methodsPlusMinusControl.SelectedSegment;

        switch (selectedSegment)
        {
            case (int)MethodsButton.Add:
                AddNewMethod();
                break;
            case (int)MethodsButton.Remove:
                RemoveSelectedMethods();
                break;
            case (int)MethodsButton.ShiftUp:
                MoveSelectedMethods(true);
                break;
            case (int)MethodsButton.ShiftDown:
                MoveSelectedMethods(false);
                break;
			case (int)MethodsButton.Copy:
                CopySelectedNodesToClipboard();
                break;
			case (int)MethodsButton.Cut:
                CutSelectedNodesToClipboard();
                break;
			case (int)MethodsButton.Paste:
                PasteFromClipboard();
                break;
        }
	}

	void ReleaseDesignerOutlets()
	{
		// Each outlet is disposed and set to null, so repeated calls skip it.
		if (AddMethodPopover != null)
		{
			AddMethodPopover.Dispose();
			AddMethodPopover = null;
		}

		if (AddRemoveButtons != null)
		{
			AddRemoveButtons.Dispose();
			AddRemoveButtons = null;
		}

		if (methodAddMenu != null)
		{
			methodAddMenu.Dispose();
			methodAddMenu = null;
		}

		if (methodNamesTableView != null)
		{
			methodNamesTableView.Dispose();
			methodNamesTableView = null;
		}

		if (methodsArrayController != null)
		{
			methodsArrayController.Dispose();
			methodsArrayController = null;
		}

		if (methodsPlusMinusControl != null)
		{
			methodsPlusMinusControl.Dispose();
			methodsPlusMinusControl = null;
		}

		if (PropertyGridView != null)
		{
			PropertyGridView.Dispose();
			PropertyGridView = null;
		}
	}
}
