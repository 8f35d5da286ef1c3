using System.Collections.Generic;
using System.Linq;
using GeometryPrimitives;

namespace SpriteLib
{
    public static class SpriteGeometry
    {
        /// <summary>
        /// Two sprite positions are the same when they hold the same face points, whatever their weights.
        /// </summary>
        public static bool CompareIgnoringWeights(IEnumerable<PositionPoint> first, IEnumerable<PositionPoint> second)
        {
            // Two nulls compare equal, while null against a non-null position does not.
            if (first == null || second == null)
            {
                return ReferenceEquals(first, second);
            }

            // Sorting makes point order irrelevant, but repeats still count, so a point listed
            // twice differs from once.
            return first.Select(p => p.facePoint).OrderBy(p => p)
                .SequenceEqual(second.Select(p => p.facePoint).OrderBy(p => p));
        }

        public static double DistanceTo(Point2D from, Point2D to)
        {
            return (to - from).Length;
        }
    }
}
