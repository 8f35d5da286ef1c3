// Stand-in for Microsoft.Msagl.Drawing's Graph, Node, Edge, their attributes and labels: a directed graph of
// nodes found by id, with edges that create missing end nodes. Only the members the project calls.
using Microsoft.Msagl.Core.Layout;

namespace Microsoft.Msagl.Drawing
{
    public class Graph
    {
        private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        private readonly List<Edge> edges = new List<Edge>();

        public IEnumerable<Node> Nodes => nodes.Values;

        public IEnumerable<Edge> Edges => edges;

        public LayoutAlgorithmSettings LayoutAlgorithmSettings { get; set; }

        public Node FindNode(string nodeId) => nodes.TryGetValue(nodeId, out var node) ? node : null;

        public void AddNode(Node node) => nodes[node.Id] = node;

        public Edge AddEdge(string source, string target)
        {
            var edge = new Edge(GetOrAddNode(source), GetOrAddNode(target));
            edges.Add(edge);
            edge.SourceNode.outEdges.Add(edge);
            // MSAGL keeps a self-loop in the node's SelfEdges; here it goes to outEdges only, so
            // Edges still yields it once.
            if (edge.TargetNode != edge.SourceNode)
                edge.TargetNode.inEdges.Add(edge);
            return edge;
        }

        private Node GetOrAddNode(string id)
        {
            var node = FindNode(id);
            if (node == null)
                AddNode(node = new Node(id));
            return node;
        }
    }

    public class Node
    {
        internal readonly List<Edge> inEdges = new List<Edge>();
        internal readonly List<Edge> outEdges = new List<Edge>();

        public Node(string id)
        {
            Id = id;
            LabelText = id;
        }

        public string Id { get; }

        public string LabelText { get; set; }

        public NodeAttr Attr { get; } = new NodeAttr();

        /// <summary>The edges leaving and entering this node.</summary>
        public IEnumerable<Edge> Edges => outEdges.Concat(inEdges);
    }

    public class NodeAttr
    {
        public Color FillColor { get; set; } = Color.Transparent;
    }

    public class Edge
    {
        public Edge(Node source, Node target)
        {
            SourceNode = source;
            TargetNode = target;
        }

        public Node SourceNode { get; }

        public Node TargetNode { get; }

        /// <summary>
        /// The label always exists here, while in MSAGL an edge's Label stays null until LabelText
        /// is set.
        /// </summary>
        public Label Label { get; } = new Label();

        public string LabelText
        {
            get => Label.Text;
            set => Label.Text = value;
        }

        public EdgeAttr Attr { get; } = new EdgeAttr();
    }

    public class EdgeAttr
    {
        public Color Color { get; set; } = Color.Black;

        public double LineWidth { get; set; } = 1;
    }

    public class Label
    {
        public string Text { get; set; }

        public Color FontColor { get; set; } = Color.Black;
    }
}
