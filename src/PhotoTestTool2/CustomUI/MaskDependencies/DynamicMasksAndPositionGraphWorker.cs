/*
 * Builds one combined dependency graph in which each layer is a node. Edges run from the user
 * image that a dynamic position or dynamic mask depends on to the layer using it, with position
 * edges in green and mask edges in blue. The graph is then laid out and rendered as a PNG stream.
 */
using Microsoft.Msagl.Drawing;
using Microsoft.Msagl.Layout.Layered;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using System.IO;
using static PhotoTestTool2.CustomUI.GraphRenderer;

namespace PhotoTestTool2.CustomUI.MaskDependencies
{
    public class DynamicMasksAndPositionGraphWorker : GraphWorkerBase
    {
        private static readonly Color MaskEdgeColor = Color.DarkBlue;
        private static readonly Color PositionEdgeColor = Color.DarkGreen;
        private static readonly Color MaskCaptionColor = Color.Blue;
        private static readonly Color PositionCaptionColor = Color.Green;

        public DynamicMasksAndPositionGraphWorker() : base(new []
        {
            new LegendItem(StringResources.LayerDynamicMaskPropCategory, MaskEdgeColor, LegendItem.LegendItemType.Edge),
            new LegendItem(StringResources.LayerDynamicPositionPropDisplayName, PositionEdgeColor, LegendItem.LegendItemType.Edge)
        })
        {
        }

        /// <summary>
        /// Nodes are created first so each one carries its label before edges refer to it by id.
        /// Everything accumulates in the inherited dependenciesGraph, which is not cleared between
        /// calls.
        /// </summary>
        public Graph CreateSimpleGraph(TemplateOrientationInfo info)
        {
            var layers = GetLayers(info);
            CreateNodes(layers);
            AddPositionEdges(layers, PositionCaptionColor, PositionEdgeColor);
            AddMaskEdges(layers, MaskCaptionColor, MaskEdgeColor);
            dependenciesGraph.LayoutAlgorithmSettings = GraphLayoutSettings;
            return dependenciesGraph;
        }

        public Stream CreateGraphAndSaveImage(TemplateOrientationInfo info)
        {
            return Mac.RenderGraph(CreateSimpleGraph(info));
        }
    }
}
