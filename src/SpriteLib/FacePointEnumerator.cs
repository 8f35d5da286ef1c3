using System;
using System.Collections.Generic;
using System.Linq;

namespace SpriteLib
{
    /// <summary>
    /// The points of each kind of sprite position: face points are numbered from 0, skeleton points
    /// from 1000, animal face points from 2000 and refined (tattoo) face points from 3000.
    /// </summary>
    public static class FacePointEnumerator
    {
        /// <summary>
        /// Each list is built once, when the class is first used. The upper bound is exclusive, so
        /// InRange(0, 1000) covers the values 0 to 999.
        /// </summary>
        public static IEnumerable<FacePoint> FacePoints { get; } = InRange(0, 1000);
        public static IEnumerable<FacePoint> SkeletonPoints { get; } = InRange(1000, 2000);
        public static IEnumerable<FacePoint> AnimalFacePoints { get; } = InRange(2000, 3000);
        public static IEnumerable<FacePoint> Tattoo { get; } = InRange(3000, 4000);

        private static IReadOnlyList<FacePoint> InRange(int from, int to)
        {
            // Enum.GetValues returns one entry per member name, so aliases that share a number
            // would repeat a point. Distinct keeps each point once.
            return Enum.GetValues<FacePoint>()
                .Where(p => (int)p >= from && (int)p < to)
                .Distinct()
                .ToList();
        }
    }
}
