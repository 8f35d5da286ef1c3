using GeometryPrimitives;
using Xunit;

namespace TestToolMac.Tests;

// Geometry that template parsing and export rest on (GeometryPrimitives).
public class GeometryRulesTests
{
    // A layer's bounds from Photoshop (left, top, right, bottom) checked against the canvas (PhotoUtils.IsRectContainedInCanvas).
    [Theory]
    [InlineData(10, 20, 110, 70, true)]
    [InlineData(0, 0, 200, 100, true)]      // the whole canvas: shared edges count as inside
    [InlineData(150, 20, 200.5, 70, false)] // sticks out on the right
    [InlineData(-1, 20, 50, 70, false)]
    [InlineData(110, 70, 10, 20, true)]     // corners given in the other order
    public void RectangleFromBounds_ContainedInCanvas(double left, double top, double right, double bottom, bool expected) {
        var canvas = new RectangleD(new Point2D(0, 0), new Point2D(200, 100));
        Assert.Equal(expected, canvas.Contains(new RectangleD(new Point2D(left, top), new Point2D(right, bottom))));
    }

    // PhotoUtils.GetOriginalQuadrangle projects the half-diagonals onto unit vectors: u * a * a.
    [Fact]
    public void VectorProjectionOntoNormalizedAxis() {
        var u = new VectorD(3, 4);
        var axis = new VectorD(0, 2);
        axis.Normalize();

        VectorD projection = u * axis * axis;

        Assert.Equal(1, axis.Length, 12);
        Assert.Equal(0, projection.X, 12);
        Assert.Equal(4, projection.Y, 12);
        Assert.Equal(5, (new Point2D(4, 5) - new Point2D(1, 1)).Length, 12); // Quadrangle.Size: edge lengths
    }
}
