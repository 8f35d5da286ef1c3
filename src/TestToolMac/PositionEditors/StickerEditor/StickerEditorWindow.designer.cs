#pragma warning disable CA1422

namespace TestToolMac.PositionEditors.StickerEditor {
	[Foundation.Register ("StickerEditorWindow")]
	public class StickerEditorWindow : AppKit.NSWindow {
		public StickerEditorWindow (ObjCRuntime.NativeHandle handle) : base (handle)
		{
		}

		[Foundation.Export ("initWithCoder:")]
		public StickerEditorWindow (Foundation.NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
	}
}
