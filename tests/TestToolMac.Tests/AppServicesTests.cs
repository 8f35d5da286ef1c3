using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using PhotoTestTool2;
using PhotoTestTool2.CustomUI.MaskDependencies;
using PhotoTestTool2.Project;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using SystemDialogs;
using Xunit;
using DynamicMaskGeometry = PhotoTestTool2.TemplateExport.DynamicMaskGeometry;
using DynamicMaskInfo = PhotoTestTool2.TemplateExport.DynamicMaskInfo;
using MsColor = Microsoft.Msagl.Drawing.Color;
using ProjectDocument = PhotoTestTool2.Project.Xml.Document;

namespace TestToolMac.Tests;

// The settings form's OK (SettingsHelper.OkHandler): what it refuses, before anything is saved.
public class SettingsFormTests
{
    // The form as the user left it: the settings as they are, with the processing host typed in.
    private sealed class Form : SettingsHelper.ISettingsUI
    {
        public bool ShowGreetingsForm { get; set; }
        public bool DoNotShowDetectionEditorWarning { get; set; }
        public bool ZoomOptimizationEnabled { get; set; }
        public bool FixZoomMode { get; set; }
        public bool JsxHostProgressIndicator { get; set; }
        /// <summary>
        /// Starts from the saved value, so a test that leaves it alone offers OkHandler the path
        /// already saved.
        /// </summary>
        public string FavoritesPath { get; set; } = Settings.Default.FavoritesPhotosPath;
        public bool ManualWorkersLimit { get; set; }
        public int MaxWorkers { get; set; }
        public int TemplateUploadTimeoutMs { get; set; }
        public int TestPhotoUploadTimeoutMs { get; set; }
        public int ProcessingTimeoutMs { get; set; }
        public bool UseTestProcessingHost { get; set; }
        public string TestProcessingHost { get; set; } = Settings.Default.TestProcessingHost;
        public bool UseLocalProcessingByDefault { get; set; }
    }

    // Answers every question No, and keeps what it was shown.
    private sealed class User : IUserInteractionProvider
    {
        public readonly List<(string Text, UserResponseOption Buttons)> Shown = [];

        public UserResponse Show(string text, string? caption, UserResponseOption buttons, MessageType icon, MessageDefaultButton defaultButton, string? helpFilePath)
        {
            Shown.Add((text, buttons));
            // No is the answer that keeps the form open when OkHandler asks whether to keep a test
            // server that does not answer; every other message gets Ok.
            return buttons == UserResponseOption.YES_NO ? UserResponse.No : UserResponse.Ok;
        }
        /// <summary>
        /// No test here should open a file or folder dialog; reaching one throws and fails the
        /// test.
        /// </summary>
        public string[] SelectFileToRead(SelectFileToReadOptions? options) => throw new NotSupportedException();
        public string SelectFileToWrite(SelectFileToWriteOptions? options) => throw new NotSupportedException();
        public string[] SelectFolder(SelectFolderOptions? options) => throw new NotSupportedException();
        public void ShowInExplorer(string path, bool openTarget) => throw new NotSupportedException();
    }

    // A new processing host must be a server's root address: anything else is refused with its message.
    [Theory]
    [InlineData("worker.example")]
    [InlineData("http://127.0.0.1:8080/template_upload_3.php")]
    public void Ok_RefusesAProcessingHostThatIsNotAServerRoot(string host)
    {
        // Read before OK, so the last assertion can show that nothing was saved.
        string before = Settings.Default.TestProcessingHost;
        var user = new User();

        bool accepted = new SettingsHelper(user, new Form { TestProcessingHost = host }).OkHandler();

        Assert.False(accepted);
        Assert.Equal(StringResources.SettingsFormInvalidProcessingHost, Assert.Single(user.Shown).Text);
        Assert.Equal(before, Settings.Default.TestProcessingHost);
    }

