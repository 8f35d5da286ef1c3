/*
 * Maps each face point type to the NSColor used to draw it on macOS. Eight types have their own
 * RGB values. NoseLowestPoint, CenterIris, EyelashLowestPoint and LipBoundaryTopPoint call the
 * method again to reuse the color of a related type. Any other type throws. The FacePoint overload
 * reads the point's type and sends it through the same switch.
 */
using System;
using AppKit;
using SpriteLib;

namespace TestToolMac.PositionEditors.Internals;

public static class FacePointsColorProviderMac
{
	public static NSColor ColorByFacePointType(SpriteLib.PointType type)
	{
		switch (type)
		{
			case PointType.RoundPoint:
				return NSColor.FromCalibratedRgb(102, 102, 102);
			case PointType.MouthPoint:
				return NSColor.FromCalibratedRgb(0, 153, 0);
			case PointType.NosePoint:
				return NSColor.FromCalibratedRgb(141, 4, 186);
			case PointType.UnknownPoint:
				return NSColor.FromCalibratedRgb(210, 4, 4);
			case PointType.BrowsMedialLowestPoint:
				return NSColor.FromCalibratedRgb(0, 153, 255);
			case PointType.EyeLowestPoint:
				return NSColor.FromCalibratedRgb(255, 51, 204);
			case PointType.FinalBoundaryTopPoint:
				return NSColor.FromCalibratedRgb(255, 182, 193);
			case PointType.FinalBoundaryBottom:
				return NSColor.FromCalibratedRgb(251, 190, 4);
			// Each of these cases returns the color of the named type, so changing that type's
			// color changes this one as well.
			case PointType.NoseLowestPoint:
				return FacePointsColorProviderMac.ColorByFacePointType(SpriteLib.PointType.NosePoint);
			case PointType.CenterIris:
				return FacePointsColorProviderMac.ColorByFacePointType(SpriteLib.PointType.UnknownPoint);
			case PointType.EyelashLowestPoint:
				return FacePointsColorProviderMac.ColorByFacePointType(SpriteLib.PointType.EyeLowestPoint);
			case PointType.LipBoundaryTopPoint:
				return FacePointsColorProviderMac.ColorByFacePointType(SpriteLib.PointType.FinalBoundaryTopPoint);
			// Unlisted point types fail loudly instead of falling back to a default color.
			default:
				throw new ArgumentException($"Unknown type: {type}", nameof(type));
		}
	}

	/// <summary>
	/// Gets the type through GetPointType, so both overloads return the same color for a given
	/// type.
	/// </summary>
	public static NSColor ColorByFacePointType(SpriteLib.FacePoint point)
	{
		return ColorByFacePointType(point.GetPointType());
	}
}
