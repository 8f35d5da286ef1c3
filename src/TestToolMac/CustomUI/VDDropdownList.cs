/*
 * Defines an NSView subclass registered with the Objective-C runtime under its class name, so
 * native code and archives can create it; both constructors run an empty Initialize.
 */
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.CustomUI
{
	[Register(nameof(VDDropdownList))]
	public class VDDropdownList : NSView
	{
		#region Constructors

		// Called when created from unmanaged code
		public VDDropdownList(NativeHandle handle) : base(handle) => Initialize();

		[Export("initWithCoder:")]
		public VDDropdownList(NSCoder coder) : base(coder) => Initialize();

		void Initialize()
		{
		}

		#endregion
	}
}