    // The test server chosen must answer (a HEAD of its template_upload_3.php); when it does not, the user is
    // asked whether to keep it, and No keeps the form open with nothing saved. The server is this machine, on
    // a port nothing listens on.
    [Fact]
    public void Ok_AsksBeforeKeepingATestServerThatDoesNotAnswer()
    {
        // Port 0 lets the system pick a free port; stopping the listener at once leaves nothing
        // listening there, so the probe finds no server.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        string host = $"http://127.0.0.1:{port}/";
        // Kept to show below that the session setting is left as it was.
        bool usedBefore = SessionSettings.Default.UseTestProcessingHost;
        var user = new User();

        bool accepted = new SettingsHelper(user, new Form { TestProcessingHost = host, UseTestProcessingHost = true }).OkHandler();

        Assert.False(accepted);
        var (text, buttons) = Assert.Single(user.Shown);
        Assert.Equal(UserResponseOption.YES_NO, buttons);
        // The formatted message is only the start of the text shown; more may follow it.
        Assert.StartsWith(string.Format(StringResources.TestServerUnavailableErrorMessageFmt, host), text);
        Assert.NotEqual(host, Settings.Default.TestProcessingHost);
        Assert.Equal(usedBefore, SessionSettings.Default.UseTestProcessingHost);
    }
}

// The dependency scheme of a template (Template menu, and the apply-mask editor's graph of a mask cycle).
public class MaskDependencyGraphTests
{
    /// <summary>
    /// Only the source photo and the kind vary in these tests; the other constructor arguments stay
    /// fixed.
    /// </summary>
    private static DynamicMaskInfo MaskOf(TemplateUserImageInfo source, DynamicMaskKind kind) =>
        new(source, new DynamicMaskType(kind), false, DynamicMaskInfo.MaskBlendModeEnum.MULTIPLY, false);

    // Every photo and layer of the orientation is a node (a photo with its index); a photo placed by another's
    // mask and a layer masked by a photo get an edge from the photo they depend on, named after the mask.
    [Fact]
    public void Scheme_LinksEachLayerToThePhotosItDependsOn()
    {
        var built = new TemplateBuilder();
        var face = built.UserImage(1, "face");
        var body = built.UserImage(2, "body");
        // A label is the name and the photo's index in 〖〗: face keeps index 0, body gets 1, and
        // the layer paper has none.
        body.ImageIndex = 1;
        var paper = built.Layer(3, "paper");
        // face's FIGURE mask places body, giving the edge ui1 → ui2 (a photo's node is ui<id>);
        // body's HAIR mask on paper gives ui2 → layer3.
        body.DynamicPosition.DynamicMasks.Add(MaskOf(face, DynamicMaskKind.FIGURE));
        paper.DynamicMask.DynamicMasks.Add(MaskOf(body, DynamicMaskKind.HAIR));

        var graph = new DynamicMasksAndPositionGraphWorker().CreateSimpleGraph(built[TemplateOrientation.Universal]);

        Assert.Equal(["face 〖0〗", "body 〖1〗", "paper"], graph.Nodes.Select(n => n.LabelText));
        // Position edges are asserted dark green and layer mask edges dark blue, each labelled
        // with the mask kind's friendly name.
        Assert.Equal(
            [("ui1", "ui2", new DynamicMaskType(DynamicMaskKind.FIGURE).GetFriendlyName(), MsColor.DarkGreen),
             ("ui2", "layer3", new DynamicMaskType(DynamicMaskKind.HAIR).GetFriendlyName(), MsColor.DarkBlue)],
            graph.Edges.Select(e => (e.SourceNode.Id, e.TargetNode.Id, e.LabelText, e.Attr.Color)));
    }

