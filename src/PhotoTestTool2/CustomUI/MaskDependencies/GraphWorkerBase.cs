/*
 * Supplies the shared steps for building and rendering layer dependency graphs. Layers are
 * gathered with user images first, and each becomes a node whose id is prefixed by its type. For
 * every dynamic mask in a layer's geometry, an edge runs from the mask's source user image to that
 * layer, labeled with the filter's friendly name. Subclasses fill the single dependenciesGraph
 * field, and Mac converts it to a geometry graph, runs the layered layout with GraphLayoutSettings
 * and encodes the drawing as PNG. HighlightCycle recolors a given cycle, and the legend always
 * ends with an entry explaining the bracketed image index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Msagl.Core.Geometry.Curves;
using Microsoft.Msagl.Core.Layout;
using Microsoft.Msagl.Core.Routing;
using Microsoft.Msagl.Drawing;
using Microsoft.Msagl.Layout.Layered;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Color = Microsoft.Msagl.Drawing.Color;
using Graph = Microsoft.Msagl.Drawing.Graph;
using Node = Microsoft.Msagl.Drawing.Node;

namespace PhotoTestTool2.CustomUI.MaskDependencies
{
    public abstract class GraphWorkerBase
    {
        /// <summary>
        /// Subclass entries followed by the bracket entry appended in the constructor; DrawLegend
        /// renders this list.
        /// </summary>
        protected readonly List<GraphRenderer.LegendItem> legend;
        /// <summary>
        /// These brackets wrap the image index in node labels and in the legend entry.
        /// </summary>
        protected const char OpenBracket = '〖';
        protected const char CloseBracket = '〗';
        /// <summary>
        /// Shared layered-layout settings, used both as the drawing graph's layout settings and for
        /// the LayeredLayout run in Mac. Because they are static, changing them affects every
        /// worker.
        /// </summary>
        protected static readonly SugiyamaLayoutSettings GraphLayoutSettings = new SugiyamaLayoutSettings
        {
            PackingMethod = PackingMethod.Compact,
            PackingAspectRatio = 0,
            RepetitionCoefficientForOrdering = 0,
            EdgeRoutingSettings = { BendPenalty = 100, EdgeRoutingMode = EdgeRoutingMode.SugiyamaSplines },
            NodeSeparation = 30,
            LayerSeparation = 50,
            Transformation = PlaneTransformation.Rotation(0)
        };
        public static readonly Color CycleEdgeColor = Color.Red;
        /// <summary>
        /// Filled by CreateNodes and the edge methods and never reset, so one worker instance
        /// collects everything added to it.
        /// </summary>
        protected readonly Graph dependenciesGraph = new Graph();

        public GraphWorkerBase(IEnumerable<GraphRenderer.LegendItem> legendItems = null)
        {
            // A null list of legend items counts as empty; the bracket entry is always appended
            // last.
            legend = new List<GraphRenderer.LegendItem>(legendItems ?? Enumerable.Empty<GraphRenderer.LegendItem>());
            legend.Add(new GraphRenderer.LegendItem($"{OpenBracket}{StringResources.MethodMasksMaskUserImageIndexLegend}{CloseBracket}", 
                StringResources.MethodMasksControlSourceMaskUserImageIndex));
        }
        
        public class GraphException : Exception
        {
            public GraphException(string message) : base(message) { }
        }

        public Image DrawLegend(int size = 4)
        {
            // The sizes scale linearly with size: the default of 4 passes 400, 40 and 8 to
            // GraphRenderer.DrawLegend.
            return GraphRenderer.DrawLegend(legend, 100 * size, 10 * size, 2 * size);
        }

        public Stream DrawAndSaveLegend()
        {
            // The image is disposed once it is encoded; the returned stream holds the PNG and
            // belongs to the caller.
            using var image = DrawLegend();
            return Mac.ImageToStream(image);
        }

        protected void AddPositionEdges(List<TemplateLayerInfoBase> layers, Color fontColor, Color edgeColor)
        {
            AddPositionEdges(layers, null, null, fontColor, edgeColor);
        }

        protected void AddPositionEdges(List<TemplateLayerInfoBase> layers, TemplateLayerInfoBase editedLayer, DynamicMaskGeometry editedGeometry, 
            Color fontColor, Color edgeColor)
        {
            // Pairs each layer that has a dynamic position with its effective position geometry,
            // for AddEdges.
            var dependencyTargets = layers.OfType<IDynamicPositionTarget>().Select(x => 
                Tuple.Create(x as TemplateLayerInfoBase, x.GetEffectiveDynamicPosition() as DynamicMaskGeometry));
            AddEdges(dependencyTargets, editedLayer, editedGeometry, fontColor, edgeColor);
        }

        protected void AddMaskEdges(List<TemplateLayerInfoBase> layers, Color fontColor, Color edgeColor)
        {
            // Pairs each masked layer with its DynamicMask geometry.
            var dependencyTargets = layers.OfType<IDynamicMaskTarget>().Select(x => 
                Tuple.Create(x as TemplateLayerInfoBase, x.DynamicMask as DynamicMaskGeometry));
            AddEdges(dependencyTargets, fontColor, edgeColor);
        }

        protected void AddEdges(IEnumerable<Tuple<TemplateLayerInfoBase, DynamicMaskGeometry>> dependencyTargets, 
            Color fontColor, Color edgeColor)
        {
            AddEdges(dependencyTargets, null, null, fontColor, edgeColor);
        }

        protected void AddEdges(IEnumerable<Tuple<TemplateLayerInfoBase, DynamicMaskGeometry>> dependencyTargets, 
            TemplateLayerInfoBase editedLayer, DynamicMaskGeometry editedGeometry, Color fontColor, Color edgeColor)
        {
            foreach (var dependencyTarget in dependencyTargets)
            {
                var geometry = dependencyTarget.Item2;
                // The edited layer's geometry is swapped for editedGeometry, so the graph shows
                // the geometry being edited instead of the stored one.
                if (dependencyTarget.Item1 == editedLayer)
                    geometry = editedGeometry;

                foreach (var dynamicMaskInfo in geometry.DynamicMasks)
                {
                    // Edges run from the mask's source user image to the dependent layer, one per
                    // mask entry, so two masks over the same pair give two parallel edges.
                    var edge = dependenciesGraph.AddEdge(GetIdTypeWide(dynamicMaskInfo.UserImageInfo), GetIdTypeWide(dependencyTarget.Item1));

                    edge.LabelText = dynamicMaskInfo.FilterType.GetFriendlyName();
                    edge.Label.FontColor = fontColor;
                    edge.Attr.Color = edgeColor;
                }
            }
        }

        protected static class Mac
        {
            private static bool CheckBmpSize(int width, int height)
            {
                const int maxBitmapSize = 32000;
                return width <= maxBitmapSize && height <= maxBitmapSize;
            }

            private static Stream SaveGraphImage(GraphRenderer helper, GeometryGraph graph)
            {
                return ImageToStream(helper.DrawFromGraph(graph));
            }

            public static Stream ImageToStream(Image image)
            {
                var ms = new MemoryStream();
                image.SaveAsPng(ms);
                // Rewinds the stream so the caller reads the PNG from its start; otherwise reading
                // would begin at the end and return nothing.
                ms.Position = 0;
                return ms;
            }

            private static GeometryGraph CreateGeometryGraph(Graph simpleGraph, GraphRenderer helper)
            {
                var graph = new GeometryGraph();

                // Converting nodes
                foreach (var node in simpleGraph.Nodes)
                    helper.AddNode(node, graph);

                // Converting edges
                foreach (var edge in simpleGraph.Edges)
                    GraphRenderer.AddEdge(edge, graph);

                // Layout runs only after all nodes and edges are converted, since it positions
                // what the geometry graph holds when Run is called.
                new LayeredLayout(graph, GraphLayoutSettings).Run();
                return graph;
            }

            public static Stream RenderGraph(Graph simpleGraph)
            {
                // The same GraphRenderer instance converts the nodes and draws the result.
                var helper = new GraphRenderer();
                var graph = CreateGeometryGraph(simpleGraph, helper);
                return SaveGraphImage(helper, graph);
            }
        }

        /// <summary>
        /// cycleFound lists the layers in cycle order, and each consecutive pair plus the closing
        /// pair from last to first is highlighted. For example, [A, B, C] marks A to B, B to C and
        /// C to A, while [A] marks only A to itself. The list must not be empty, as Last() throws
        /// on an empty sequence.
        /// </summary>
        public static void HighlightCycle(List<TemplateLayerInfoBase> cycleFound, Graph graph)
        {
            void HighlightEdge(TemplateLayerInfoBase begin, TemplateLayerInfoBase end)
            {
                var sourceNode = graph.FindNode(GetIdTypeWide(begin));
                var targetNode = graph.FindNode(GetIdTypeWide(end));

                // A layer or edge missing from the graph is skipped silently rather than failing.
                if (sourceNode == null || targetNode == null)
                    return;

                var cycleEdge = sourceNode.Edges.FirstOrDefault(
                    x => x.SourceNode == sourceNode && x.TargetNode == targetNode);

                if (cycleEdge == null)
                    return;

                cycleEdge.Attr.Color = CycleEdgeColor;
                // Doubles the line width so cycle edges stand out in width as well as color.
                cycleEdge.Attr.LineWidth *= 2;
                cycleEdge.Label.FontColor = CycleEdgeColor;
            }

            if (cycleFound == null)
                return;

            for (var i = 0; i < cycleFound.Count - 1; i++)
                HighlightEdge(cycleFound[i], cycleFound[i + 1]);

            HighlightEdge(cycleFound.Last(), cycleFound.First());
        }

        protected void CreateNodes(IEnumerable<TemplateLayerInfoBase> layers)
        {
            foreach (var item in layers)
            {
                // A user image named Photo with ImageIndex 2 gets the label "Photo 〖2〗"; other
                // layers show only their name.
                var node = new Node(GetIdTypeWide(item)) { LabelText = item.Name };
                var imageIndex = string.Empty;
                if (item is TemplateUserImageInfo userImageInfo)
                    imageIndex = $" {OpenBracket}{userImageInfo.ImageIndex}{CloseBracket}";
                node.LabelText += imageIndex;
                dependenciesGraph.AddNode(node);
            }
        }

        protected static List<TemplateLayerInfoBase> GetLayers(TemplateOrientationInfo info)
        {
            // Returned as a list with user images before other layers, so callers can enumerate it
            // several times.
            return info.UserImages.Cast<TemplateLayerInfoBase>().Concat(info.Layers).ToList();
        }

        protected static string GetIdTypeWide(TemplateLayerInfoBase item)
        {
            // Prefixes the Id by type so that a user image and a layer sharing an Id stay separate
            // nodes: Id 3 gives "ui3" or "layer3". Any other subclass throws
            // InvalidOperationException.
            string objectCode;
            switch (item)
            {
                case TemplateUserImageInfo _:
                    objectCode = "ui";
                    break;
                case TemplateLayerInfo _:
                    objectCode = "layer";
                    break;
                default:
                    throw new InvalidOperationException("unsupported type for id generator");
            }
            
            return $"{objectCode}{item.Id}";
        }
    }
}
