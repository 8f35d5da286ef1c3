/*
 * Supplies a ratio strategy that gives the automatic ratio for every user image.
 */
using PhotoTestTool2.TemplateExport.Ratio;

namespace PhotoTestTool2.TemplateExport
{
    public class AutoRatioStrategy : IRatioStrategy
    {
        public Ratio.Ratio GetRatio(TemplateUserImageInfo userImage)
        {
            return Ratio.Ratio.Auto;
        }
    }
}
