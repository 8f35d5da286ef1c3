/*
 * Lets the user pick face parts for a mask editor item as a multi-selection list inside a popover.
 * ViewDidLoad fills the array controller once with every face segment except NONE, each wrapped
 * for binding. When the popover shows, the item's current flag value becomes the row selection.
 * When it closes, the selected rows are OR-ed back into one flag value and stored on the item.
 * RepresentedObject must be an NSApplyMaskEditorItem before either popover callback runs.
 */
using AppKit;

using Foundation;

using ObjCRuntime;

using System;
using System.Linq;
using System.Collections.Generic;

using TestToolMac.CustomUI;

using PhotoTestTool2;
using PhotoTestTool2.TemplateExport;


namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor
{
	[Register ("MasksPartsPopverController")]
	public partial class MasksPartsPopverController : NSViewController, INSPopoverDelegate
	{
		#region Constructors

		// Called when created from unmanaged code
		public MasksPartsPopverController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public MasksPartsPopverController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		// Call to load from the XIB/NIB file
		public MasksPartsPopverController () : base ("MasksPartsPopver", NSBundle.MainBundle)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{
		}

		#endregion

		#region Events

		public new event EventHandler PopoverWillClose;
		public new event EventHandler PopoverWillShow;

		[Export("popoverWillClose:")]
		public new void WillClose (NSNotification notification)
		{
			((NSApplyMaskEditorItem)RepresentedObject).FilterTypeExt = GetSelection ();
			
			PopoverWillClose?.Invoke (notification.Object, EventArgs.Empty);
		}

		[Export("popoverWillShow:")]
		public new void WillShow (NSNotification notification)
		{
			InitSelection ();

			PopoverWillShow?.Invoke (notification.Object, EventArgs.Empty);
		}
		#endregion

		//strongly typed view accessor
		public new MasksPartsPopver View {
			get {
				return (MasksPartsPopver)base.View;
			}
		}

		/// <summary>
		/// Built once per type; its order matches the rows added in ViewDidLoad, and InitSelection
		/// depends on that.
		/// </summary>
		private static readonly FaceSegments [] maskPartsUnwrapped = Enum.GetValues <FaceSegments> ().Except (FaceSegments.NONE.EnumerableFromItem ()).ToArray ();

		public override void ViewDidLoad ()
		{
			base.ViewDidLoad ();

			var arr = maskPartsUnwrapped.Select (x => (NSFaceSegments)x).ToArray ();

			maskPartsArrayController.AddObjects (NSArray.FromNSObjects (arr));
		}

		private void InitSelection ()
		{
			// Row i is taken to wrap maskPartsUnwrapped[i], so the arranged order must stay the
			// same as the insertion order.
			var objs = maskPartsArrayController.ArrangedObjects ().Cast <NSFaceSegments> ().ToArray ();

			// Clears the previous selection so that only flags set on the current item end up
			// selected.
			maskPartsArrayController.RemoveSelectedObjects (maskPartsArrayController.SelectedObjects);
			
			var val = ((NSApplyMaskEditorItem)RepresentedObject).FilterTypeExt;

			var outList = new List <NSFaceSegments> ();
			for (var i = 0; i < maskPartsUnwrapped.Length; ++i) {
				var item = maskPartsUnwrapped [i];
				var obj = objs [i];

				if (val.WrappedEnumItem.HasFlag (item))
					outList.Add (obj);
			}

			maskPartsArrayController.AddSelectedObjects (outList.Cast <NSObject> ().ToArray ());
		}

		public NSFaceSegments GetSelection ()
		{
			var list = maskPartsArrayController.SelectedObjects.Cast <NSFaceSegments> ().Select (x => x.WrappedEnumItem).ToArray ();

			// An empty selection yields NONE; selecting two parts combines both of their flags
			// with OR.
			var outVal = FaceSegments.NONE;
			foreach (var item in list)
				outVal |= item;
			 
			return new NSFaceSegments (outVal);
		}
	}
}
