/*
 * Renders an MSAGL GeometryGraph to an ImageSharp image, and can also draw a separate legend
 * image. AddNode and AddEdge build the geometry. Each node is sized from its measured label and
 * keyed by id in nodesData, which holds its label and fill colour. Each edge carries its caption
 * in AlgorithmData. DrawFromGraph uses the positions and curves already in the graph: it pads the
 * graph and shifts it into the image margin, then draws nodes before edges. Every drawn text box
 * is recorded in currentBoxPositions so that later edge captions can be moved off earlier text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Msagl.Core.Geometry;
using Microsoft.Msagl.Core.Geometry.Curves;
using Microsoft.Msagl.Core.Layout;
using Point = Microsoft.Msagl.Core.Geometry.Point;
using Rectangle = Microsoft.Msagl.Core.Geometry.Rectangle;
using SixLabors.Fonts;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Drawing.Processing;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using System.Numerics;
using RectangleF = SixLabors.ImageSharp.RectangleF;
using PointF = SixLabors.ImageSharp.PointF;
using Size = SixLabors.ImageSharp.Size;
using Pen = SixLabors.ImageSharp.Drawing.Processing.Pen;

namespace PhotoTestTool2.CustomUI;

public class GraphRenderer
{
    private const int NodeFontSize = 5;
    private const int EdgeFontSize = 5;
    /// <summary>
    /// Pixels per layout unit. Positions, wrap widths and font sizes are multiplied by it when
    /// drawn, so NodeFontSize 5 becomes a 25-pixel font.
    /// </summary>
    private const int ImageScale = 5;
    private const int LineWidth = 3;
    /// <summary>
    /// Extra width, in layout units, added to the graph box for edge captions. DrawEdge estimates a
    /// caption's width as EdgeFontSize units per character.
    /// </summary>
    private const int MaxEdgeCaptionSize = 150;
    /// <summary>
    /// Caption height in layout units. DrawFromGraph adds it twice to the graph height.
    /// </summary>
    private const double EdgeCaptionHeight = 10;
    private const string StringFontName = "Times New Roman";
    private static readonly FontFamily fallbackFontFamily;

    /// <summary>
    /// Picks the fallback family for glyphs the main font lacks: Arial when present, replaced by an
    /// OS-specific family when that family is installed.
    /// </summary>
    static GraphRenderer()
    {
        SystemFonts.TryGet("arial", out fallbackFontFamily);
#pragma warning disable CA1416
        if (OperatingSystem.IsMacOS())
        {
            if (SystemFonts.TryGet("Songti TC", out var macFamily)) fallbackFontFamily = macFamily;
        }
        else if (OperatingSystem.IsWindows())
        {
            if (SystemFonts.TryGet("cambria", out var windowsFamily)) fallbackFontFamily = windowsFamily;
        }
        else if (OperatingSystem.IsLinux())
        {
            if (SystemFonts.TryGet("DejaVu Serif", out var linuxFamily)) fallbackFontFamily = linuxFamily;
        }
#pragma warning restore CA1416
    }

    public Image DrawFromGraph(GeometryGraph geometryGraph)
    {
        Rectangle boundingBox = geometryGraph.BoundingBox;
        // Pads the box for captions, 20 units taller and 150 wider. The box is written back so
        // that the size and translation below see the padded box.
        boundingBox.Height += EdgeCaptionHeight * 2;
        boundingBox.Width += MaxEdgeCaptionSize;
        geometryGraph.BoundingBox = boundingBox;

        var solidPen = Pens.Solid(Color.Black, LineWidth);
        // Leaves two pen widths of margin on each side before scaling. For example, width 100 and
        // stroke 3 give (100 + 12) × 5 = 560 pixels. The int cast happens before the multiply.
        var imageSize = new Size((int)(geometryGraph.Width + 4 * solidPen.StrokeWidth) * ImageScale,
            (int)(geometryGraph.Height + 4 * solidPen.StrokeWidth) * ImageScale);

        // Must run after the size is taken and before any drawing, since every draw call reads the
        // translated coordinates.
        SetGraphTransform(geometryGraph, solidPen.StrokeWidth);

        Image image = new Image<Rgba32>(imageSize.Width, imageSize.Height);
        image.Mutate(x => x.Fill(Color.White));
        // Nodes go first, so edges paint over them and node label boxes are already registered
        // when edge captions check for overlaps.
        DrawNodes(geometryGraph, image);
        DrawEdges(geometryGraph, image);

        return image;
    }

    private static void SetGraphTransform(GeometryGraph geometryGraph, float penWidth)
    {
        Rectangle boundingBox = geometryGraph.BoundingBox;
        // Moves the box's left and bottom edges to 2 × penWidth, matching the margin built into
        // the image size.
        geometryGraph.Translate(new Point(2 * penWidth - boundingBox.Left, 2 * penWidth - boundingBox.Bottom));
    }

    private void DrawEdges(GeometryGraph geometryGraph, Image image)
    {
        foreach (var edge in geometryGraph.Edges) DrawEdge(edge, image);
    }

    /// <summary>
    /// Text boxes drawn so far, in layout units before scaling. Node labels and edge captions are
    /// both added here through DrawStringAddBox.
    /// </summary>
    private readonly List<RectangleF> currentBoxPositions = new List<RectangleF>();

    private bool HasAnyIntersections(RectangleF box)
    {
        foreach (var boxPosition in currentBoxPositions)
        {
            if (box.IntersectsWith(boxPosition))
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Moves the caption only against the first registered box it overlaps. It first tries placing
    /// the caption just past that box's larger-Y edge, then just before its smaller-Y edge. If both
    /// spots still hit some box, the caption keeps its original position. Example: a caption at Y
    /// 40 with height 10, over a box at Y 35 with height 10, is first tried at Y 45.
    /// </summary>
    private void FixCaptionIntersections(ref RectangleF captionBox)
    {
        foreach (var boxPosition in currentBoxPositions)
        {
            if (captionBox.IntersectsWith(boxPosition))
            {
                var newBox = new RectangleF(captionBox.Location, captionBox.Size);

                newBox.Y = boxPosition.Y + boxPosition.Height;
                if (!HasAnyIntersections(newBox))
                {
                    captionBox = newBox;
                    return;
                }
                newBox.Y = boxPosition.Y - newBox.Height;
                if (!HasAnyIntersections(newBox))
                {
                    captionBox = newBox;
                }
                return;
            }
        }
    }

    private void DrawEdge(Edge e, Image image)
    {
        var color = (Color)e.Color;
        DrawEdgeArrow(e.Curve, FromMsPoint(e.EdgeGeometry.TargetArrowhead.TipPosition), e.LineWidth, color, image);

        // The caption is the label text that AddEdge stored in AlgorithmData. Its box width is
        // estimated at 5 layout units per character, so "abc" gets 15.
        var caption = (string)e.AlgorithmData ?? string.Empty;
        var captionBox = new RectangleF
        {
            X = (float)e.Curve.BoundingBox.Left,
            Y = (float)e.Curve.BoundingBox.Center.Y,
            Width = EdgeFontSize * caption.Length,
            Height = (float)EdgeCaptionHeight
        };

        // Uses the first segment that is steeper than it is wide, or else the whole curve, as the
        // anchor for the caption.
        var curveForCaption = e.Curve;
        if (e.Curve is Curve c)
        {
            foreach (var icurve in c.Segments)
            {
                if (Math.Abs(icurve.End.Y - icurve.Start.Y) > Math.Abs(icurve.End.X - icurve.Start.X))
                {
                    curveForCaption = icurve;
                    break;
                }
            }
        }

        // For a Bezier, the caption starts at the segment's X midpoint and spans from the bounding
        // box Top minus the caption height up to Top. For any other curve, it starts 3 units right
        // of the midpoint and spans from the midpoint Y minus the height up to that Y.
        if (curveForCaption is CubicBezierSegment cbs)
        {
            captionBox.X = (float)((curveForCaption.Start.X + curveForCaption.End.X) / 2);
            captionBox.Y = (float)cbs.BoundingBox.Top - captionBox.Height;
        }
        else
        {
            captionBox.X = (float)((curveForCaption.Start.X + curveForCaption.End.X) / 2) + 3;
            captionBox.Y = (float)((curveForCaption.Start.Y + curveForCaption.End.Y) / 2) - captionBox.Height;
        }
        
        // Runs before drawing so that the adjusted box, not the first guess, is the one
        // registered.
        FixCaptionIntersections(ref captionBox);

        DrawStringAddBox(caption, (Color)e.Color, EdgeFontSize, captionBox, image, ImageScale);
    }

    private static void DrawLineFromCurve(ICurve curve, Pen pen, Image image)
    {
        // Uses only the curve's start and end, scaled to pixels, as one straight line.
        var graphicsPath = new List<PointF>();
        graphicsPath.Add(FromMsPoint(curve.Start) * ImageScale);
        graphicsPath.Add(FromMsPoint(curve.End) * ImageScale);

        image.Mutate(x => x.DrawLine(pen, graphicsPath.ToArray()));
    }

    private static void DrawBezierFromCurve(CubicBezierSegment curve, Pen pen, Image image)
    {
        var graphicsPath = new List<PointF>();
        // B(0) to B(3) are the segment's four control points, which DrawBeziers takes as one
        // cubic.
        graphicsPath.Add(FromMsPoint(curve.B(0)) * ImageScale);
        graphicsPath.Add(FromMsPoint(curve.B(1)) * ImageScale);
        graphicsPath.Add(FromMsPoint(curve.B(2)) * ImageScale);
        graphicsPath.Add(FromMsPoint(curve.B(3)) * ImageScale);

        image.Mutate(x => x.DrawBeziers(pen, graphicsPath.ToArray()));
    }

    private static void DrawEdgeArrow(ICurve? iCurve, PointF arrowTip, double lineWidth, Color color, Image image)
    {
        // An edge with no curve draws nothing, not even its arrowhead.
        if (iCurve is null) return;

        // Pen width is LineWidth times the edge's own width, so a width-1 edge gets a 3-pixel
        // stroke.
        var pen = Pens.Solid(color, (float)(LineWidth * lineWidth));

        // Composite curves are drawn segment by segment, Beziers as cubics and every other segment
        // as a straight line. A bare LineSegment is drawn directly. Other curve types get only the
        // arrowhead.
        if (iCurve is Curve c)
            foreach (var icurve in c.Segments)
                if (icurve is CubicBezierSegment ccs) DrawBezierFromCurve(ccs, pen, image);
                else DrawLineFromCurve(icurve, pen, image);
        else if (iCurve is LineSegment ls) DrawLineFromCurve(ls, pen, image);

        // The head spans from the curve's end to the target arrowhead's tip, both scaled to
        // pixels.
        DrawArrowhead(FromMsPoint(iCurve.End) * ImageScale, arrowTip * ImageScale, color, image);
    }

    private static void DrawArrow(PointF start, PointF end, Color color, Image image)
    {
        // The shaft stops 80 percent of the way along. From (0,0) to (100,0) it ends at (80,0),
        // and the head fills the rest.
        var arrowheadStart = end * 0.8f + start * 0.2f;
        Pen pen = new SolidPen(color, LineWidth);
        image.Mutate(x => x.DrawLine(pen, start, arrowheadStart));
        DrawArrowhead(arrowheadStart, end, color, image);
    }

    private static void DrawArrowhead(PointF start, PointF end, Color color, Image image)
    {
        const int arrowSize = 30;
        const float arrowAngle = 30;
        var vector = end - start;
        // Normalises the direction, then scales the perpendicular to 30 × tan(15°), about 8.04.
        // This gives a triangle about 16 pixels wide at its base, whose length is the start-to-end
        // distance.
        vector /= (float)Math.Sqrt(vector.X * vector.X + vector.Y * vector.Y);
        var perpendicular = new PointF(-vector.Y, vector.X);
        perpendicular *= arrowSize * (float)Math.Tan(arrowAngle * 0.5f * (Math.PI / 180.0));

        var points = new PointF[]
        {
            start + perpendicular, end, start - perpendicular
        };

        image.Mutate(x => x.FillPolygon(color, points));
    }

    private void DrawNodes(GeometryGraph geometryGraph, Image image)
    {
        foreach (var node in geometryGraph.Nodes) DrawNode(node, image);
    }

    private class NodeData
    {
        public string Name { get; }
        public Color Color { get; }

        public NodeData(string name, Color color)
        {
            Name = name;
            Color = color;
        }
    }

    /// <summary>
    /// A legend row. Edge and Node rows use Color with Text. Label rows use Label with Text and
    /// keep the default Color.
    /// </summary>
    public class LegendItem
    {
        public LegendItem(string text, Microsoft.Msagl.Drawing.Color color, LegendItemType type)
        {
            Text = text;
            Color = color;
            Type = type;
        }

        public LegendItem(string label, string text)
        {
            Label = label;
            Text = text;
            Type = LegendItemType.Label;
        }
        
        public string Label { get; set; }
        
        public string Text { get; set; }
        
        public Microsoft.Msagl.Drawing.Color Color { get; set; }
        
        public LegendItemType Type { get; set; }
        
        public enum LegendItemType
        {
            Edge,
            Node,
            Label,
        }
    }

    private readonly Dictionary<string, NodeData> nodesData = new Dictionary<string, NodeData>();

    private void DrawNode(Node node, Image image)
    {
        // Pixel rectangle: layout coordinates are truncated to int and scaled by 5, then shifted 3
        // pixels left and widened and heightened by 6. The label box stays in layout units because
        // DrawStringAddBox scales it.
        var rectangle = new SixLabors.ImageSharp.Rectangle((int)node.BoundingBox.Left * ImageScale - 3,
            (int)node.BoundingBox.Bottom * ImageScale, (int)node.BoundingBox.Width * ImageScale + 6,
            (int)node.BoundingBox.Height * ImageScale + 6);

        var box = new RectangleF((float)node.BoundingBox.Left, (float)node.BoundingBox.Bottom,
            (float)node.BoundingBox.Width, (float)node.BoundingBox.Height);

        // UserData holds the id given to AddNode. A node not added through AddNode has no entry,
        // and this indexer throws KeyNotFoundException.
        var data = nodesData[(string)node.UserData];

        DrawFilledRect(data.Color, rectangle, image);
        DrawStringAddBox(data.Name, Color.Black, NodeFontSize, box, image, ImageScale);
    }

    private static void DrawFilledRect(Color fillColor, RectangleF rect, Image image)
    {
        // Fills first, then draws a 3-pixel black outline on top.
        image.Mutate(x =>
            x.Fill(fillColor, rect)
                .Draw(new SolidPen(Color.Black, 3), rect));
    }

    /// <summary>
    /// Builds a separate image with one row of blockHeight pixels per item. For example, 3 items
    /// with blockHeight 40 and blockMargin 10 give a 130-pixel-high image and a 20-pixel font.
    /// Unlike DrawFromGraph, it is not filled white and it does not touch instance state.
    /// </summary>
    public static Image DrawLegend(List<LegendItem> legend, int blockWidth, int blockHeight, int blockMargin)
    {
        int itemHeight = blockHeight;
        int imageHeight = itemHeight * legend.Count + blockMargin;
        int imageWidth = blockWidth + 2 * blockMargin;
        int fontSize = blockHeight / 2;

        var image = new Image<Rgba32>(imageWidth, imageHeight);
        int i = 0;
        foreach (var item in legend)
        {
            var color = FromMsColor(item.Color);

            if (item.Type == LegendItem.LegendItemType.Edge)
            {
                // Edge rows show an arrow across the row centre, from 5 to 40 percent of the
                // width.
                float left = 0.05f * imageWidth;
                float right = 0.4f * imageWidth;
                float y = (i + 0.5f) * itemHeight;
                DrawArrow(new PointF(left, y), new PointF(right, y), color, image);
            }
            else if (item.Type is LegendItem.LegendItemType.Node or LegendItem.LegendItemType.Label)
            {
                // Node and label rows use a box from 5 to 40 percent of the width and from 20 to
                // 80 percent of the row height. The box is filled with the item colour for nodes,
                // or holds the Label text for labels.
                float left = 0.05f * imageWidth;
                float top = (i + 0.2f) * itemHeight;
                float width = 0.35f * imageWidth;
                float height = 0.6f * itemHeight;

                var rect = new RectangleF(new PointF(left, top), new SixLabors.ImageSharp.SizeF(width, height));
                if (item.Type == LegendItem.LegendItemType.Label)
                {
                    DrawString(item.Label, Color.Black, fontSize, rect, image, 1);   
                }
                else
                {
                    DrawFilledRect(color, rect, image);  
                }
            }

            // The text column starts at 45 percent of the width, and its box top is the row centre
            // minus the font size.
            var textBox = new SixLabors.ImageSharp.RectangleF(imageWidth * 0.45f, i * itemHeight + itemHeight / 2 - fontSize, imageWidth * 0.55f, itemHeight);
            DrawString(item.Text, Color.Black, fontSize, textBox, image, 1);
            i++;
        }

        return image;
    }

    private void DrawStringAddBox(string text, Color color, int fontSize, RectangleF box, Image image, int imageScale)
    {
        // Records the requested box, not the measured text extent, since DrawString returns the
        // box it was given.
        currentBoxPositions.Add(DrawString(text, color, fontSize, box, image, imageScale));
    }

    private static RectangleF DrawString(string text, Color color, int fontSize, RectangleF box, Image image, int imageScale)
    {
        // Font size, wrap width and origin are all multiplied by imageScale, so callers pass
        // layout units. The legend passes 1 to work in pixels directly.
        Font font = CreateFont(fontSize * imageScale);

        // Text is left-aligned at the box's X and centred vertically on the box's middle Y. Glyphs
        // missing from the font come from the fallback family.
        RichTextOptions options = new(font)
        {
            VerticalAlignment = VerticalAlignment.Center,
            WrappingLength = box.Width * imageScale,
            LineSpacing = 0.8f,
            Origin = new Vector2(box.X * imageScale, (box.Top + box.Bottom) / 2f * imageScale),
            FallbackFontFamilies = [fallbackFontFamily],

        };
        
        image.Mutate(x => x.DrawText(options, text ?? string.Empty, color));
        
        return box;
    }

    public static void AddEdge(Microsoft.Msagl.Drawing.Edge simpleEdge, GeometryGraph graph)
    {
        // Endpoints are found by the ids that AddNode stored as UserData, so both nodes must be
        // added first. The label goes into AlgorithmData for DrawEdge, and the new Arrowhead gives
        // DrawEdge a TargetArrowhead to read.
        var edge = new Edge(graph.FindNodeByUserData(simpleEdge.SourceNode.Id),
            graph.FindNodeByUserData(simpleEdge.TargetNode.Id))
        {
            EdgeGeometry = { TargetArrowhead = new Arrowhead(), LineWidth = simpleEdge.Attr.LineWidth },
            AlgorithmData = simpleEdge.LabelText,
            LineWidth = simpleEdge.Attr.LineWidth,
            Color = FromMsColor(simpleEdge.Attr.Color)
        };
        graph.Edges.Add(edge);
    }

    public void AddNode(Microsoft.Msagl.Drawing.Node simpleNode, GeometryGraph graph)
    {
        // Drops the fill colour's alpha; only R, G and B are copied.
        var c = simpleNode.Attr.FillColor;
        AddNode(simpleNode.Id, simpleNode.LabelText, Color.FromRgb(c.R, c.G, c.B), graph);
    }

    public void AddNode(string id, string name, Color color, GeometryGraph graph)
    {
        // Sizes the node from its label measured at the unscaled font size, plus 5 units of width.
        // A repeated id makes nodesData.Add throw ArgumentException.
        var textFont = CreateFont(NodeFontSize);
        var textSize = TextMeasurer.MeasureSize(name, new TextOptions(textFont));
        graph.Nodes.Add(new Node(CreateRectangle(textSize.Width + 5, textSize.Height), id));

        nodesData.Add(id, new NodeData(name, color));
    }

    // Linux has no Times New Roman: its text is drawn in the fallback family there.
    private static Font CreateFont(float size) => SystemFonts.TryGet(StringFontName, out var family) ? family.CreateFont(size) : fallbackFontFamily.CreateFont(size);

    private static ICurve CreateRectangle(double w, double h)
    {
        // The rectangle is centred on (0, 0).
        return CurveFactory.CreateRectangle(w, h, new Point());
    }

    private static PointF FromMsPoint(Point point)
    {
        return new PointF((float)point.X, (float)point.Y);
    }

    private static Color FromMsColor(Microsoft.Msagl.Drawing.Color msColor)
    {
        return Color.FromRgb(msColor.R, msColor.G, msColor.B);
    }
}
