/*
 * Contract for a source of named face points: the point list, the size of the area they lie in,
 * the point types offered and the ids of all points.
 */
using System.Collections.Generic;
using System.Drawing;
using GeometryPrimitives;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public interface IFacePointsGenerator
    {
        IReadOnlyList<FacePointInfo> FacePoints { get; }
        Size PointsAreaSize { get; }

        IEnumerable<PointType> PointTypes { get; }
        IEnumerable<FacePoint> PointsIds { get; }
    }
}
