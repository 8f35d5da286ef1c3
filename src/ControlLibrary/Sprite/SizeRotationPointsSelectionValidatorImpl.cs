/*
 * Limits which points can be paired with a selection for size or rotation, using one boolean
 * matrix per panel type whose rows and columns are offsets from startPoint. With nothing selected
 * it offers every point in allPoints. With one point selected, that point's row lists the allowed
 * partners. With two selected, the selection is returned as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    internal class SizeRotationPointsSelectionValidatorImpl
    {
        private readonly IReadOnlyCollection<FacePoint> allPoints;
        private readonly bool[,] allowedPointsSizeBase;
        private readonly bool[,] allowedPointsRotation;
        private readonly FacePoint startPoint;

        public SizeRotationPointsSelectionValidatorImpl(IReadOnlyCollection<FacePoint> allPoints,
            bool[,] allowedPointsSizeBase, bool[,] allowedPointsRotation,
            FacePoint startPoint)
        {
            this.allPoints = allPoints;
            this.allowedPointsSizeBase = allowedPointsSizeBase;
            this.allowedPointsRotation = allowedPointsRotation;
            this.startPoint = startPoint;
        }

        public List<FacePoint> ValidateSizeRotationPointSelection(List<FacePoint> selectedPoints, PanelType type)
        {
            bool[,] allowedPoints;
            switch (type)
            {
                case PanelType.Size:
                    allowedPoints = allowedPointsSizeBase;
                    break;
                case PanelType.Rotation:
                    allowedPoints = allowedPointsRotation;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
            List<FacePoint> resultPoints;
            if (selectedPoints.Count == 0)
            {
                resultPoints = allPoints.ToList();
            }
            else if (selectedPoints.Count == 1)
            {
                // Rows and columns are offsets from startPoint, so the points covered must have
                // consecutive enum values starting at startPoint. Example: if startPoint's value
                // is 100 and the selected point's value is 103, row 3 is read, and a true at [3,
                // 5] adds the point whose value is 105. A point outside the matrix range throws
                // IndexOutOfRangeException.
                var selectedIndex = (int)selectedPoints[0] - (int)startPoint;
                resultPoints = new List<FacePoint>();
                // The loop bound comes from the first dimension, and the same bound is used as the
                // column count for each row.
                for (var i = 0; i < allowedPoints.GetLength(0); i++)
                {
                    if (allowedPoints[selectedIndex, i])
                    {
                        resultPoints.Add((FacePoint)((int)startPoint + i));
                    }
                }
            }
            else if (selectedPoints.Count == 2)
            {
                // Unlike the zero-selection branch, which copies allPoints, this returns the
                // caller's own list instance, so later changes to either list affect both.
                resultPoints = selectedPoints;
            }
            else
            {
                // Three or more selected points are rejected with an exception that carries no
                // message.
                throw new InvalidOperationException();
            }
            return resultPoints;
        }
    }
}
