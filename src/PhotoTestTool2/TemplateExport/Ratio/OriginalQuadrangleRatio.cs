/*
 * Derives a ratio from the image region's original quadrangle as the first side's length over the
 * second's, e.g. sides 300 and 200 give 1.5.
 */
using GeometryPrimitives;

namespace PhotoTestTool2.TemplateExport.Ratio
{
    public class OriginalQuadrangleRatio : IRatioStrategy
    {
        public Ratio GetRatio(TemplateUserImageInfo userImage)
        {
            var quadrangle = PhotoUtils.GetOriginalQuadrangle(userImage.Region);

            var cathetus1Length = quadrangle[0].DistanceTo(quadrangle[1]);
            var cathetus2Length = quadrangle[1].DistanceTo(quadrangle[2]);
            // A first side of zero length gives 0, which makes the Ratio constructor throw.
            return new Ratio(cathetus1Length / cathetus2Length);
        }
    }
}
