/*
 * Returns the divisor for spreading space under an alignment: 2 for Center, otherwise 1.
 */
using System.Runtime.InteropServices;

namespace TestToolMac.CustomUI
{
    public static class LayoutAlignmentExtensions
    {
        public static NFloat DistributionDivisionFactor(this LayoutAlignment self)
        {
            return self == LayoutAlignment.Center ? 2 : 1;
        }
    }
}