    // The position graph of a cycle the editor refuses: the photo being edited, with the position it would
    // take, closes the cycle, whose edges are drawn in the cycle's colour; a photo placed by nothing is marked
    // independent. It is drawn as the image the editor shows.
    [Fact]
    public void PositionGraph_ShowsTheCycleTheEditedPositionCloses()
    {
        var built = new TemplateBuilder();
        var a = built.UserImage(1, "a");
        var b = built.UserImage(2, "b");
        var c = built.UserImage(3, "c");
        // b places a (edge ui2 → ui1); the edited position of b, made from a's FACE mask, adds ui1
        // → ui2, so b → a → b is the cycle.
        a.DynamicPosition.DynamicMasks.Add(MaskOf(b, DynamicMaskKind.FIGURE));
        var edited = new DynamicMaskGeometry { DynamicMasks = [MaskOf(a, DynamicMaskKind.FACE)] };
        var worker = new DynamicPositionGraphWorker(highlightCycle: true);

        // b is drawn with edited as its position, which gives the second edge of the cycle.
        var graph = worker.CreateSimpleGraph(built[TemplateOrientation.Universal], b, edited);
        GraphWorkerBase.HighlightCycle([b, a], graph);

        Assert.Equal(
            [("ui2", "ui1", GraphWorkerBase.CycleEdgeColor), ("ui1", "ui2", GraphWorkerBase.CycleEdgeColor)],
            graph.Edges.Select(e => (e.SourceNode.Id, e.TargetNode.Id, e.Attr.Color)));
        // b, the photo being edited, is filled royal blue; c, which nothing places, is filled pale
        // green.
        Assert.Equal(MsColor.RoyalBlue, graph.FindNode("ui2").Attr.FillColor);
        Assert.Equal(MsColor.PaleGreen, graph.FindNode("ui3").Attr.FillColor);

        // Drawn by a fresh worker from the same template, photo, edited position and cycle; only
        // that the PNG decodes to a non-empty image is checked.
        using var png = new DynamicPositionGraphWorker(highlightCycle: true).CreateGraphAndSaveImage(built[TemplateOrientation.Universal], b, edited, [b, a]);
        using var image = SixLabors.ImageSharp.Image.Load(png);
        Assert.True(image.Width > 0 && image.Height > 0);
    }
}

// Opening a project written in an earlier format (TestTool.OpenProject asks, then migrates and saves it).
public class MigrationTests
{
    [Fact]
    public void AnOlderProject_IsMigratedToTheCurrentFormat_ACurrentOneIsNot()
    {
        var dir = Directory.CreateTempSubdirectory("migration").FullName;
        // A sticker project with one vertical document, saved in the current format, so no
        // migration is asked for.
        var project = Ptt2Project.Temporary();
        project.SetDocumentByTypeAndPath(ProjectDocument.TYPE.Vertical, Path.Combine(dir, "card_v.psd"));
        project.Type = ProjectType.STICKER;
        string path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);
        Assert.False(MigrationService.CheckProjectVersion(path).needToMigrate);

        var xml = XDocument.Load(path);
        // Only the version attribute is set back to 60; the rest of the file stays in the current
        // format.
        xml.Root!.SetAttributeValue("version", 60);
        xml.Save(path);
        var check = MigrationService.CheckProjectVersion(path);
        Assert.Equal((true, 60), (check.needToMigrate, check.projectVersion));

        var migrated = MigrationService.Migrate(null!, path, check.projectVersion, null!, null!);
        Assert.Equal(Ptt2Project.FORMAT_VERSION, (int)XDocument.Parse(migrated.data).Root!.Attribute("version")!);
        // Opened from the migrated text: the project type and the vertical document's path must
        // survive the migration.
        var opened = Ptt2Project.Open(path, migrated.data);
        Assert.Equal((ProjectType.STICKER, Path.Combine(dir, "card_v.psd")), (opened.Type, opened.GetDocument(ProjectDocument.TYPE.Vertical).Path));
        // Going from version 60 asks for no PSD to be saved.
        Assert.False(migrated.needToSavePSD);
    }
}
