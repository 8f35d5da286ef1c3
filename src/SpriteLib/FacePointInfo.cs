using System.Diagnostics;

namespace SpriteLib
{
    /// <summary>
    /// A face point of a generator: its id, its group and its position relative to the points' area.
    /// </summary>
    [DebuggerDisplay("{id} ({x}, {y})")]
    public struct FacePointInfo
    {
        public FacePoint id;
        public PointType type;
        public double x;
        public double y;

        public FacePointInfo(FacePoint id, double x, double y)
        {
            this.id = id;
            // The group is looked up once, here. An id whose enum field has no FacePointType
            // attribute throws ArgumentException.
            this.type = id.GetPointType();
            this.x = x;
            this.y = y;
        }
    }
}
