/*
 * Wraps an integer X/Y pair in an NSObject registered with the Objective-C runtime so bindings can
 * reach X and Y by their exported keys, with implicit conversions to and from
 * System.Drawing.Point.
 */
using System.Drawing;
using AppKit;
using Foundation;
using ObjCRuntime;
using TestToolMac.CocoaUtils;

namespace TestToolMac
{
	[Register ("NSPoint2I")]
	public class NSPoint2I : NSObject
	{
		int x;
		[Export ("X")]
		public int X {
			get {
				return x;
			}
			set {
				this.SetProperty(ref x, value);
			}
		}
		
		int y;
		[Export ("Y")]
		public int Y {
			get {
				return y;
			}
			set {
				this.SetProperty(ref y, value);
			}
		}
		
		public NSPoint2I () : base ()
		{
		}
		public NSPoint2I (int x, int y) : base ()
		{
			X = x;
			Y = y;
		}
		
		public static implicit operator NSPoint2I(Point p)
		{
			return new NSPoint2I(p.X, p.Y);
		}
		
		public static implicit operator Point(NSPoint2I p)
		{
			return new Point(p.X, p.Y);
		}
	}	
}
