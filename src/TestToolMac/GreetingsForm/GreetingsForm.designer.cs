// WARNING
//
// This file has been generated automatically by Visual Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;
using System.CodeDom.Compiler;

namespace TestToolMac.GreetingsForm
{
	[Register ("GreetingsForm")]
	public partial class GreetingsForm : global::AppKit.NSWindow
	{
		public GreetingsForm (ObjCRuntime.NativeHandle handle) : base (handle)
		{
			this.Initialize ();
		}

		[Export ("initWithCoder:")]
		public GreetingsForm (global::Foundation.NSCoder coder) : base (coder)
		{
			this.Initialize ();
		}

		void Initialize ()
		{
		}
	}
}
