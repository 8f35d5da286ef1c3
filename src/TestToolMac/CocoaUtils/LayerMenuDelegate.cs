/*
 * Menu delegate, registered for Objective-C under its own name, that has the app delegate rebuild
 * the layer menu just before it opens.
 */
using System;
using Foundation;
using AppKit;

namespace TestToolMac.CocoaUtils
{
    [Register("MainMenuLayerMenuDelegate")]
    public class LayerMenuDelegate : NSMenuDelegate
    {
		public override void MenuWillHighlightItem(NSMenu menu, NSMenuItem item)
		{
		}

		[Export("menuWillOpen:")]
		public override void MenuWillOpen(NSMenu menu) 
			=> ((AppDelegate)NSApplication.SharedApplication.Delegate).UpdateLayerMenu();
	}
}
