/*
 * Works out which input image ends up in each image slot of a template after the preprocess rules
 * copy, load and swap slots. One overload works on bare indexes, starting from the identity list.
 * The other pairs each slot with an input index and file name: it first pads the inputs to the
 * needed slot count following the lacking-images strategy, then applies the rules. Rules run in
 * list order, each seeing the effect of those before it, and within a rule copy comes before load
 * and load before swap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Core;
using PhotoTestTool2.TemplateExport.Xml;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    public static class InImageListSolver
    {
        /// <summary>
        /// Marks a slot filled by an explicit file from a Load rule, or a padding slot created when
        /// there are no inputs at all.
        /// </summary>
        public const int ImageIndexExternal = -1;
        /// <summary>
        /// Marks a padding slot chosen by the Shuffle strategy; the file name is still kept.
        /// </summary>
        public const int ImageIndexRandom = -2;

        public enum UnknownIndexesProcessingMode
        {
            Raw, AsCompiled
        }

        /// <summary>
        /// The list has one more entry than the largest index any rule names, or 1 entry with no
        /// rules. Copy takes the current value at CopyOrder, Load resets the slot to its own index,
        /// and then the swap runs. For example, the rules {Order 2, CopyOrder 0} then {Order 0 with
        /// Load} turn [0,1,2] into [0,1,0], and the list stays [0,1,0].
        /// </summary>
        public static IEnumerable<int> SolveInImageList(IReadOnlyList<InImage> preprocessRules)
        {
            var imageCount = 
                preprocessRules
                    .SelectMany(ExtractIndexes)
                    .Where(x => x != null)
                    .Select(x => x!.Value).DefaultIfEmpty(0).Max() + 1;
            var resolvedImageList = Enumerable.Range(0, imageCount).ToList();
            foreach (var rule in preprocessRules)
            {
                if (rule.CopyOrder.HasValue)
                {
                    resolvedImageList[rule.Order] = resolvedImageList[rule.CopyOrder.Value];
                }

                if (!string.IsNullOrEmpty(rule.Load))
                {
                    resolvedImageList[rule.Order] = rule.Order;
                }

                if (rule.SwapOrder.HasValue)
                {
                    resolvedImageList.Swap(rule.Order, rule.SwapOrder.Value);
                }
            }

            return resolvedImageList;
        }

        /// <summary>
        /// The slot count is the largest of: highest rule index + 1, the number of inputs, and, in
        /// AsCompiled mode, templateMaxImageIndex + 1. For example, 3 inputs, a rule on slot 4 and
        /// AsCompiled with max index 6 give 7 slots, so 4 padding entries are appended. Because the
        /// count covers every rule index, the rule loop below stays inside the list.
        /// </summary>
        public static System.Collections.Generic.List<(int index, string filename)> SolveInImageList(PreProcess preProcess, 
            IReadOnlyList<string> inputPhotos,
            int templateMaxImageIndex,
            UnknownIndexesProcessingMode unknownIndexesProcessingMode)
        {
            var preprocessRules = preProcess.Rules;
            var inputImagesCount = inputPhotos.Count;
            var imageCount =
                preprocessRules
                    .SelectMany(ExtractIndexes)
                    .Where(x => x != null)
                    .Select(x => x!.Value + 1)
                    .Concat(new[] { inputImagesCount, unknownIndexesProcessingMode == UnknownIndexesProcessingMode.AsCompiled ? templateMaxImageIndex + 1 : 0}).DefaultIfEmpty(0).Max();
            var inputFilesList = inputPhotos.Select((x, i) => (index: i, filename: x)).ToList();
            if (inputImagesCount < imageCount)
            {
                var strategy = preProcess.LackingImagesStrategy;
                var extraItemsCount = imageCount - inputImagesCount;
                List<(int, bool)> idAndBlurFromEnd = new System.Collections.Generic.List<(int, bool)>(extraItemsCount);
                // With zero or one input every strategy falls back to Empty. Empty repeats the
                // last input or, with no inputs, adds external entries with an empty file name.
                switch (inputImagesCount <= 1 ? LackingImageRandomizationMode.Empty : strategy)
                {
                    case LackingImageRandomizationMode.Empty:
                        for (int i = 0; i < extraItemsCount; i++)
                            idAndBlurFromEnd.Add((inputImagesCount - 1, false));
                        break;
                    // Cycles forward: 3 inputs and 5 missing slots give inputs 0,1,2,0,1.
                    case LackingImageRandomizationMode.LoopInOrder:
                    {
                        int j = 0;
                        for (int i = 0; i < extraItemsCount; i++)
                        {
                            idAndBlurFromEnd.Add((j, false));
                            j ++;
                            if (j == inputImagesCount)
                                j = 0;
                        }

                        break;
                    }
                    // Decrements before adding and wraps to inputImagesCount after reaching 0, so
                    // 3 inputs and 5 missing slots give 1,0,2,1,0.
                    case LackingImageRandomizationMode.LoopReverseOrder:
                    {
                        int j = inputImagesCount - 1;
                        for (int i = 0; i < extraItemsCount; i++)
                        {
                            j--;
                            idAndBlurFromEnd.Add((j, false));
                            if (j == 0)
                                j = inputImagesCount;
                        }

                        break;
                    }
                    // Appends whole rounds of all inputs, each reordered by Shuffle, then part of
                    // one more round. For example, 3 inputs and 7 missing slots give two rounds of
                    // 3 plus 1 entry. All these entries are flagged for ImageIndexRandom.
                    case LackingImageRandomizationMode.Shuffle:
                        var i3 = extraItemsCount / inputImagesCount;
                        var l2 = Enumerable.Range(0, inputImagesCount).ToList();
                        for (int i = 0; i < i3; i++)
                        {
                            l2 = l2.Shuffle().ToList();
                            idAndBlurFromEnd.AddRange(l2.Select(x => (x, true)));
                        }
                        var i4 = extraItemsCount - idAndBlurFromEnd.Count;
                        if (i4 != 0)
                        {
                            l2 = l2.Shuffle().ToList();
                            idAndBlurFromEnd.AddRange(l2.Take(i4).Select(x => (x, true)));
                        }

                        break;
                    default:
                        throw new ArgumentOutOfRangeException("lackingImagesStrategy", strategy, "Unsupported LackingImagesStrategy value");
                }
                foreach (var (fromEnd, blur) in idAndBlurFromEnd)
                {
                    // A padding entry copies the chosen input's original index and file name. When
                    // it is flagged, its index becomes ImageIndexRandom.
                    var line = fromEnd >= 0 ? inputFilesList[fromEnd] : (index: ImageIndexExternal, filename: string.Empty);
                    if (blur)
                    {
                        line = line with { index = ImageIndexRandom };
                    }
                    inputFilesList.Add(line);
                }
            }

            foreach (var rule in preprocessRules)
            {
                var order = rule.Order;
                if (rule.CopyOrder.HasValue)
                {
                    // Copies from the list as already changed by earlier rules.
                    inputFilesList[order] = (
                        inputFilesList[rule.CopyOrder.Value].index,
                        inputFilesList[rule.CopyOrder.Value].filename);
                }

                if (!string.IsNullOrEmpty(rule.Load))
                {
                    inputFilesList[order] = (ImageIndexExternal, rule.Load);
                }

                if (rule.SwapOrder.HasValue)
                {
                    (inputFilesList[order], inputFilesList[rule.SwapOrder.Value]) =
                        (inputFilesList[rule.SwapOrder.Value], inputFilesList[order]);
                }
            }

            // Raw mode leaves the template's max index out of the sizing, so a short list is
            // filled by repeating the last entry after the rules. For example, 3 entries and a max
            // index of 5 add 3 copies of entry 2.
            if (unknownIndexesProcessingMode == UnknownIndexesProcessingMode.Raw &&
                inputFilesList.Count < templateMaxImageIndex + 1)
            {
                var last = inputFilesList.Last();
                var missing = templateMaxImageIndex - inputFilesList.Count + 1;
                inputFilesList.AddRange(Enumerable.Repeat(last, missing));
            }
            return inputFilesList;
        }

        /// <summary>
        /// Yields Order and both optional indexes; callers drop the nulls.
        /// </summary>
        private static IEnumerable<int?> ExtractIndexes(InImage arg)
        {
            yield return arg.Order;
            yield return arg.CopyOrder;
            yield return arg.SwapOrder;
        }
    }
}
