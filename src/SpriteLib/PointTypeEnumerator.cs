using System.Collections.Generic;
using System.Linq;

namespace SpriteLib
{
    /// <summary>
    /// The point groups of each kind of sprite position, in the order of <see cref="PointType"/>.
    /// </summary>
    public static class PointTypeEnumerator
    {
        public static IEnumerable<PointType> FaceTypes { get; } = TypesOf(FacePointEnumerator.FacePoints);
        public static IEnumerable<PointType> SkeletonTypes { get; } = TypesOf(FacePointEnumerator.SkeletonPoints);
        public static IEnumerable<PointType> AnimalFaceTypes { get; } = TypesOf(FacePointEnumerator.AnimalFacePoints);
        public static IEnumerable<PointType> TattooTypes { get; } = TypesOf(FacePointEnumerator.Tattoo);

        /// <summary>
        /// Each group appears once, ordered by its numeric PointType value, not by where its first
        /// point falls. A point in the range without a group makes type initialisation throw.
        /// </summary>
        private static IReadOnlyList<PointType> TypesOf(IEnumerable<FacePoint> points)
        {
            return points.Select(p => p.GetPointType()).Distinct().OrderBy(t => t).ToList();
        }
    }
}
