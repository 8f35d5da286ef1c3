using System;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.CustomUI
{
	/// <summary>
	/// The view of the mask dropdown (VDDropdownMaskListController): the keys it is given first go to its controller's
	/// key action (Enter, Tab, arrows, Space between the mask list and the face parts list).
	/// </summary>
	[Register(nameof(VDDropdownMaskList))]
	public class VDDropdownMaskList : NSView
	{
		public VDDropdownMaskList(NativeHandle handle) : base(handle) { }

		[Export("initWithCoder:")]
		public VDDropdownMaskList(NSCoder coder) : base(coder) { }

		/// <summary>
		/// Set by VDDropdownMaskListController.ViewDidLoad. It returns true when it has consumed
		/// the key.
		/// </summary>
		public Func<NSEvent, bool> PerformKeyAction { get; set; }

		/// <summary>
		/// The controller's action gets the first chance at the key. The base handling runs only
		/// when the action returns false or is not set.
		/// </summary>
		public override bool PerformKeyEquivalent(NSEvent theEvent)
			=> PerformKeyAction?.Invoke(theEvent) == true || base.PerformKeyEquivalent(theEvent);
	}
}
