/*
 * Registers a native window subclass; both constructors, from a native handle or from a coder,
 * route through one empty initialization hook.
 */
using System.Diagnostics.CodeAnalysis;

using AppKit;

using Foundation;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor;
[Register(nameof(ApplyMaskEditor))]
public class ApplyMaskEditor: NSWindow {
	public ApplyMaskEditor (ObjCRuntime.NativeHandle handle) : base (handle) => Initialize ();

	[Export ("initWithCoder:")]
	public ApplyMaskEditor (NSCoder coder) : base (coder) => Initialize ();
	void Initialize () { }
}
