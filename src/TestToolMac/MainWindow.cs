using System.Linq;
using AppKit;
using TestToolMac.CocoaUtils;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
namespace TestToolMac
{
	/// <summary>
	/// Bound to the XIB by this registered name. It adds nothing to NSWindow and has no outlets to
	/// release.
	/// </summary>
	[Register("MainWindow")]
	public class MainWindow : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public MainWindow(NativeHandle handle) : base(handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public MainWindow(NSCoder coder) : base(coder)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		#endregion

		void ReleaseDesignerOutlets()
		{
		}
	}
}
