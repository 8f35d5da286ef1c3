/*
 * A key-value-exported X/Y point object for Cocoa bindings, with implicit conversions to and from
 * Point2D that each build a new instance, so edits to one never reach the other.
 */
namespace TestToolMac
{
	using Foundation;
	using CocoaUtils;
	using GeometryPrimitives;

	[Register("NSPoint2D")]
	public class NSPoint2D : NSObject
	{
		double fX;
		double fY;

		public NSPoint2D()
		{
		}

		public NSPoint2D(double x, double y)
		{
			X = x;
			Y = y;
		}

		[Export("X")]
		public double X
		{
			get { return fX; }
			set { this.SetProperty(ref fX, value); }
		}

		[Export("Y")]
		public double Y
		{
			get { return fY; }
			set { this.SetProperty(ref fY, value); }
		}

		public static implicit operator NSPoint2D(Point2D p)
		{
			return new NSPoint2D(p.X, p.Y);
		}

		public static implicit operator Point2D(NSPoint2D p)
		{
			return new Point2D(p.X, p.Y);
		}
	}
}
