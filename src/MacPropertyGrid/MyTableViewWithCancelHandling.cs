/*
 * Overrides the table's cancel action, Escape in AppKit. It first finds the control being edited,
 * then runs the native superclass cancelOperation:. Afterwards it reloads that control's value
 * from its value binding, which discards the user's unsaved edit.
 */
using System.Runtime.InteropServices;

using AppKit;

using Foundation;

using ObjCRuntime;

using static CocoaUtils.ObjCConstants;

namespace MacPropertyGrid;

[Register ("MyTableViewWithCancelHandling")]
public class MyTableViewWithCancelHandling : NSTableView
{
	[DllImport ("/usr/lib/libobjc.dylib", EntryPoint = "objc_msgSendSuper")]
	private static extern void objc_msgSendSuper (NativeHandle superReceiver, NativeHandle selector, NativeHandle value);

	protected internal MyTableViewWithCancelHandling (NativeHandle handle) : base (handle)
	{
	}

	[Export ("cancelOperation:")]
	public new void CancelOperation (NSObject sender)
	{
		NSControl? cellView = null;
		var responder = Window?.FirstResponder;
		if (responder is not null) {
			// While a text cell is edited, the first responder is the field editor, whose delegate
			// is the owning control.
			if (responder is NSTextView tv && tv.WeakDelegate is NSControl ctrl) {
				cellView = ctrl;
			} else if (responder is NSControl ctrl2) {
				cellView = ctrl2;
			}
		}

		// Calls the superclass implementation directly so the table's own cancel handling still
		// runs; a null sender is sent as a zero handle.
		objc_msgSendSuper (SuperHandle, Selector.GetHandle ("cancelOperation:"), sender?.Handle ?? NativeHandle.Zero);
		if (cellView is null) return;
		var bindingInfo = cellView.GetBindingInfo (NSValueBindingName);
		var observedObject = bindingInfo?[NSObservedObjectKey];
		var observedKeyPath = bindingInfo?[NSObservedKeyPathKey] as NSString;
		// Restores the value only when the control has a value binding with both an observed
		// object and a key path.
		if (bindingInfo is not null && observedObject is not null && observedKeyPath is not null) {
			cellView.ObjectValue = observedObject.ValueForKeyPath (observedKeyPath);
		}
	}
}
