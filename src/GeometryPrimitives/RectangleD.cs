namespace GeometryPrimitives;

/// <summary>
/// Axis-aligned rectangle with double coordinates: left-top corner and size (y grows downwards).
/// </summary>
public struct RectangleD
{
    /// <summary>
    /// Values are stored as given; a negative width or height is not normalized here.
    /// </summary>
    public RectangleD(double x, double y, double width, double height) {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    /// <summary>
    /// The rectangle spanned by two opposite corners, in any order.
    /// </summary>
    public RectangleD(Point2D corner1, Point2D corner2)
        : this(Math.Min(corner1.X, corner2.X), Math.Min(corner1.Y, corner2.Y),
               Math.Abs(corner2.X - corner1.X), Math.Abs(corner2.Y - corner1.Y)) {
    }

    public double X { get; set; }

    public double Y { get; set; }

    public double Width { get; set; }

    public double Height { get; set; }

    public double Left => X;

    public double Top => Y;

    /// <summary>
    /// Derived, not stored: X 2 with Width 3 gives Right 5, and changing Width moves it.
    /// </summary>
    public double Right => X + Width;

    public double Bottom => Y + Height;

    public Point2D TopLeft => new(Left, Top);

    public Point2D TopRight => new(Right, Top);

    public Point2D BottomRight => new(Right, Bottom);

    public Point2D BottomLeft => new(Left, Bottom);

    /// <summary>
    /// Whether <paramref name="rect"/> lies inside this rectangle; shared edges count as inside.
    /// </summary>
    public bool Contains(RectangleD rect) =>
        rect.Left >= Left && rect.Top >= Top && rect.Right <= Right && rect.Bottom <= Bottom;
}
