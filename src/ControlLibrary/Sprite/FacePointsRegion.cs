/*
 * Maps between relative face coordinates and pixel positions in a rectangle. Each relative value
 * is scaled by the width or height and then shifted by the offset, and ToRelative undoes that
 * step.
 */
using System;
using System.Drawing;

namespace ControlLibrary.Sprite
{
    public struct FacePointsRegion
    {
        public readonly double width;
        public readonly double height;

        public readonly double offsetX;
        public readonly double offsetY;

        public FacePointsRegion(double width, double height, double offsetX, double offsetY)
        {
            this.width = width;
            this.height = height;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        /// <summary>
        /// With width 200 and offsetX 10, x = 0.5 gives 110; midpoints round away from zero, so 2.5
        /// becomes 3 and -2.5 becomes -3.
        /// </summary>
        public Point FromRelative(double x, double y) => new Point(
            (int)Math.Round(x * width + offsetX, MidpointRounding.AwayFromZero),
            (int)Math.Round(y * height + offsetY, MidpointRounding.AwayFromZero)
        );

        public Point FromRelative(GeometryPrimitives.Point2D p) => FromRelative(p.X, p.Y);

        /// <summary>
        /// A zero width or height divides a double by zero, which yields infinity or NaN rather
        /// than an exception.
        /// </summary>
        public GeometryPrimitives.Point2D ToRelative(double x, double y) => new GeometryPrimitives.Point2D((x - offsetX)/width, (y-offsetY)/height);

        public GeometryPrimitives.Point2D ToRelative(GeometryPrimitives.Point2D p) => ToRelative(p.X, p.Y);
    }
}
