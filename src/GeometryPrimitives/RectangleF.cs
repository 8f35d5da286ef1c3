namespace GeometryPrimitives;

/// <summary>
/// Rectangle with float coordinates: left-top corner and size.
/// </summary>
public struct RectangleF
{
    /// <summary>
    /// Values are stored as given; nothing checks for negative sizes.
    /// </summary>
    public RectangleF(float x, float y, float width, float height) {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public float X { get; set; }

    public float Y { get; set; }

    public float Width { get; set; }

    public float Height { get; set; }
}
