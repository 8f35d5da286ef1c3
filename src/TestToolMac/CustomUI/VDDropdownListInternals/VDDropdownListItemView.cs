/*
 * Box view for a dropdown entry that, on each mouse-down, lets the base class handle the event
 * first. It then sends the action derived from CollectionItemClicked, with itself as the sender.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using TestToolMac.CocoaUtils;

namespace TestToolMac.CustomUI.VDDropdownListInternals
{
	[Register ("VDDropdownListItemView")]
	public class VDDropdownListItemView : NSBox
	{
		public VDDropdownListItemView (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public VDDropdownListItemView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}

		public override void MouseDown (NSEvent theEvent)
		{
			base.MouseDown (theEvent);

			var action = typeof (VDDropdownListController).GetActionName (nameof (VDDropdownListController.CollectionItemClicked));
			// With a null target, AppKit searches the responder chain for an object that handles
			// this selector.
			NSApplication.SharedApplication.SendAction (new Selector (action), null, this);
		}
	}
}
