namespace GeometryPrimitives;

/// <summary>
/// Size with double width and height.
/// </summary>
public struct SizeD
{
    /// <summary>
    /// Values are stored as given; nothing checks for negatives.
    /// </summary>
    public SizeD(double width, double height) {
        Width = width;
        Height = height;
    }

    public double Width { get; set; }

    public double Height { get; set; }
}
