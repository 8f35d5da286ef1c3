/*
 * Checks three parts the program builds on: display names and format strings read from the English
 * string resources, XML data classes that must survive a write-read-write cycle, and the
 * GraphRenderer that turns a laid-out MSAGL graph into an ImageSharp image. The XML tests share
 * two private helpers, Write and Read. Every check therefore serializes with the program's own
 * XmlUtils settings and reads back with its reader settings. The graph test adds nodes and edges
 * to a GeometryGraph through the renderer and runs a layered layout before drawing, because
 * drawing uses the positions the layout assigns.
 */
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Msagl.Core.Layout;
using Microsoft.Msagl.Layout.Layered;
using PhotoTestTool2.CustomUI;
using PhotoTestTool2.Localization;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.TemplateExport.Xml;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using MsColor = Microsoft.Msagl.Drawing.Color;
using InImage = PhotoTestTool2.TemplateExport.Xml.InImage;

namespace TestToolMac.Tests;

public class LocalizationTests
{
    [Theory]
    [InlineData("MethodDesaturation", "Desaturation")]
    [InlineData("MethodHSLAdjustAquaDesc", "Adjust aqua tones of an image")]
    [InlineData("SettingsFormTitle", "Settings")]
    public void DisplayNamesComeFromTheShippedEnglishStrings(string key, string english)
    {
        // Each key is looked up through LocalizedDisplayNameAttribute, so a renamed resource key
        // or changed English text fails here.
        Assert.Equal(english, new LocalizedDisplayNameAttribute(key).DisplayName);
    }

    [Fact]
    public void FormatStringsCarryThePlaceholdersTheCodeFills()
    {
        // every string the code formats with two arguments takes both of them
        Assert.Equal("Failed to load preview: a, b, c", string.Format(StringResources.MainFormMBFailed2LoadPreviewFmt3, "a", "b", "c"));
        // Contains rather than Equal: only the quoted first argument is checked, so the rest of
        // this message can change without failing the test.
        Assert.Contains("\"x\"", string.Format(StringResources.UnexpectedConverterError, "x", "y"));
    }
}

public class XmlDataRoundTripTests
{
    /// <summary>
    /// Shared by the round-trip data and the read-back test, so both check the same nested
    /// AdditionalSettings values.
    /// </summary>
    private static DetectorVersionElement FaceDetector() => new(DynamicMaskKind.FACE, 3)
    {
        AdditionalSettings = new FaceDetectorAdditionalSettings { MaxCount = 4, UploadMask = true },
    };

    private static PrjDataPreProcess PreProcess()
    {
        var preProcess = new PrjDataPreProcess { LackingImagesStrategy = PhotoTestTool2.LackingImageRandomizationMode.Shuffle };
        preProcess.Rules.Add(new InImage { CopyOrder = 2, Load = "photo.jpg", MinWidth = 100 });
        return preProcess;
    }

    /// <summary>
    /// Each object is fed to DataClassesRoundTrip; together they cover enum values, nested
    /// settings, lists of rules and delays, and a fractional double such as Left = 1.5.
    /// </summary>
    public static TheoryData<object> DataObjects()
    {
        return new TheoryData<object>
        {
            FaceDetector(),
            new DetectorVersionElement(DynamicMaskKind.GLASS, 1),
            PreProcess(),
            new AnimationInfo { Enabled = true, ResultType = AnimationResultType.Gif, GlobalPaletteFrameIndex = 5 },
            new AnimationTemplate { FramesCount = 3, Delay = 20, AdditionalDelays = { new AdditionalDelay { FrameIndex = 1, Value = 2 } } },
            new Sprite { LayerPersistentId = 42, Left = 1.5, Top = 2, Width = 30, Height = 40 },
        };
    }

    /// <summary>
    /// Serializes through XmlUtils, so the output carries the program's own writer settings, which
    /// is what the round-trip test checks for namespace declarations.
    /// </summary>
    private static string Write(object value)
    {
        var sw = new StringWriter();
        XmlUtils.Serialize(sw, value);
        return sw.ToString();
    }

