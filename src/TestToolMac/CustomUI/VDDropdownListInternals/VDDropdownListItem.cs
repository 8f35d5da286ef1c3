/*
 * Collection view item that shows its selection state by recoloring its NSBox view: a black border
 * and selected-control fill when selected, and a control-background border and fill otherwise.
 */
using Foundation;
using ObjCRuntime;

using AppKit;

namespace TestToolMac.CustomUI.VDDropdownListInternals
{
	[Register ("VDDropdownListItem")]
	public class VDDropdownListItem : NSCollectionViewItem
	{
		[Export ("initWithCoder:")]
		public VDDropdownListItem (NSCoder coder) : base (coder) { }

		protected internal VDDropdownListItem (NativeHandle handle) : base (handle) { }

		public override bool Selected {
			get {
				return base.Selected;
			}
			set {
				base.Selected = value;
				// The item's View must be an NSBox, or this cast throws InvalidCastException.
				var nsbox = (NSBox)View;
				if (value) {
					nsbox.BorderColor = NSColor.Black;
					nsbox.FillColor = NSColor.SelectedControl;
				}
				else {
					nsbox.BorderColor = NSColor.ControlBackground;
					nsbox.FillColor = NSColor.ControlBackground;
				}
			}
		}
	}
}
