/*
 * Keeps a combo box's value list in step with the table cell's object value: each assignment
 * clears the bound array controller, and for a VDPropertyWrapper refills it with every property
 * value converted to its string form.
 */
using System.Linq;
using Foundation;
using AppKit;
using ObjCRuntime;

using MacPropertyGrid.VisualDesign.Wrappers;
using TestToolMac.CocoaUtils;

namespace MacPropertyGrid.VisualDesign
{
	[Register ("VDPropertyGridComboboxCellView")]
	public class VDPropertyGridComboboxCellView : NSTableCellView {
		#region Private Variables
		[Outlet]
		private NSComboBox PopupButton { get; set; }

		[Outlet]
		private NSArrayController valuesArrayController { get; set; }
		#endregion

		#region Constructors
		public VDPropertyGridComboboxCellView ()
		{
		}

		public VDPropertyGridComboboxCellView (NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithCoder:")]
		public VDPropertyGridComboboxCellView (NSCoder coder) : base (coder)
		{
		}

		public override NSObject ObjectValue {
			get => base.ObjectValue;
			set {
				base.ObjectValue =value;
				// Runs after the base setter, so every assignment, null included, rebuilds the
				// list.
				OnObjectValueChanged (value);
			}
		}

		private void OnObjectValueChanged (NSObject value)
		{
			// Clearing first keeps a reused cell from showing another row's values.
			valuesArrayController.Clear ();
			if (value is VDPropertyWrapper wrapper) {
				var values = wrapper.GetPropertyValues ().Select (x => wrapper.GetPropertyStringValue (x)).ToArray ();
				valuesArrayController.AddObjects (NSArray.FromObjects (values));
			}
		}
		#endregion

		/// <summary>
		/// Nulls both outlets, so ObjectValue must not be set afterwards.
		/// </summary>
		private void ReleaseDesignerOutlets ()
		{
			if (PopupButton != null) {
				PopupButton.Dispose ();
				PopupButton = null;
			}

			if (valuesArrayController != null) {
				valuesArrayController.Dispose ();
				valuesArrayController = null;
			}
		}
	}
}
