namespace GeometryPrimitives;

/// <summary>
/// Linear transformation of the plane, for row vectors: (x, y) * M = (x*M11 + y*M21, x*M12 + y*M22).
/// </summary>
public struct MatrixD
{
    public double M11 { get; set; }

    public double M12 { get; set; }

    public double M21 { get; set; }

    public double M22 { get; set; }

    /// <summary>
    /// default(MatrixD) is all zeros; this sets just the diagonal.
    /// </summary>
    public static MatrixD Identity => new() { M11 = 1, M22 = 1 };

    /// <summary>
    /// Appends a rotation by <paramref name="angle"/> degrees (clockwise with y pointing down).
    /// </summary>
    public void Rotate(double angle) {
        // The new matrix is M times the rotation, so the rotation applies after the existing
        // transform.
        double rad = angle * Math.PI / 180;
        double cos = Math.Cos(rad);
        double sin = Math.Sin(rad);
        (M11, M12, M21, M22) = (M11 * cos - M12 * sin, M11 * sin + M12 * cos,
                                M21 * cos - M22 * sin, M21 * sin + M22 * cos);
    }
}
