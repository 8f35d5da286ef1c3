namespace GeometryPrimitives;

/// <summary>
/// Displacement on a plane with double coordinates.
/// </summary>
public struct VectorD
{
    public VectorD(double x, double y) {
        X = x;
        Y = y;
    }

    public double X { get; set; }

    public double Y { get; set; }

    /// <summary>
    /// Example: (3, 4) has length 5.
    /// </summary>
    public double Length => Math.Sqrt(X * X + Y * Y);

    /// <summary>
    /// Makes this vector of unit length, keeping its direction.
    /// </summary>
    public void Normalize() {
        // (3, 4) becomes (0.6, 0.8); a zero vector divides by zero and both components become NaN.
        double length = Length;
        X /= length;
        Y /= length;
    }

    public static VectorD operator +(VectorD a, VectorD b) => new(a.X + b.X, a.Y + b.Y);

    public static VectorD operator -(VectorD a, VectorD b) => new(a.X - b.X, a.Y - b.Y);

    public static VectorD operator -(VectorD v) => new(-v.X, -v.Y);

    public static VectorD operator *(double k, VectorD v) => new(k * v.X, k * v.Y);

    /// <summary>
    /// Same as k * v, so the scalar can stand on either side.
    /// </summary>
    public static VectorD operator *(VectorD v, double k) => new(k * v.X, k * v.Y);

    /// <summary>
    /// Dot product.
    /// </summary>
    public static double operator *(VectorD a, VectorD b) => a.X * b.X + a.Y * b.Y;

    /// <summary>
    /// The vector transformed by the matrix (a vector has no position: offsets do not apply).
    /// </summary>
    public static VectorD operator *(VectorD v, MatrixD m) => new(v.X * m.M11 + v.Y * m.M21, v.X * m.M12 + v.Y * m.M22);
}
