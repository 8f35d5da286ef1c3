/*
 * Shows a mask choice inside a table cell. When the cell receives a wrapped property value, it
 * passes the mask type to the dropdown controller and shows the mask's friendly name on the
 * button. Clicking the button reloads the stored value and opens the popover. A dropdown change
 * updates the button title and writes a new wrapper back into the cell's property wrapper.
 */
using System;
using Foundation;
using AppKit;
using ObjCRuntime;
using PhotoTestTool2.TemplateExport;

namespace TestToolMac.CustomUI
{
	[Register("VDMaskEditorCellView")]
	public class VDMaskEditorCellView : NSTableCellView
	{
		[Export("initWithCoder:")]
		public VDMaskEditorCellView(NSCoder coder) : base(coder) { }
		
		protected internal VDMaskEditorCellView(NativeHandle handle) : base(handle) { }

		public override void AwakeFromNib() {
			base.AwakeFromNib();
			
			this.maskListDropdownController.ValueChanged += MaskListDropdownController_ValueChanged;
			this.maskListDropdownController.RequestPopupClose += delegate {
				SelectMaskPopover.Close();
			};
		}

		public override NSObject ObjectValue {
			get => base.ObjectValue;
			// Setting ObjectValue re-syncs the dropdown and the title, so a reused cell shows the
			// new row's mask.
			set {
				base.ObjectValue = value;
				this.RestoreValue();
			}
		}

		private void UpdateButtonTitle() {
			SelectMaskButton.Title = this.maskListDropdownController.Mask.GetFriendlyName();
		}

		private void RestoreValue() {
			if (this.ObjectValue == null) return;
			
			// A missing wrapper, a missing value, or a value that is not a DynamicMaskType all
			// fall back to None.
			DynamicMaskType value = ((this.ObjectValue as MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper)?.Value?.WrappedObject as DynamicMaskType?) ?? DynamicMaskType.None;
			this.maskListDropdownController.SetMaskTypeAndUpdateParts(value);
			UpdateButtonTitle();
		}

		[Outlet]
		VDDropdownMaskListController maskListDropdownController { get; set; }
		
		[Outlet]
		NSButton SelectMaskButton { get; set; }
		
		[Outlet]
		NSPopover SelectMaskPopover { get; set; }
		
		[Action("SelectMaskClick:")]
		void SelectMaskClick(NSObject sender) {
			// Reloading first makes the popover open on the value currently stored in the wrapper.
			RestoreValue();
			SelectMaskPopover.Show(SelectMaskButton.Bounds, SelectMaskButton, NSRectEdge.MaxYEdge);
		}
		
		void ReleaseDesignerOutlets() {
			if (SelectMaskButton != null) {
				SelectMaskButton.Dispose ();
				SelectMaskButton = null;
			}
			
			if (SelectMaskPopover != null) {
				SelectMaskPopover.Dispose ();
				SelectMaskPopover = null;
			}
			
			if (maskListDropdownController != null) {
				maskListDropdownController.Dispose ();
				maskListDropdownController = null;
			}
		}
		
		void MaskListDropdownController_ValueChanged (object sender, EventArgs e) {
			UpdateButtonTitle();

			// Without a wrapper, the change only updates the title and is not stored anywhere.
			if (this.ObjectValue is not MacPropertyGrid.VisualDesign.Wrappers.VDPropertyWrapper w) return;
			
			w.Value = new MacPropertyGrid.ObjectWrapper(this.maskListDropdownController.Mask);
			
		}
	}
}
