/*
 * Groups insert nodes into successive levels, where each level takes its position sources only
 * from masks produced by earlier levels. The constructor takes as the first level every node with
 * no dynamic-position masks and no face-position method. Each step of GetIndependentMasksLevels
 * marks the current level as processed and collects the nodes whose needs are now all met.
 * Iteration stops at the first empty level, so a node whose masks are never produced is never
 * yielded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PhotoTestTool2.Methods;

namespace PhotoTestTool2.TemplateExport.CompilerInternal
{
    class MaskDependenciesAnalyzer
    {
        private readonly IEnumerable<InsertImageNode> layers;
        private readonly List<InsertImageNode> processedTargets;
        private InsertImageNode[] curLevelSources;

        public MaskDependenciesAnalyzer(IEnumerable<InsertImageNode> layers)
        {
            this.layers = layers.ToArray();
            this.processedTargets = new List<InsertImageNode>(this.layers.Count());
            this.curLevelSources = this.layers.Where(x => (x.DynamicPositionSourceMask == null || x.DynamicPositionSourceMask.Count == 0) && 
                                                          !x.Methods.OfType<SQMethodSpecialPositionByFace>().Any()).ToArray();
        }

        /// <summary>
        /// The iterator advances shared state, so a second pass after a full one yields nothing.
        /// Example: A outputs m1, B positions from m1, and C positions from B's output m2, which
        /// gives the levels [A], [B] and [C].
        /// </summary>
        public IEnumerable<InsertImageNode[]> GetIndependentMasksLevels()
        {
            while (this.curLevelSources.Length != 0)
            {
                yield return this.curLevelSources;
                this.curLevelSources = this.FindNextLevelSources(this.curLevelSources).ToArray();
            }
        }

        private IEnumerable<InsertImageNode> FindNextLevelSources(IEnumerable<InsertImageNode> curLevel)
        {
            var allProcessed = new List<InsertImageNode>(this.processedTargets).Union(curLevel)
                .Select(x => x.OutputDynamicMaskName);

            // A face-position method counts as met when its UniqueId is among the processed output
            // names. The query runs lazily when the caller calls ToArray, which is after the
            // AddRange below, so Except removes the current level as well as the earlier ones.
            var res = this.layers.Where(ui =>
                    (ui.DynamicPositionSourceMask == null || ui.DynamicPositionSourceMask.Count == 0 || ui.DynamicPositionSourceMask.All(m => allProcessed.Contains(m.MaskName)))
                    && ui.Methods.OfType<SQMethodSpecialPositionByFace>().Select(x => x.UniqueId).All(maskName => allProcessed.Contains(maskName)))
                .Except(this.processedTargets);

            this.processedTargets.AddRange(curLevelSources);
            return res;
        }
    }
}
