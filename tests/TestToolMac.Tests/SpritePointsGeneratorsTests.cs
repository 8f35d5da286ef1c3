using ControlLibrary.Sprite;
using SpriteLib;
using Xunit;

namespace TestToolMac.Tests;

// The point generators lay out the points that the face, sticker, skeleton, animal and tattoo
// position editors offer; a position names its points by these ids.
public class SpritePointsGeneratorsTests
{
    public static TheoryData<string> Generators => new() { "Face", "FaceWithoutCenters", "RefinedFace", "Skeleton", "AnimalsFace", "Tattoo" };

    /// <summary>
    /// Each name must be a static property of SpritePointsGenerators; any other name fails here
    /// with a null.
    /// </summary>
    private static IFacePointsGenerator Get(string name) =>
        (IFacePointsGenerator)typeof(SpritePointsGenerators).GetProperty(name)!.GetValue(null)!;

    [Theory]
    [MemberData(nameof(Generators))]
    public void EachPointIsDistinctListedInsideTheAreaAndOfAListedGroup(string name)
    {
        var generator = Get(name);
        var ids = generator.FacePoints.Select(p => p.id).ToList();

        // Ids must be unique because positions refer to points by id.
        Assert.Equal(ids.Count, ids.Distinct().Count());
        Assert.All(generator.FacePoints, p =>
        {
            Assert.Contains(p.id, generator.PointsIds);
            Assert.Contains(p.type, generator.PointTypes);
            // Coordinates are fractions of the area, 0 to 1 inclusive.
            Assert.InRange(p.x, 0, 1);
            Assert.InRange(p.y, 0, 1);
        });
    }

    [Fact]
    public void FaceWithoutCentersHidesOnlyTheEyeCentres()
    {
        var hidden = SpritePointsGenerators.Face.PointsIds.Except(SpritePointsGenerators.FaceWithoutCenters.PointsIds);

        // Except keeps Face's order, and Equal compares in order, so L1 must come before R1 in
        // Face.PointsIds.
        Assert.Equal(new[] { FacePoint.L1, FacePoint.R1 }, hidden);
    }
}
