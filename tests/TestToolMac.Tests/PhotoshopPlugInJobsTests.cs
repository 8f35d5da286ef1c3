using Photoshop;
using Photoshop.Impl;
using PhotoshopInterop;
using PhotoTestTool2;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The jobs that go through Photoshop's export plug-in and its animation timeline, run in the program as the README
// runs it on a project made by New project with a frame inserted by the Insert menu, each checked by what it leaves:
// the project's resources (the layers' PNGs, the template's XML), the project's file, the PSD Photoshop reads back.
[Collection("Photoshop")]
public class PhotoshopPlugInJobsTests
{
    // New project (animated or not) with the frame "SQ Window" inserted (and the Insert menu's other items given), parsed
    // (Parse PSD, its offer to save the PSD it changed and its "done" alert answered)
    static string[] ParsedProject(string path, bool animated, params string[] inserting) =>
        ["performClose:", "CreateProject:", .. animated ? new[] { "set UseAnimation true" } : [], "OkButtonAction:", path,
            "InsertFrame:", "set layerNameFieldText SQ Window", "OkClick:", .. inserting, "ReparsePsd:", "", ""];

    static async Task Run(params string[] input)
    {
        // Every run ends with SaveProject: and QuitApplication:, and fails on any critical alert.
        var lines = await UiInputJobsTests.Run([.. input, "SaveProject:", "QuitApplication:"]);
        Assert.DoesNotContain(lines, line => line.Contains("[alert critical]"));
    }

    static string NewPath() => Path.Combine(Directory.CreateTempSubdirectory("ttm-plugin").FullName, "card.pttp2");

    /// <summary>
    /// The project is opened again on each call to read its resources path.
    /// </summary>
    static string Resources(string project) => Ptt2Project.Open(project).ResourcesPath;

    // The layers' PNGs among the project's resources, the last written first
    static string[] PngsNewestFirst(string project) =>
        new DirectoryInfo(Resources(project)).GetFiles("*.png").OrderByDescending(f => f.LastWriteTimeUtc).Select(f => f.Name).ToArray();

    // Parse PSD: the plug-in is found, each layer's PNG is exported into the project's resources, the template's XML
    // names the inserted frame (the empty graphic layer above it dropped) and the parse the layer list is loaded from
    // holds each inserted layer
    [Fact]
    public async Task ParsePsd_ExportsTheLayers_AndWritesTheTemplate()
    {
        var project = NewPath();

        await Run(ParsedProject(project, animated: false, "InsertGraphicLayer:", "set layerNameFieldText Clouds", "OkClick:",
            "InsertImage:", "set layerNameFieldText Image Sky", "OkClick:", "InsertSticker:", "set layerNameFieldText Sticker Star", "OkClick:"));

        Assert.Contains("comment=\"User image: SQ Window\"", File.ReadAllText(Path.Combine(Resources(project), "inserttemplate.xml")));
        var parsed = SerializableTemplateInfo.Deserialize(Ptt2Project.Open(project))!.Template.Frames[0].orientations.Values.Single();
        // The four inserted names must all be among the parsed layers' names; other layers are
        // allowed.
        Assert.Subset(parsed.EnumerateAllLayers().Select(l => l.Name).ToHashSet(), new HashSet<string> { "SQ Window", "Clouds", "Image Sky", "Sticker Star" });
        Assert.Contains("frame0_image_0_uv.png", PngsNewestFirst(project));
        Assert.Contains("frame0_basis_0_uv.png", PngsNewestFirst(project));
    }

    // Parse PSD of the frame put in distortion mode (the Layer menu's item on the selected frame, its alert answered)
    // writes it into the template's XML with its displacement map
    [Fact]
    public async Task ParsePsd_OfAFrameInDistortionMode_WritesItsDisplacementMap()
    {
        var project = NewPath();

        // Index 0 selects the frame. Each "" answers an alert raised by the job before it.
        await Run([.. ParsedProject(project, animated: false), "set LayersArrayController.selectionIndex 0", "EnableDisplacementMap:", "", "ReparsePsd:", ""]);

        // The frame is renamed with its distortion prefix ("SQ_DM Window"), and the map's number
        // in its file name can be any digits.
        Assert.Matches("displacement_map=\"frame0_dm_\\d+_uv.png\" comment=\"User image: SQ_DM Window\"", File.ReadAllText(Path.Combine(Resources(project), "inserttemplate.xml")));
    }

    // Reload layer exports the selected layer's PNG again, and no other
    [Fact]
    public async Task ReloadLayer_ExportsThatLayerAgain()
    {
        var project = NewPath();

        await Run([.. ParsedProject(project, animated: false), "set LayersArrayController.selectionIndex 1", "ParseLayer:", ""]);

        // Only the newest PNG is checked, which relies on the reloaded file having the latest
        // write time.
        Assert.Equal("frame0_layer_2_uv.png", PngsNewestFirst(project)[0]);
    }

