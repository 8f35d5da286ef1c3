namespace GeometryPrimitives;

/// <summary>
/// Point on a plane with double coordinates (pixels or relative 0..1 coordinates of a document).
/// </summary>
public struct Point2D
{
    public Point2D(double x, double y) {
        X = x;
        Y = y;
    }

    public double X { get; set; }

    public double Y { get; set; }

    /// <summary>
    /// Distance from the origin; for a difference of two points, the distance between them.
    /// </summary>
    public double Length => Math.Sqrt(X * X + Y * Y);

    /// <summary>
    /// Example: (4, 6) - (1, 2) = (3, 4), whose Length is 5.
    /// </summary>
    public static Point2D operator -(Point2D a, Point2D b) => new(a.X - b.X, a.Y - b.Y);
}
