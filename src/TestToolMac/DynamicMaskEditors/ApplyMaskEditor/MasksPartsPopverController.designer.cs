// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your storyboard file.
// Manual changes to this file will not be maintained.
//
using System.CodeDom.Compiler;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor
{
	partial class MasksPartsPopverController
	{
		[Outlet]
		AppKit.NSArrayController maskPartsArrayController { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (maskPartsArrayController != null) {
				maskPartsArrayController.Dispose ();
				maskPartsArrayController = null;
			}
		}
	}
}