    // On an animated project (of one PSD, or of a vertical and a horizontal one, whose frames have the same ids),
    // duplicate frame adds a frame to each PSD's timeline and to the project, its PNGs copied
    [Theory]
    [InlineData(false, new[] { "frame1_image_0_uv.png" })]
    [InlineData(true, new[] { "frame1_image_0_v.png", "frame1_image_0_h.png" })]
    public async Task DuplicateFrame_AddsAFrame(bool twoPsds, string[] copied)
    {
        var project = NewPath();
        // These inputs leave only the vertical and horizontal orientations, each in its own PSD.
        string[] twoOrientations = ["set UseUniversalPSD false", "set SquareOrientationSelected false", "set StoriesOrientationSelected false"];

        // Take(2) places the orientation inputs right after "CreateProject:". Skip(2) keeps "set
        // UseAnimation true" and the rest of the dialog's input.
        await Run([.. ParsedProject(project, animated: true).Take(2), .. twoPsds ? twoOrientations : [],
            .. ParsedProject(project, animated: true).Skip(2), "DuplicateFrame:"]);

        // Each PSD has 2 frames after one duplicate: the first and its copy.
        Assert.Equal(twoPsds ? [2, 2] : [2], Ptt2Project.Open(project).GetAllDocuments().Select(doc => doc.FrameDict.Count));
        Assert.All(copied, png => Assert.Contains(png, PngsNewestFirst(project)));
    }

    // Tween frames opens its dialog and adds the frames asked for between the selected frame and the next
    [Fact]
    public async Task TweenFrames_AddsTheFramesAskedFor()
    {
        var project = NewPath();

        await Run([.. ParsedProject(project, animated: true), "DuplicateFrame:", "TweenFrames:", "set FramesCount 2", "OkButtonAction:"]);

        // Two tweened frames between the 2 existing ones give 4.
        Assert.Equal(4, Ptt2Project.Open(project).GetAllDocuments().Single().FrameDict.Count);
    }

    // Reload frame, after a duplicate frame, exports the first frame's layers again as that frame shows them: the photo and
    // the graphic layers are the layers', none the placeholder of a layer hidden in the frame
    [Fact]
    public async Task ReloadFrame_ExportsTheFramesLayersAgain()
    {
        var project = NewPath();

        await Run([.. ParsedProject(project, animated: true), "DuplicateFrame:", "ReparseCurrentFrame:", ""]);

        var written = PngsNewestFirst(project);
        var frame = written.Where(name => name.StartsWith("frame0_")).ToArray();
        // The frame0_ PNGs must be the newest files, in the same order, since Where keeps the
        // newest-first order.
        Assert.Equal(frame, written.Take(frame.Length));
        Assert.Contains("frame0_image_0_uv.png", frame);
        // The placeholder is read from the test output's Data folder, and no exported PNG's bytes
        // may equal it.
        var placeholder = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", "Placeholder_ru.png"));
        Assert.All(frame, name => Assert.NotEqual(placeholder, File.ReadAllBytes(Path.Combine(Resources(project), name))));
    }

    // Reload layer in all frames exports the layer of each frame again; in the current frame, of that frame only
    [Theory]
    [InlineData("ParseLayerInAllFrames:", new[] { "frame0_layer_2_uv.png", "frame1_layer_2_uv.png" })]
    [InlineData("ParseLayerInCurrentFrame:", new[] { "frame0_layer_2_uv.png" })]
    public async Task ReloadLayerInFrames_ExportsThatLayerOfTheFramesNamed(string item, string[] refreshed)
    {
        var project = NewPath();

        await Run([.. ParsedProject(project, animated: true), "DuplicateFrame:", "set LayersArrayController.selectionIndex 1", item, ""]);

        // Both sides are ordered because only which files were rewritten is checked, not their
        // order within the newest.
        Assert.Equal(refreshed.Order(), PngsNewestFirst(project).Take(refreshed.Length).Order());
    }

    // Reload frame delays reads the delays the PSD's timeline has now (changed in Photoshop) into the template
    [Fact]
    public async Task ReloadFrameDelays_ReadsTheTimelinesDelays()
    {
        var first = NewPath();
        var project = Path.Combine(Path.GetDirectoryName(first)!, "copy.pttp2");
        await Run([.. ParsedProject(first, animated: true), "SaveProjectAs:", project]);
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = ((JSApplication)app).Open(Path.ChangeExtension(project, ".psd"));
            TimelineUtils.SetFrameDelay(app, 500, 0);
            // The delay set just before is kept because the PSD is closed with psSaveChanges.
            doc.Close(PsSaveOptions.psSaveChanges);
        });

        await Run("performClose:", "OpenProject:", project, "ReparseFrameDelays:", "");

        Assert.Contains("<DELAY>500</DELAY>", File.ReadAllText(Path.Combine(Resources(project), "animationtemplate.xml")));
    }

    // Edit project switches animation on: the PSD gets its frame animation; off (its question answered): the PSD's
    // timeline is deleted; the project says so each time, and Save As keeps the PSD as it is
    [Theory]
    [InlineData(false, "true", TimelineType.FRAME_ANIMATION)]
    [InlineData(true, "false", TimelineType.NONE)]
    public async Task EditProject_SwitchesAnimationOnAndOff(bool animated, string useAnimation, TimelineType timeline)
    {
        var first = NewPath();
        var project = Path.Combine(Path.GetDirectoryName(first)!, "copy.pttp2");

        // Switching animation off asks a question; the extra "1" line answers it.
        await Run([.. ParsedProject(first, animated), "EditProject:", "set UseAnimation " + useAnimation, "OkButtonAction:",
            .. animated ? new[] { "1" } : [], "SaveProjectAs:", project]);

        Assert.Equal(!animated, Ptt2Project.Open(project).IsAnimated);
        // The starting value is neither expected type, so if the callback does not run the
        // assertion fails.
        var found = TimelineType.VIDEO_TIMELINE;
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = ((JSApplication)app).Open(Path.ChangeExtension(project, ".psd"));
            found = TimelineUtils.GetTimelineType(app);
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
        Assert.Equal(timeline, found);
    }
}
