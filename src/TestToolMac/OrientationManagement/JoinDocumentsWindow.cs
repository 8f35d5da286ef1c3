/*
 * Declares an AppKit window, registered with the Objective-C runtime under its name, that adds no
 * behavior beyond its construction paths and the base nib hook.
 */
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using ControlLibraryMac;
using Photoshop;

namespace TestToolMac.OrientationManagement
{
	[Register("JoinDocumentsWindow")]
	public class JoinDocumentsWindow : NSWindow
	{

		#region Constructors

		// Called when created from unmanaged code
		public JoinDocumentsWindow (NativeHandle handle) : base (handle)
		{
		}
		/// <summary>
		/// Runs when AppKit decodes the window from an archived interface file.
		/// </summary>
		[Export ("initWithCoder:")]
		public JoinDocumentsWindow (NSCoder coder) : base (coder)
		{
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		#endregion
	}
}
