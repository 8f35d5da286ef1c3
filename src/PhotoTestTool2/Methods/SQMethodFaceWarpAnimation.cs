using PhotoTestTool2.Methods.Reflection;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Animates the face by warping it frame by frame; the warp images it reads are files of the
    /// template, listed in <see cref="UsedPaths"/> for the compiler to ship.
    /// </summary>
    [Method(MethodName)]
    public class SQMethodFaceWarpAnimation : SQMethodBase
    {
        public const string MethodName = "face_warp_animation";

        public List<string> UsedPaths { get; } = new List<string>();

        public override SQMethodFaceWarpAnimation Clone()
        {
            var result = (SQMethodFaceWarpAnimation)base.Clone();
            // UsedPaths has no setter, so the paths are appended to the clone's list instead of
            // assigned.
            result.UsedPaths.AddRange(UsedPaths);
            return result;
        }
    }
}
