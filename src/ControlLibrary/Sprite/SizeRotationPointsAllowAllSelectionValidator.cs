/*
 * Decides which points may be offered for a size or rotation choice, given what is already
 * selected. With none or one selected it offers every id from the injected generator, with two it
 * keeps the selection, and with more than two it throws. Unlike
 * SizeRotationPointsSelectionValidatorImpl, it needs no matrix: any single selection unlocks all
 * points, including the selected one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public class SizeRotationPointsAllowAllSelectionValidator : ISpritePointsSelectionValidator
    {
        private readonly IFacePointsGenerator pointsGenerator;

        public SizeRotationPointsAllowAllSelectionValidator(IFacePointsGenerator pointsGenerator)
        {
            this.pointsGenerator = pointsGenerator;
        }

        #region Implementation of ISpritePointsSelectionValidator

        /// <summary>
        /// panelType appears only in the exception message and never changes the result. Both
        /// successful branches end in ToList, so the caller always receives a new list, never its
        /// own selectedPoints or the generator's cached list. A null selectedPoints fails when
        /// Count is read.
        /// </summary>
        public List<FacePoint> ValidateSizeRotationPointSelection(List<FacePoint> selectedPoints, PanelType panelType)
        {
            IEnumerable<FacePoint> resultPoints;
            var selectedPointsCount = selectedPoints.Count;
            switch (selectedPointsCount)
            {
                case 0:
                case 1:
                    resultPoints = pointsGenerator.PointsIds;
                    break;
                case 2:
                    resultPoints = selectedPoints;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("selectedPoints", $"More then 2 ({selectedPoints.Count} actually) points selected for {panelType}. Invalid state");
            }
            return resultPoints.ToList();
        }

        #endregion
    }
}
