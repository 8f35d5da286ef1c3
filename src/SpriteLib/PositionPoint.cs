/*
 * Pairs a FacePoint with a double weight; the debugger shows both.
 */
using System.Diagnostics;

namespace SpriteLib
{
    [DebuggerDisplay("FacePoint={facePoint}, w={weight}", Name = "PositionPoint")]
    public struct PositionPoint
    {
        public FacePoint facePoint;
        public double weight;
    }
}
