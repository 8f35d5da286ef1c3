using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;
using SpriteLib;

namespace TestToolMac.LightArtistEditor
{
	/// <summary>
	/// Bound to the XIB by this registered name. It adds nothing to NSWindow.
	/// </summary>
	[Register ("LightArtistEditor")]
	public class LightArtistEditor : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public LightArtistEditor(NativeHandle handle) : base(handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public LightArtistEditor(NSCoder coder) : base(coder)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}
		#endregion

	}
}
