/*
 * Collection view item that runs the normal mouse-down handling first and then raises an event, so
 * a host can react to clicks on the item.
 */
using System;
using Foundation;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using AppKit;
using CoreGraphics;

namespace TestToolMac.GreetingsForm
{
	public partial class RecentFileView : NSCollectionViewItem
	{
		public event EventHandler AfterMouseDown;
		public override void MouseDown (NSEvent theEvent)
		{
			base.MouseDown (theEvent);
			// If nothing has subscribed, no event is raised.
			AfterMouseDown?.Invoke (this, EventArgs.Empty);
		}
	}
}
