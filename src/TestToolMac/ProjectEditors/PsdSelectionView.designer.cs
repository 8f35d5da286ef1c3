// WARNING
//
// This file has been generated automatically by Visual Studio from the outlets and
// actions declared in your Cocoa/Mac nib file. If you need to remove/rename an outlet or
// action, please use the Nib editor or remove the markup directly from the Nib Xml file.

using System.CodeDom.Compiler;
using Foundation;
using ObjCRuntime;
using AppKit;

namespace TestToolMac.ProjectEditors
{
	public partial class PsdSelectionView
	{
		[Outlet]
		AppKit.NSArrayController docArrayController { get; set; }

		[Outlet]
		AppKit.NSArrayController orientationsArrayController { get; set; }

		[Outlet]
		AppKit.NSView RootView { get; set; }

		[Outlet]
		AppKit.NSTableView tableView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (docArrayController != null) {
				docArrayController.Dispose ();
				docArrayController = null;
			}

			if (orientationsArrayController != null) {
				orientationsArrayController.Dispose ();
				orientationsArrayController = null;
			}

			if (RootView != null) {
				RootView.Dispose ();
				RootView = null;
			}

			if (tableView != null) {
				tableView.Dispose ();
				tableView = null;
			}
		}
	}
}
