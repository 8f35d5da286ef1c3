/*
 * Contract for checking a set of position points, returning face points, and for computing a mass
 * center of a position as a Point2D.
 */
using System.Collections.Generic;
using GeometryPrimitives;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public interface ISpritePositionValidator
    {
        IEnumerable<FacePoint> ValidatePosition(IEnumerable<PositionPoint> position);

        Point2D GetMassCenter(IEnumerable<PositionPoint> pos);
    }
}
