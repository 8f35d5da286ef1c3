using System.Text;
using Photoshop;
using Photoshop.Impl;
using Photoshop.PhotoshopInterop;
using PhotoshopInterop;
using PhotoTestTool2;
using PSWrapper;
using Xunit;

namespace TestToolMac.Tests;

// The program's whole way to Photoshop: PhotoshopInteropMac's factory, PSWrapper's executer with the heartbeat helper, JSXPluginConnectionMac's
// ScriptingBridge connection, and Photoshop's stand-in with the JSX plug-in answering inside it.
[Collection("Photoshop")]
public class PhotoshopHostTests
{
    // Photoshop in this process, the core's helpers (PS, as TimelineUtils and PhotoUtils use it) reaching it as the program's do
    internal static void WithPhotoshop(Action<Application> use)
    {
        var factory = new PhotoshopFactoryMac(() => false);
        PS.InitFactory(factory);
        var app = factory.CreateApplication();
        try
        {
            use(app);
        }
        finally
        {
            // Runs even when an assertion inside use fails.
            factory.TeardownApplication(app);
        }
    }

    // CheckPhotoshop's test: the version Photoshop reports is at least 22.3.1.
    [Fact]
    public void Version_IsReadFromPhotoshop() =>
        WithPhotoshop(app => Assert.True(new Version(app.Version) >= new Version(22, 3, 1)));

    // Layers and layer sets made by scripts keep the names set on them, and know where they are.
    [Fact]
    public void LayersMadeInANewDocument_AreReadBack()
    {
        WithPhotoshop(app =>
        {
            var doc = app.Documents.Add(300, 200, 72.0, "Template");
            var set = doc.LayerSets.Add();
            var layer = set.ArtLayers.Add();
            set.Name = "Faces";
            layer.Name = "Face 1";
        });
        // In a second session, the document made in the first is still open and active after its
        // application was torn down.
        WithPhotoshop(app =>
        {
            var doc = app.ActiveDocument;
            // Indexes are 1-based: the set's only art layer is at 1.
            var layer = doc.LayerSets["Faces"].ArtLayers[1];
            Assert.Equal(("Template", 300.0, "Face 1"), (doc.Name, doc.Width, layer.Name));
            Assert.Equal("Faces", ((LayerSet)layer.Parent).Name);
            // Listed top to bottom: the set above the new document's Background.
            Assert.Equal(["Faces", "Background"], doc.Layers.Cast<object>().Select(l => l is LayerSet s ? s.Name : ((ArtLayer)l).Name));
            // Closed unsaved so it is not left active for later tests.
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
    }

    // A document opened from a PSD has the size and resolution its header gives.
    [Fact]
    public void OpenedPsd_ReportsItsSize()
    {
        var path = Path.Combine(Directory.CreateTempSubdirectory("psd").FullName, "photo.psd");
        File.WriteAllBytes(path, Psd(64, 48, 300));
        WithPhotoshop(app =>
        {
            // Open is reached through JSApplication.
            var doc = ((JSApplication)app).Open(path);
            Assert.Equal(("photo.psd", 64.0, 48.0, 300.0), (doc.Name, doc.Width, doc.Height, doc.Resolution));
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
    }

    // A script that fails inside Photoshop comes back as the plug-in's error, with the line it stopped at.
    [Fact]
    public void ScriptError_IsThrownWithItsLine()
    {
        WithPhotoshop(app =>
        {
            var doc = app.Documents.Add(10, 10);
            var ex = Assert.Throws<JSXEvalException>(() => doc.ArtLayers["No such layer"]);
            // The failing getByName is on the script's first line.
            Assert.Equal((PSWrapper.PSWrapper.kJSScriptExecutionError, 1), (ex.ErrorCode, ex.LineNumber));
            Assert.Contains("getByName(\"No such layer\")", ex.LineOfCode);
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
    }

    // A flat 8-bit RGB PSD: header, a resolution resource, no layers, white raw image data.
    internal static byte[] Psd(int width, int height, int resolution)
    {
        var s = new MemoryStream();
        // Writes v as n big-endian bytes, the way PSD stores every number.
        void Be(long v, int n) { for (var i = n - 1; i >= 0; i--) s.WriteByte((byte)(v >> (8 * i))); }
        s.Write("8BPS"u8);
        // Version 1, six reserved bytes, 3 channels, height before width, 8 bits per channel,
        // colour mode 3 (RGB).
        Be(1, 2); Be(0, 6); Be(3, 2); Be(height, 4); Be(width, 4); Be(8, 2); Be(3, 2);
        // No colour mode data.
        Be(0, 4);
        // 28 bytes of resources: signature 4, id 2, empty padded name 2, size 4, data 16. 0x03ED
        // is the resolution resource.
        Be(28, 4); s.Write("8BIM"u8); Be(0x03ED, 2); Be(0, 2); Be(16, 4);
        // Resolution is 16.16 fixed point (300 → 0x012C0000), with unit 1, pixels per inch, for
        // both axes.
        Be(resolution << 16, 4); Be(1, 2); Be(1, 2); Be(resolution << 16, 4); Be(1, 2); Be(1, 2);
        // No layer and mask information.
        Be(0, 4);
        // Compression 0 is raw: three planes of width × height bytes, all white. At 64 × 48 that
        // is 9216 bytes.
        Be(0, 2); s.Write(Enumerable.Repeat((byte)255, 3 * width * height).ToArray());
        return s.ToArray();
    }
}
