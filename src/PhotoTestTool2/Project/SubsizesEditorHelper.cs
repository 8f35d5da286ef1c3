/*
 * Builds a default list of image subsizes from a minimum dimension, and opens the help page for
 * the subsizes editor.
 */
using System.Collections.Generic;
using SysLib;

namespace PhotoTestTool2.Project
{
    public static class SubsizesEditorHelper
    {
        public const int SubsizeLimit = 5;

        #region Defaults generation

        private const int MinSubsize = 600;

        public static IEnumerable<int> MakeDefaults(int minDim)
        {
            List<int> subsizes = new List<int>();

            // Halves minDim repeatedly while the result stays at or above 600, keeping at most
            // SubsizeLimit - 2 = 3 values; minDim 5000 gives 2500, 1250, 625.
            for (int size = minDim / 2, i = 0; size >= MinSubsize && i < (SubsizeLimit - 2); ++i, size /= 2)
                subsizes.Add(size);

            // When the first half is already below 600 (minDim 1000 gives 500), that single half
            // is still returned so the list is never empty.
            if (subsizes.Count == 0)
                subsizes.Add(minDim / 2);

            return subsizes;
        }

        #endregion Defaults generation

        #region Other methods

        public static void OpenHelpLink()
        {
            SystemUtils.OpenHyperlink(Properties.StringResources.SubsizesEditorHelpLink);
        }

        #endregion Other methods
    }
}
