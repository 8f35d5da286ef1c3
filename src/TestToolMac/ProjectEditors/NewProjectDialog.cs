using Foundation;
using AppKit;
using ObjCRuntime;

namespace TestToolMac.ProjectEditors
{
	/// <summary>
	/// Exposes this class to Objective-C under this name so a XIB can refer to it.
	/// </summary>
	[Register ("NewProjectDialog")]
	public class NewProjectDialog : NSWindow
	{
		#region Constructors

		// Called when created from unmanaged code
		public NewProjectDialog (NativeHandle handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public NewProjectDialog (NSCoder coder) : base (coder)
		{
		}

		#endregion

		#region Overridden methods

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
			
		}
		
		#endregion
	}
}