    /// <summary>
    /// Uses the reader settings XmlUtils supplies and a plain XmlSerializer for the given runtime
    /// type.
    /// </summary>
    private static object Read(Type type, string xml)
    {
        using var reader = XmlReader.Create(new StringReader(xml), XmlUtils.GetReaderSettings());
        return new XmlSerializer(type).Deserialize(reader)!;
    }

    [Theory]
    [MemberData(nameof(DataObjects))]
    public void DataClassesRoundTrip(object value)
    {
        string xml = Write(value);
        Assert.DoesNotContain("xmlns", xml);
        // Comparing the rewritten XML rather than the objects catches any field that is written
        // but not read back, without each class needing Equals.
        Assert.Equal(xml, Write(Read(value.GetType(), xml)));
    }

    [Fact]
    public void EnumAliasesAndOptionalValuesReadBack()
    {
        // Glasses is written and read back as GLASSES, and an element built without settings reads
        // back with AdditionalSettings null.
        var element = (DetectorVersionElement)Read(typeof(DetectorVersionElement), Write(new DetectorVersionElement(DynamicMaskKind.Glasses, 2)));
        Assert.Equal(DynamicMaskKind.GLASSES, element.MaskKind);
        Assert.Null(element.AdditionalSettings);

        var face = (DetectorVersionElement)Read(typeof(DetectorVersionElement), Write(FaceDetector()));
        Assert.Equal(4, Assert.IsType<FaceDetectorAdditionalSettings>(face.AdditionalSettings).MaxCount);

        var rule = ((PrjDataPreProcess)Read(typeof(PrjDataPreProcess), Write(PreProcess()))).Rules.Single();
        // Nullable fields that were set read back with their values, while SwapOrder, never set,
        // stays null rather than becoming 0.
        Assert.Equal((2, 100, (int?)null), (rule.CopyOrder!.Value, rule.MinWidth!.Value, rule.SwapOrder));
    }

    [Fact]
    public void ProjectVersionIsReadFromTheProjectRoot()
    {
        // Only the version attribute on the root element matters here; the documents element is
        // left empty.
        var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<project version=\"7\"><documents/></project>"));
        Assert.Equal(7, ProjectVersionChecker.Parse(stream).Version);
    }
}

public class GraphRendererTests
{
    [Fact]
    public void DrawsALaidOutDependencyGraph()
    {
        var graph = new Microsoft.Msagl.Drawing.Graph();
        graph.AddNode(new Microsoft.Msagl.Drawing.Node("ui1") { LabelText = "Photo 〖1〗" });
        graph.AddNode(new Microsoft.Msagl.Drawing.Node("layer2") { LabelText = "Frame" });
        graph.FindNode("layer2").Attr.FillColor = MsColor.PaleGreen;
        var edge = graph.AddEdge("ui1", "layer2");
        edge.LabelText = "FACE";
        edge.Attr.Color = MsColor.Red;
        graph.AddEdge("ui1", "layer3").LabelText = "HAIR";

        var renderer = new GraphRenderer();
        var geometry = new GeometryGraph();
        foreach (var node in graph.Nodes)
            renderer.AddNode(node, geometry);
        foreach (var e in graph.Edges)
            GraphRenderer.AddEdge(e, geometry);
        // Layout has to run before drawing, since it gives the geometry nodes the positions and
        // sizes that DrawFromGraph works from.
        new LayeredLayout(geometry, new SugiyamaLayoutSettings()).Run();

        // CloneAs converts to Rgba32 so the pixels below can be compared with exact color values.
        using var image = renderer.DrawFromGraph(geometry).CloneAs<Rgba32>();

        // Three nodes, though only two were added: the edge to layer3 creates that node.
        Assert.Equal(3, geometry.Nodes.Count);
        var colors = new HashSet<Rgba32>();
        // Collects every distinct pixel color; the checks below only ask that each expected color
        // appears somewhere in the image.
        image.ProcessPixelRows(rows =>
        {
            for (int y = 0; y < rows.Height; y++)
                foreach (var p in rows.GetRowSpan(y))
                    colors.Add(p);
        });
        Assert.Contains(new Rgba32(152, 251, 152), colors); // the filled node
        Assert.Contains(new Rgba32(255, 0, 0), colors);     // the red edge
        Assert.Contains(new Rgba32(0, 0, 0), colors);       // borders and text
    }
}
