/*
 * Maps each point group to the fixed RGB colour it is drawn in, or maps a face point through its
 * group. Eight groups have colours of their own, and four borrow another group's colour by calling
 * the method again.
 */
using System;
using System.Drawing;

namespace SpriteLib
{
    /// <summary>
    /// The colour a face point is drawn in on previews, by the group of the face it belongs to: the same
    /// colours as the position editors' points (FacePointsColorProviderMac).
    /// </summary>
    public static class FacePointsColorProvider
    {
        public static Color ColorByFacePointType(PointType type)
        {
            // Any PointType value without a case here throws ArgumentException, so a group needs a
            // case before its points can be previewed.
            switch (type)
            {
                case PointType.RoundPoint:
                    return Color.FromArgb(102, 102, 102);
                case PointType.MouthPoint:
                    return Color.FromArgb(0, 153, 0);
                case PointType.NosePoint:
                    return Color.FromArgb(141, 4, 186);
                case PointType.UnknownPoint:
                    return Color.FromArgb(210, 4, 4);
                case PointType.BrowsMedialLowestPoint:
                    return Color.FromArgb(0, 153, 255);
                case PointType.EyeLowestPoint:
                    return Color.FromArgb(255, 51, 204);
                case PointType.FinalBoundaryTopPoint:
                    return Color.FromArgb(255, 182, 193);
                case PointType.FinalBoundaryBottom:
                    return Color.FromArgb(251, 190, 4);
                // These four recurse once into a case above. For example, NoseLowestPoint gives
                // NosePoint's (141, 4, 186), so changing a base colour also changes every group
                // that borrows it.
                case PointType.NoseLowestPoint:
                    return ColorByFacePointType(PointType.NosePoint);
                case PointType.CenterIris:
                    return ColorByFacePointType(PointType.UnknownPoint);
                case PointType.EyelashLowestPoint:
                    return ColorByFacePointType(PointType.EyeLowestPoint);
                case PointType.LipBoundaryTopPoint:
                    return ColorByFacePointType(PointType.FinalBoundaryTopPoint);
                default:
                    throw new ArgumentException($"Unknown type: {type}", nameof(type));
            }
        }

        /// <summary>
        /// Goes through GetPointType, so a point with no group throws there before any colour is
        /// chosen.
        /// </summary>
        public static Color ColorByFacePointType(FacePoint point)
        {
            return ColorByFacePointType(point.GetPointType());
        }
    }
}
