#pragma warning disable CA1422

namespace TestToolMac.PositionEditors.StickerEditor.ObjectsFilterDialog {
	[Foundation.Register ("ObjectsFilterWindow")]
	public class ObjectsFilterWindow : AppKit.NSWindow {
		public ObjectsFilterWindow (ObjCRuntime.NativeHandle handle) : base (handle)
		{
		}

		[Foundation.Export ("initWithCoder:")]
		public ObjectsFilterWindow (Foundation.NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
	}
}
