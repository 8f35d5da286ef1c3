/*
 * Builds the dynamic-position dependency graph, with edges from each mask source image to the
 * layer it positions. Independent user images are filled pale green and the edited layer royal
 * blue. The geometry passed in for the edited layer replaces its stored one, and a given cycle can
 * be drawn in red before the graph is rendered to a PNG stream.
 */
using Microsoft.Msagl.Drawing;
using Microsoft.Msagl.Layout.Layered;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static PhotoTestTool2.CustomUI.GraphRenderer;

namespace PhotoTestTool2.CustomUI.MaskDependencies
{
    public class DynamicPositionGraphWorker : GraphWorkerBase
    {
        private static readonly Color SingleTypeEdgeColor = Color.Black;
        private static readonly Color SingleTypeCaptionColor = Color.Blue;
        private static readonly Color IndependentNodeColor = Color.PaleGreen;
        private static readonly Color CurrentNodeColor = Color.RoyalBlue;
        
        /// <summary>
        /// The cyclic-edge entry appears in the legend only when highlightCycle is set; the flag
        /// does not control whether cycle edges get colored.
        /// </summary>
        private static IEnumerable<LegendItem> GetLegendItems(bool highlightCycle)
        {
            var result = new List<LegendItem>
            {
                new LegendItem(StringResources.DependencyGraphLegendIndependentLayer, 
                    IndependentNodeColor, LegendItem.LegendItemType.Node),
                new LegendItem(StringResources.DependencyGraphLegendCurrentLayer, 
                    CurrentNodeColor, LegendItem.LegendItemType.Node),
                new LegendItem(StringResources.DependencyGraphLegendDynamicPosition, 
                    SingleTypeEdgeColor, LegendItem.LegendItemType.Edge)
            };
            if (highlightCycle)
                result.Add(new LegendItem(StringResources.DependencyGraphLegendDynamicPositionCyclic, CycleEdgeColor, LegendItem.LegendItemType.Edge));
            return result;
        }
        
        public DynamicPositionGraphWorker(bool highlightCycle) : base(GetLegendItems(highlightCycle))
        {
        }

        /// <summary>
        /// A user image counts as independent when its effective dynamic position lists no dynamic
        /// masks, so its position depends on no other layer.
        /// </summary>
        private void HighlightIndependentNodes(List<TemplateLayerInfoBase> layers)
        {
            foreach (var node in layers.OfType<IDynamicPositionTarget>()
                .OfType<TemplateUserImageInfo>()
                .Where(x => x.GetEffectiveDynamicPosition().DynamicMasks.Count == 0))
            {
                dependenciesGraph.FindNode(GetIdTypeWide(node)).Attr.FillColor = IndependentNodeColor;
            }
        }

        public Graph CreateSimpleGraph(TemplateOrientationInfo info, TemplateLayerInfoBase editedLayer, DynamicMaskGeometry editedGeometry)
        {
            var layers = GetLayers(info);
            CreateNodes(layers);
            AddPositionEdges(layers, editedLayer, editedGeometry, SingleTypeCaptionColor, SingleTypeEdgeColor);
            // Runs before the edited-layer coloring, so an edited layer that is also independent
            // ends up royal blue.
            HighlightIndependentNodes(layers);
            if (editedLayer != null)
                dependenciesGraph.FindNode(GetIdTypeWide(editedLayer)).Attr.FillColor = CurrentNodeColor;
            dependenciesGraph.LayoutAlgorithmSettings = GraphLayoutSettings;
            return dependenciesGraph;
        }

        public Stream CreateGraphAndSaveImage(TemplateOrientationInfo info, 
            TemplateLayerInfoBase editedLayer, DynamicMaskGeometry editedGeometry, List<TemplateLayerInfoBase> cycleFound)
        {
            var graph = CreateSimpleGraph(info, editedLayer, editedGeometry);
            // Cycle edges are recolored after the graph is built; a null cycleFound leaves the
            // graph unchanged.
            HighlightCycle(cycleFound, graph);
            return Mac.RenderGraph(graph);
        }
    }
}
