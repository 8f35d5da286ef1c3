/*
 * Draws a small rounded badge whose fill colour shows a test image's state. Setting State stores
 * the new value and asks for a redraw only when it differs from the current one. DrawRect then
 * paints red, green or transparent over the whole bounds, or nothing at all for Untested.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using SixLabors.ImageSharp;
using SysDraw = System.Drawing;

namespace TestToolMac
{
	[Register ("TestPhotoStateView")]
	public class TestPhotoStateView : NSView
	{
		PhotoTestTool2.TestImageInfo.State state;
		#region Constructors

		// Called when created from unmanaged code
		public TestPhotoStateView (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public TestPhotoStateView (NSCoder coder) : base (coder)
		{
			Initialize ();
		}
		
		// Called when created programmatically
		[Export ("initWithFrame:")]
		public TestPhotoStateView (CGRect rect) : base (rect)
		{
			Initialize ();
		}

		// Shared initialization code
		void Initialize ()
		{
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();
		}
		#endregion

		public PhotoTestTool2.TestImageInfo.State State
		{
			get => state;
			set {
				// Assigning the same state again does nothing, so repeated updates don't trigger
				// extra redraws.
				if (state != value) {
					state = value;
					NeedsDisplay = true;
				}
			}
		}

		public override void DrawRect (CGRect dirtyRect)
		{
			base.DrawRect (dirtyRect);

			// Untested leaves only the base drawing, so no badge appears.
			if (State != PhotoTestTool2.TestImageInfo.State.Untested) {
				if (State == PhotoTestTool2.TestImageInfo.State.IncorrectsContentIgnored) {
					NSColor.Red.SetFill ();
				} else if (State == PhotoTestTool2.TestImageInfo.State.CorrectContentIgnored) {
					NSColor.Green.SetFill ();
				} else if (State == PhotoTestTool2.TestImageInfo.State.Valid) {
					// Valid paints with the transparent clear colour, so no visible badge appears.
					NSColor.Clear.SetFill ();
				} else {
					// Any state value not handled above throws while drawing, not when the value
					// is set.
					throw new Exception ("Unknown state: " + State.ToString ());
				}
				// Fills the entire view bounds with corners rounded by a radius of 4 points on
				// both axes.
				NSBezierPath.FromRoundedRect (Bounds, 4, 4).Fill ();
			}
		}
	}
}
