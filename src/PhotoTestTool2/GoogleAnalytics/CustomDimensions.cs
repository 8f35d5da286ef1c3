/*
 * Holds index 1 for a hit-scoped analytics custom dimension named Tag.
 */
namespace PhotoTestTool2.GoogleAnalytics;

internal static class CustomDimensionIndex
{
    public static class HitScope
    {
        public const int Tag = 1;
    }
}
