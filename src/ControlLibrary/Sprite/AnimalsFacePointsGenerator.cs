/*
 * Supplies a fixed set of animal face landmarks that is built once per process and shared by every
 * instance. Each point is written in source pixel coordinates and then divided by 626 and 501 to
 * become a fraction between 0 and 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;

using SpriteLib;

namespace ControlLibrary.Sprite
{
    public class AnimalsFacePointsGenerator : IFacePointsGenerator
    {
        private static readonly Lazy<IReadOnlyList<FacePointInfo>> facePoints = new Lazy<IReadOnlyList<FacePointInfo>>(() => CreateFacePoints(), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// The projection keeps each id and scales only x and y, so the nose at (313, 405) becomes
        /// (0.5, about 0.808).
        /// </summary>
        private static List<FacePointInfo> CreateFacePoints() => new List<FacePointInfo>
        {
            new FacePointInfo(SpriteLib.FacePoint.AnimalL1,226, 270),
            new FacePointInfo(SpriteLib.FacePoint.AnimalR1,400, 270),
            new FacePointInfo(SpriteLib.FacePoint.Nose,313, 405),
            new FacePointInfo(SpriteLib.FacePoint.EarLTop,100,5),
            new FacePointInfo(SpriteLib.FacePoint.EarLBottom,244,108),
            new FacePointInfo(SpriteLib.FacePoint.EarRBottom,382,108),
            new FacePointInfo(SpriteLib.FacePoint.EarRTop,526,5)
        }.Select(p => new FacePointInfo(p.id, p.x/626.0, p.y/501.0)).ToList();

        public IReadOnlyList<FacePointInfo> FacePoints => facePoints.Value;

        public IEnumerable<PointType> PointTypes
            => PointTypeEnumerator.AnimalFaceTypes;

        public IEnumerable<FacePoint> PointsIds
            => FacePointEnumerator.AnimalFacePoints;

        /// <summary>
        /// Reported as 627 by 501 multiplied by 1000, that is 627000 by 501000.
        /// </summary>
        public Size PointsAreaSize { get; } = new Size(627, 501)*1000;
    }
}
