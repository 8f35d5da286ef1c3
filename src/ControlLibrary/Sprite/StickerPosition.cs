/*
 * Pairs a list of selected FacePoint ids with a Point, as a mutable object with public setters.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public class StickerPosition
    {
        public List<FacePoint> SelectedPoints { get; set; }
        public Point AimPosition { get; set; }

        /// <summary>
        /// ToList copies the sequence, so later changes to the caller's collection do not reach
        /// SelectedPoints. A null sequence throws ArgumentNullException.
        /// </summary>
        public StickerPosition(IEnumerable<FacePoint> selectedPoints, Point aimPosition)
        {
            this.SelectedPoints = selectedPoints.ToList();
            this.AimPosition = aimPosition;
        }

        /// <summary>
        /// Leaves SelectedPoints null and AimPosition at its default of (0, 0) until they are set.
        /// </summary>
        public StickerPosition()
        {
        }
    }
}
