using AppKit;

namespace TestToolMac.CocoaUtils
{
	public static class NSViewExtensions
	{
		/// <summary>
		/// Disables every control in the view's tree, so that nothing in it takes input any more
		/// (a window waiting for its work to end before it closes).
		/// </summary>
		public static void DisableSubviews(this NSView view)
		{
			// Recurses into every subview, controls included, so controls nested in containers are
			// reached too.
			foreach (var subview in view.Subviews)
			{
				if (subview is NSControl control)
				{
					control.Enabled = false;
				}
				subview.DisableSubviews();
			}
		}
	}
}
