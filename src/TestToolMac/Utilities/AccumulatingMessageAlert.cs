using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.Utilities
{
	/// <summary>
	/// The registered name must match the class name used in the XIB, or the panel cannot be loaded
	/// from it.
	/// </summary>
	[Register ("AccumulatingMessageAlert")]
	public class AccumulatingMessageAlert : NSPanel
	{
		#region Constructors

		// Called when created from unmanaged code
		public AccumulatingMessageAlert (NativeHandle handle) : base (handle)
		{
			
		}

		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public AccumulatingMessageAlert (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
		#endregion

		void ReleaseDesignerOutlets ()
		{
		}
	}
}
