/*
 * Exposes one shared instance of each points generator as static, get-only properties, created
 * during static initialisation and returned unchanged on every read.
 */
using ControlLibrary.Sprite.Tattoo;
using SpriteLib;

namespace ControlLibrary.Sprite
{
    public static class SpritePointsGenerators
    {
        /// <summary>
        /// Face and FaceWithoutCenters are the same generator type and differ only in the
        /// constructor argument.
        /// </summary>
        public static IFacePointsGenerator Face { get; } = new FacePointsGenerator(false);
        public static IFacePointsGenerator RefinedFace { get; } = new RefinedFacePointsGenerator();
        public static IFacePointsGenerator FaceWithoutCenters { get; } = new FacePointsGenerator(true);
        public static IFacePointsGenerator Skeleton { get; } = new SkeletonPointsGenerator();
        public static IFacePointsGenerator AnimalsFace { get; } = new AnimalsFacePointsGenerator();
        public static IFacePointsGenerator Tattoo { get; } = new TattooFacePointsGenerator();
    }
}
