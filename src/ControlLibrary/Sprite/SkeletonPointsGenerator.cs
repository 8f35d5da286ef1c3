/*
 * Supplies a fixed table of skeleton points, each with two numeric coordinates, built lazily once
 * and shared by all instances through a static field. PointsIds and PointTypes come from
 * enumerator sets outside this table, so only FacePoints reflects edits to the list below.
 * PointsAreaSize is a fixed value set on each instance.
 */
using SpriteLib;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ControlLibrary.Sprite
{
    public class SkeletonPointsGenerator : IFacePointsGenerator
    {
        #region Implementation of IFacePointsGenerator
        /// <summary>
        /// ExecutionAndPublication makes CreateFacePoints run once, even when several threads read
        /// FacePoints for the first time at once. The lambda has the same effect as passing the
        /// method group.
        /// </summary>
        private static readonly Lazy<IReadOnlyList<FacePointInfo>> facePoints = new Lazy<IReadOnlyList<FacePointInfo>>(() => CreateFacePoints(),
            System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private static IReadOnlyList<FacePointInfo> CreateFacePoints()
        {
            // All coordinates lie between 0 and 1. Each right-named point has a first value below
            // 0.5, and its left-named partner mirrors it above 0.5 with an equal second value. For
            // example, pos_skeleton_right_shoulder has 0.23 and pos_skeleton_left_shoulder has
            // 0.77, which add to 1. pos_skeleton_head_checker_top and pos_skeleton_neck sit on
            // 0.5.
            return new List<FacePointInfo>
            {
                new FacePointInfo(FacePoint.pos_skeleton_head_checker_top, 0.5, 0.08403361588716507),
                new FacePointInfo(FacePoint.pos_skeleton_neck, 0.5, 0.18319328129291534),
                new FacePointInfo(FacePoint.pos_skeleton_right_shoulder_checker, 0.40166667103767395, 0.18319328129291534),
                new FacePointInfo(FacePoint.pos_skeleton_right_shoulder, 0.23000000417232513, 0.20000000298023224),
                new FacePointInfo(FacePoint.pos_skeleton_right_shoulder_checker_bottom, 0.05166666582226753, 0.20000000298023224),
                new FacePointInfo(FacePoint.pos_skeleton_left_shoulder_checker, 0.5983333587646484, 0.18319328129291534),
                new FacePointInfo(FacePoint.pos_skeleton_left_shoulder, 0.7699999809265137, 0.20000000298023224),
                new FacePointInfo(FacePoint.pos_skeleton_left_shoulder_checker_bottom, 0.9483333230018616, 0.20000000298023224),
                new FacePointInfo(FacePoint.pos_skeleton_spine, 0.4516666531562805, 0.48067227005958557),
                new FacePointInfo(FacePoint.pos_skeleton_feet_checker_right, 0.45500001311302185, 0.7226890921592712),
                new FacePointInfo(FacePoint.pos_skeleton_right_feet_checker, 0.4716666638851166, 0.9697479009628296),
                new FacePointInfo(FacePoint.pos_skeleton_pelvis_up, 0.5483333468437195, 0.48067227005958557),
                new FacePointInfo(FacePoint.pos_skeleton_feet_checker_left, 0.5450000166893005, 0.7226890921592712),
                new FacePointInfo(FacePoint.pos_skeleton_left_feet_checker, 0.528333306312561, 0.9697479009628296),
                new FacePointInfo(FacePoint.pos_skeleton_head_checker_right, 0.4833333194255829, 0.06890756636857986),
                new FacePointInfo(FacePoint.pos_skeleton_head_checker_left, 0.5166666507720947, 0.06890756636857986),
                new FacePointInfo(FacePoint.pos_skeleton_head_checker, 0.45500001311302185, 0.07226891070604324),
                new FacePointInfo(FacePoint.pos_skeleton_head, 0.5450000166893005, 0.07226891070604324),
            };
        }

        /// <summary>
        /// Returns the same shared list on every call and from every instance.
        /// </summary>
        public IReadOnlyList<FacePointInfo> FacePoints => facePoints.Value;
        public IEnumerable<PointType> PointTypes => PointTypeEnumerator.SkeletonTypes;
        /// <summary>
        /// Not derived from the table above, so its contents and order are not tied to FacePoints;
        /// adding a row to the table does not add that id here.
        /// </summary>
        public IEnumerable<FacePoint> PointsIds => FacePointEnumerator.SkeletonPoints;

        /// <summary>
        /// Initialised once per instance, unlike the static size field in
        /// RefinedFacePointsGenerator, though the value is the same for every instance.
        /// </summary>
        public Size PointsAreaSize { get; } = new Size(595000, 600000);
        #endregion
    }
}
