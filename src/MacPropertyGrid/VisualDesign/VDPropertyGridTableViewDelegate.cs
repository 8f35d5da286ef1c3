/*
 * Supplies the cell views and row heights for a property-grid table whose rows come from an array
 * controller's arranged objects. After the nib loads, it registers the built-in cell nibs and then
 * observes arrangedObjects. On each change it registers nibs for any custom editors and reloads
 * the table. Each value cell gets an editor's own identifier when one exists, and otherwise a
 * built-in identifier chosen from the wrapper's flags. Row height follows the same choice, and
 * category header rows are shown as group rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using AppKit;
using Foundation;
using ObjCRuntime;
using MacPropertyGrid.VisualDesign.Wrappers;

namespace MacPropertyGrid.VisualDesign
{
	[Register ("VDPropertyGridTableViewDelegate")]
	public class VDPropertyGridTableViewDelegate : NSTableViewDelegate
	{
		/// <summary>
		/// Indexes into editorIdentifiers, so the order of these constants must match the order of
		/// that array.
		/// </summary>
		static class CellViewIndex {
			public const int Unknown = 0;
			public const int String = 1;
			public const int PopupButton = 2;
			public const int ComboBox = 3;
		}
		private readonly string [] editorIdentifiers = new [] {
			"VDPropertyGridUnknownCellView",
			"VDPropertyGridStringCellView",
			"VDPropertyGridPopupButtonCellView",
			"VDPropertyGridComboboxCellView"
		};

		/// <summary>
		/// Holds only heights that differ from the 23-point default; the popup button identifier is
		/// mapped to 25.
		/// </summary>
		private readonly IDictionary<string,NFloat> identifier2RowHeight = new Dictionary<string,NFloat>();
		
		public VDPropertyGridTableViewDelegate()
		{
			InitDefaultIdentifiers();
		}
		
		[Outlet("PropertyGridViewProperty")]
		NSView PropertyGridViewProperty { get => propertyGridViewProperty; set => propertyGridViewProperty = value; }
		NSView propertyGridViewProperty;
		
		public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
		{
			// A null column means the table wants one full-width view for a group row.
			if (tableColumn == null)
				return tableView.MakeView("VDGroupCellView", null);
			
			if (tableColumn.Identifier == "PropertyValueColumn") {
				// Value cells take the row object as a VDPropertyWrapper directly, while
				// GetRowHeight also accepts other row objects.
				var wrapper = (VDPropertyWrapper) ContentController.ArrangedObjects () [row];
				var identifier = GetIdentifier (wrapper);
				var ret = tableView.MakeView (identifier, null);
				// When both the outlet view and the new cell are IComponent, the cell takes on the
				// outlet view's site.
				var c = PropertyGridViewProperty as System.ComponentModel.IComponent;
				if (c != null) {
					var o = ret as System.ComponentModel.IComponent;
					if (o != null) {
						o.Site = c.Site;
					}
				}
				return ret;
			}

			if (tableColumn.Identifier == "PropertyNameColumn") {
				return tableView.MakeView("VDNameCellView", null);
			}

			throw new Exception("Unsupported column identifier");
		}
		
		public override NFloat GetRowHeight (NSTableView tableView, nint row)
		{
			var wrapper = ContentController.ArrangedObjects () [row] as VDPropertyWrapper;
			if(wrapper == null) {
				// Rows that are not wrappers get the default height of 23.
				return 23;
			}

			return GetRowHeight(wrapper);
		}
		
		public override bool IsGroupRow (NSTableView tableView, nint row)
		{
		    return ContentController.ArrangedObjects() [row] is CategoryHeader;
		}
		
		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			// The built-in nibs are registered before observation starts, so any reload triggered
			// by the observer can make those views.
			RegisterDefaultEditors ();
			InitBindings ();
		}
		
		[Outlet("contentController")]
		public NSArrayController ContentController { get => contentController; set => contentController = value; }
        NSArrayController contentController;
		
		[Outlet("tableView")]
		public NSTableView TableView { get => tableView; set => tableView = value; }
        NSTableView tableView;
		private IDisposable observer;
		
		private void InitDefaultIdentifiers ()
		{
			identifier2RowHeight.Add (editorIdentifiers [CellViewIndex.PopupButton], 25);
		}

		private void RegisterDefaultEditors ()
		{
			foreach (var identifier in editorIdentifiers) {
				// Each nib is registered under the same name it is loaded from, so MakeView
				// resolves these identifiers directly.
				using (var nib = new NSNib (identifier, null)) {
					TableView.RegisterNib (nib, identifier);
				}
			}
		}
		
		private void InitBindings ()
		{
			// The returned token is kept so that Dispose can end the observation.
			observer = ContentController.AddObserver("arrangedObjects", NSKeyValueObservingOptions.New, UpdateNib);
		}

		private void UpdateNib (NSObservedChange change)
		{
			// Every change to the arranged objects registers nibs for the current editors before
			// the reload, so their identifiers can be made.
			var wrappers = ContentController.ArrangedObjects().OfType<VDPropertyWrapper>();
			foreach (var wrapper in wrappers)
			{
				MacTypeEditor editor = wrapper.Editor;
				if (editor != null)
				{
					using (var nib = new NSNib(editor.XibName, null))
					{
						TableView.RegisterNib (nib, editor.Identifier);
					}
				}
			}

			TableView.ReloadData ();
		}
			
		private string GetDefaultIdentifier (VDPropertyWrapper wrapper)
		{
			var index = CellViewIndex.String;
			// Example: an enumerable, editable, writable and text-editable property gives
			// ComboBox, and without text editing it gives PopupButton. Read-only or non-enumerable
			// properties get String, and Unknown is never chosen here.
			if (wrapper != null && wrapper.Enumerable && wrapper.Editable)
			{
				var textEditable = wrapper.TextEditable;
				if (wrapper.CanWrite)
				{
					index = textEditable ? CellViewIndex.ComboBox : CellViewIndex.PopupButton;
				}
			}
			return editorIdentifiers [index];
		}
					
		private string GetCustomIdentifier (VDPropertyWrapper wrapper)
		{
			return wrapper.Editor?.Identifier;
		}
				
		private string GetIdentifier (VDPropertyWrapper wrapper)
		{
			// A custom editor's identifier takes precedence, and the built-in choice applies only
			// when it is null.
			return GetCustomIdentifier (wrapper) ?? GetDefaultIdentifier (wrapper);
		}
		
		private NFloat GetDefaultRowHeight (VDPropertyWrapper wrapper)
		{
			// Example: the popup identifier yields 25, while String, ComboBox and any custom
			// identifier missing from the table yield 23.
			var identifier = GetIdentifier (wrapper);
			NFloat value;
			if (identifier2RowHeight.TryGetValue(identifier, out value))
				return value;
			else
				return 23;
		}

        private NFloat GetRowHeight(VDPropertyWrapper wrapper)
		{
			var editor = wrapper.Editor;
			if (editor != null) {
				// An editor's own height overrides the identifier lookup, even when that editor
				// also has an identifier entry.
				return editor.RowHeight;
			}
			return GetDefaultRowHeight(wrapper);
		}
		
		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			if (disposing) {
				if (observer is not null)
					observer.Dispose ();
			}
		}
	}
}
