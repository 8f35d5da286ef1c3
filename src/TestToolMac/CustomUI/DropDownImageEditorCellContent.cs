/*
 * A view that shows a dropdown value and edits it through a popover holding a list controller. The
 * frame and coder constructors load the view's nib, which fills the outlets, and then wire the
 * bindings. The controller's selection and item list are bound to this view's Value and
 * AvailableValues. A key-value observer copies the controller's selection back into Value.
 * Choosing an item closes the popover, and the edit button opens it.
 */
using System;

using AppKit;
using CocoaUtils;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI.VDDropdownListInternals;

namespace TestToolMac.CustomUI
{
	[Register("DropDownImageEditorCellContent")]
	public class DropDownImageEditorCellContent : NSView
	{
		/// <summary>
		/// Token returned by AddObserver on the controller's Value, kept so Dispose can stop the
		/// observation.
		/// </summary>
		private IDisposable observer;

		private VDDropdownListItemInfo _value;
		private NSMutableArray<VDDropdownListItemInfo> _availableValues;
		private bool _enabled = true;
		/// <summary>
		/// Result of loading the nib, held so it can be disposed together with the view.
		/// </summary>
		private IDisposable nibContent;

		#region Constructor

		public DropDownImageEditorCellContent(NativeHandle handle) : base(handle)
			=> Initialize();

		[Export("initWithCoder:")]
		public DropDownImageEditorCellContent(NSCoder coder) : base(coder)
		{
			// Loads the nib first, because InitBindings reads the PopoverViewController outlet
			// that loading fills.
			SetupXib();
			Initialize();
		}

		[Export("initWithFrame:")]
		public DropDownImageEditorCellContent(CGRect frameRect) : base(frameRect)
		{
			SetupXib();
			Initialize();
		}

		void SetupXib()
		{
			// Because of a Bug in the Xamarin frame work, we need to load the NIB differently than most:
			// http://stackoverflow.com/questions/30233832/mac-os-nstableview-with-custom-nscontrol-inside
			nibContent = NSBundle.MainBundle.LoadNibCorrected("DropDownImageEditorCellContent", this);
		}

		private void Initialize()
			=> InitBindings();

		#endregion

		#region Bindings

		void InitBindings()
		{
			// Key paths come from the exported property names via lambdas, so the binding strings
			// follow the Export attributes.
			string contentSelectionValueBindingPath = this.GetExportName((DropDownImageEditorCellContent x)=>x.Value);
			string popoverVCSelectionIndexNameBindingPath = PopoverViewController.GetExportName((VDDropdownListController x)=>x.Value);
			// Binds the controller's Value to this view's Value key path.
			PopoverViewController.Bind((NSString)popoverVCSelectionIndexNameBindingPath, this, contentSelectionValueBindingPath, null);

			// Writes each new controller Value back through the Value setter, so a choice made in
			// the popover reaches this view.
			observer = PopoverViewController.AddObserver(
				(NSString)popoverVCSelectionIndexNameBindingPath, 
				NSKeyValueObservingOptions.New, 
				_ => Value = PopoverViewController.Value);

			string contentAvailableValueBindingPath = this.GetExportName((DropDownImageEditorCellContent x)=>x.AvailableValues);
			string popoverVCAvailableValueBindingPath = PopoverViewController.GetExportName((VDDropdownListController x)=>x.AvailableValues);
			PopoverViewController.Bind((NSString)popoverVCAvailableValueBindingPath, this, contentAvailableValueBindingPath, null);

			// Any selection change in the list closes the popover, so picking an item ends
			// editing.
			PopoverViewController.SelectionChanged += PopoverViewController_SelectionChanged;
		}

		void PopoverViewController_SelectionChanged(object sender, EventArgs e)
			=> Popover.PerformClose(this);

		#endregion

		#region Public Properties

		[Export(nameof(Value))]
		public VDDropdownListItemInfo Value
		{
			get => _value;
			set => this.SetProperty(ref _value, value);
		}

		[Export(nameof(AvailableValues))]
		public NSMutableArray<VDDropdownListItemInfo> AvailableValues
		{
			get => _availableValues;
			set => this.SetProperty(ref _availableValues, value);
		}

		[Export(nameof(Enabled))]
		public bool Enabled
		{
			get => _enabled;
			set => this.SetProperty(ref _enabled, value);
		}

		#endregion

		#region Controls

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the observer and nib content are released here, and only when disposing is
				// true.
				observer?.Dispose();
				nibContent?.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Outlets
		
		[Outlet] NSPopover Popover {get;set;}
		[Outlet] VDDropdownListPopoverDelegate PopoverDelegate {get;set;}
		[Outlet] VDDropdownListController PopoverViewController {get;set;}
		[Outlet] NSView RootView {get;set;}

		#endregion

		void ReleaseDesignerOutlets()
		{
			if (RootView != null)
			{
				RootView.Dispose();
				RootView = null;
			}
			if (Popover != null)
			{
				Popover.Dispose();
				Popover = null;
			}
			if (PopoverDelegate != null)
			{
				PopoverDelegate.Dispose();
				PopoverDelegate = null;
			}
			if (PopoverViewController != null)
			{
				PopoverViewController.Dispose();
				PopoverViewController = null;
			}
		}

		#region Actions
		
		[Action("EditPressed:")]
		void EditPressed(NSButton sender) 
			=> Popover.Show(sender.Bounds, sender, NSRectEdge.MaxYEdge);

		#endregion

		#endregion
	}
}
