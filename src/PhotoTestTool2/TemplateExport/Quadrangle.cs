using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using GeometryPrimitives;
using PhotoTestTool2.Properties;

namespace PhotoTestTool2.TemplateExport;

/// <summary>
/// Corners run top-left, top-right, bottom-right, bottom-left; ToPath, ToPath2 and FromPath all
/// keep this order.
/// </summary>
[DataContract]
public class Quadrangle {
    [DataMember]
    public readonly Point2D TopLeft;
    [DataMember]
    public readonly Point2D TopRight;
    [DataMember]
    public readonly Point2D BottomRight;
    [DataMember]
    public readonly Point2D BottomLeft;
    
    public Quadrangle(Point2D topLeft, Point2D topRight, Point2D bottomRight, Point2D bottomLeft) {
        TopLeft = topLeft;
        TopRight = topRight;
        BottomRight = bottomRight;
        BottomLeft = bottomLeft;
    }

    public List<Point2D> ToPath()
        => [TopLeft, TopRight, BottomRight, BottomLeft];
    
    public List<VectorD> ToPath2()
        => [
            new(TopLeft.X, TopLeft.Y), new(TopRight.X, TopRight.Y),
            new(BottomRight.X, BottomRight.Y), new(BottomLeft.X, BottomLeft.Y)
        ];

    /// <remarks>Since we're working with a quadrangle known to be the result of applying an
    /// orthogonality-preserving transformation on a rectangle (True whether texture quadrangle
    /// is calculated using perspective transformation on a distorted quadrangle or is a simple
    /// rectangle based on the AF parameters), basing the quadrangle's size on a single edge
    /// length is quite enough to approximate the original rectangle.</remarks>
    public SizeD Size => new((TopRight - TopLeft).Length, (BottomLeft - TopLeft).Length);

    /// <summary>
    /// Math.Round rounds halves to even by default: a width of 2.5 gives 2 and 3.5 gives 4.
    /// </summary>
    public Size IntegerSize {
        get {
            var doubleSize = Size;
            return new((int)Math.Round(doubleSize.Width), (int)Math.Round(doubleSize.Height));
        }
    }

    public override bool Equals(object? obj) {
        if (ReferenceEquals(this, obj)) {
            return true;
        }
        
        // Comparing exact types means a subclass instance never equals a plain Quadrangle.
        if (obj is null || obj.GetType() != GetType()) {
            return false;
        }
        
        var other = (Quadrangle)obj;
        return TopLeft.Equals(other.TopLeft)
               && TopRight.Equals(other.TopRight)
               && BottomLeft.Equals(other.BottomLeft)
               && BottomRight.Equals(other.BottomRight);
    }
    
    /// <summary>
    /// Each corner gets its own weight, so swapped corners usually hash differently; int overflow
    /// wraps silently in the default unchecked context.
    /// </summary>
    public override int GetHashCode() {
        var hash = TopLeft.GetHashCode();
        var hash2 = TopRight.GetHashCode();
        var hash3 = BottomLeft.GetHashCode();
        var hash4 = BottomRight.GetHashCode();
        return hash + 17 * hash2 + 37 * hash3 + 53 * hash4;
    }

    /// <summary>
    /// Expects the same corner order that ToPath produces.
    /// </summary>
    public static Quadrangle FromPath(List<Point2D> path) {
        if (path.Count != 4) {
            throw new ArgumentException(StringResources.QuadrangleEx4PointsExpected, nameof(path));
        }
        return new(path[0], path[1], path[2], path[3]);
    }
}
