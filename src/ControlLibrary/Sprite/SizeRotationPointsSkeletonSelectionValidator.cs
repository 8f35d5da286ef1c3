using System.Collections.Generic;
using System.Linq;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    /// <summary>
    /// The size base and rotation pairs of the skeleton view: the first point is any skeleton point, the second
    /// any other skeleton point (a pair of one point gives no distance nor angle).
    /// </summary>
    public class SizeRotationPointsSkeletonSelectionValidator : ISpritePointsSelectionValidator
    {
        private readonly SizeRotationPointsSelectionValidatorImpl impl;

        public SizeRotationPointsSkeletonSelectionValidator()
        {
            var points = FacePointEnumerator.SkeletonPoints.ToList();
            var otherPoints = new bool[points.Count, points.Count];
            // The diagonal is false, so a point is never paired with itself; the same matrix
            // serves both size and rotation pairs.
            for (var i = 0; i < points.Count; i++)
                for (var j = 0; j < points.Count; j++)
                    otherPoints[i, j] = i != j;
            impl = new SizeRotationPointsSelectionValidatorImpl(points, otherPoints, otherPoints, points.Min());
        }

        public List<FacePoint> ValidateSizeRotationPointSelection(List<FacePoint> selectedPoints, PanelType panelType)
            => impl.ValidateSizeRotationPointSelection(selectedPoints, panelType);
    }
}
