using Photoshop;
using Photoshop.Impl;
using PhotoshopInterop;
using PhotoTestTool2;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The jobs that make and change a template's layers in Photoshop, run in the program as the README runs it:
// New project, the Insert menu, Save As, the project of the PSD open at launch. Each is checked by what it
// leaves: the project and its PSDs, whose layers Photoshop reads back when it opens them again.
[Collection("Photoshop")]
public class PhotoshopLayersJobsTests
{
    // The layers of a PSD as Photoshop opens it: each one's path of names (a set's content under it), and its kind
    // (null for a set)
    internal static List<(string Path, PsLayerKind? Kind)> LayersOf(string psd)
    {
        var found = new List<(string, PsLayerKind?)>();
        void Add(Photoshop.Layers layers, string under)
        {
            // Layers holds both sets and art layers, so each item is tested for LayerSet first;
            // anything else is taken as an ArtLayer.
            foreach (var layer in layers.Cast<object>())
                if (layer is LayerSet set)
                {
                    // A set is added before its content, so its path comes before its children's.
                    // Only top-level entries have no "/", which TopSets relies on.
                    found.Add((under + set.Name, null));
                    Add(set.Layers, under + set.Name + "/");
                }
                else
                    found.Add((under + ((ArtLayer)layer).Name, ((ArtLayer)layer).Kind));
        }
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = ((JSApplication)app).Open(psd);
            Add(doc.Layers, "");
            // The PSD is closed without saving, so reading it back leaves the file exactly as the
            // job wrote it.
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
        return found;
    }

    // New project's input: the dialog, its orientations, OK, the project's path in the save panel
    static string[] NewProject(string path, bool allOrientations = false) =>
        ["performClose:", "CreateProject:", .. allOrientations ? new[] { "set UseUniversalPSD false" } : [], "OkButtonAction:", path];

    // New project of four orientations writes the project and a PSD for each, each with its frame (a smart object)
    // and its graphic layer sets, as a second opening reads them
    [Fact]
    public async Task NewProject_WritesTheProjectAndItsPsds_WhoseLayersAreReadBack()
    {
        // Each test gets its own temporary folder, so the PSDs that one run writes next to
        // card.pttp2 never collide with another run's.
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");

        // With allOrientations set, the dialog gets "set UseUniversalPSD false", which gives one
        // PSD per orientation instead of a single one.
        await UiInputJobsTests.Run(NewProject(project, allOrientations: true));

        Assert.True(File.Exists(project));
        foreach (var suffix in new[] { "v", "h", "sq", "st" })
        {
            // ChangeExtension with null drops ".pttp2", so ".../card" becomes ".../card_v.psd" for
            // suffix "v".
            var layers = LayersOf(Path.ChangeExtension(project, null) + $"_{suffix}.psd");
            // in the orientation's layer set
            Assert.Contains(layers, l => l.Path.EndsWith($"/{UserImage.FrameDefaultName} (Blank template put here) [{suffix}]")
                && l.Kind == PsLayerKind.psSmartObjectLayer);
            // Only sets (Kind null) whose path ends in the orientation's "[suffix]" are counted,
            // and there must be exactly three.
            Assert.Equal(3, layers.Count(l => l.Kind is null && l.Path.EndsWith($"[{suffix}]")));
        }
    }

    // Each Insert menu item adds its layer (or layer set) with the name its dialog gave; Save As copies the
    // project's PSD, where it is found again
    [Theory]
    [InlineData("InsertFrame:", "SQ Window", PsLayerKind.psSmartObjectLayer)]
    [InlineData("InsertFigureWithoutCrop:", "FSQ Person", PsLayerKind.psSmartObjectLayer)]
    [InlineData("InsertFigureCropped:", "FSQR Person", PsLayerKind.psSmartObjectLayer)]
    [InlineData("InsertFaceWarpMeshLayer:", "FWM Smile", PsLayerKind.psSmartObjectLayer)]
    [InlineData("InsertGraphicLayer:", "Clouds", null)]
    [InlineData("InsertFace:", "Face Region Smile", PsLayerKind.psSmartObjectLayer)]
    [InlineData("InsertImage:", "Image Sky", null)]
    [InlineData("InsertSticker:", "Sticker Star", null)]
    public async Task InsertMenuItem_AddsItsLayerWithTheGivenName_KeptBySaveAs(string item, string name, PsLayerKind? kind)
    {
        var folder = Directory.CreateTempSubdirectory("ttm-layers").FullName;

        // Save As goes to copy.pttp2, and the check reads copy.psd, so Save As must write the PSD
        // under the new project's name.
        await UiInputJobsTests.Run([.. NewProject(Path.Combine(folder, "card.pttp2")), item, "set layerNameFieldText " + name, "OkClick:",
            "SaveProjectAs:", Path.Combine(folder, "copy.pttp2")]);

        // The tuple must match exactly: a top-level path (no "/") with that kind, where null means
        // a layer set.
        Assert.Contains((name, kind), LayersOf(Path.Combine(folder, "copy.psd")));
    }

    // New project of the given orientations (one PSD for them all, or one each), parsed (its offer to save the PSD it
    // changed and its "done" alert answered)
    static string[] ParsedProject(string path, bool onePsd, params string[] orientations) =>
        ["performClose:", "CreateProject:", "set UseUniversalPSD false", .. onePsd ? new[] { "set UseMultiplePSD false" } : [],
            .. new[] { "Horizontal", "Square", "Stories" }.Except(orientations).Select(o => $"set {o}OrientationSelected false"),
            "OkButtonAction:", path, "ReparsePsd:", "", ""];

    // The orientations' layer sets at the top of a PSD
    static IEnumerable<string> TopSets(string psd) => LayersOf(psd).Where(l => l.Kind is null && !l.Path.Contains('/')).Select(l => l.Path);

    // Split of a project of one PSD holding four orientations writes a PSD for each, holding its orientation's set
    // (the reparse asked for and its "done" alert answered)
    [Fact]
    public async Task SplitOrientations_WritesAPsdForEachOrientation()
    {
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");

        // Each "" answers, in order, one dialog or alert the jobs raise. Dropping one shifts every
        // later input.
        await UiInputJobsTests.Run([.. ParsedProject(project, onePsd: true, "Vertical", "Horizontal", "Square", "Stories"),
            "SplitOrientations:", "click OkAction:", "", "", "SaveProject:"]);

        foreach (var (suffix, orientation) in new[] { ("v", "Vertical"), ("h", "Horizontal"), ("sq", "Square"), ("st", "Stories") })
            Assert.Equal([orientation], TopSets(Path.ChangeExtension(project, null) + $"_{suffix}.psd"));
    }

    // Join of a project of four PSDs writes one PSD holding the four orientations' sets (the warning on their sizes,
    // the reparse and its "done" alert answered)
    [Fact]
    public async Task JoinOrientations_WritesOnePsdOfThemAll()
    {
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");

        // The "" right after MergeOrientations: answers the warning on the orientations' sizes,
        // before the OK click.
        await UiInputJobsTests.Run([.. ParsedProject(project, onePsd: false, "Vertical", "Horizontal", "Square", "Stories"),
            "MergeOrientations:", "", "click OkAction:", "", "", "SaveProject:"]);

        // Order() is applied because the order of the top-level sets in the joined PSD is not
        // checked, only which ones they are.
        Assert.Equal(["Horizontal", "Square", "Stories", "Vertical"], TopSets(Path.ChangeExtension(project, ".psd")).Order());
    }

    // Insert orientation copies the vertical orientation of a project into a new PSD as the horizontal one chosen
    // among the destinations (after the empty choice)
    [Fact]
    public async Task InsertOrientation_WritesTheNewOrientationsPsd()
    {
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");

        // Index 1 is chosen because index 0 is the empty choice.
        await UiInputJobsTests.Run([.. ParsedProject(project, onePsd: false, "Vertical"),
            "InsertOrientation:", "set destinationsArrayController.selectionIndex 1", "click OkButtonAction:", "", "", "SaveProject:"]);

        Assert.Equal(["Horizontal"], TopSets(Path.ChangeExtension(project, null) + "_h.psd"));
    }

    // Insert orientation copies a parsed universal project's orientation as the vertical one and renames it horizontal
    // (each the first orientation offered, after the empty choice); the parse it asks for (its "done" alert answered)
    // puts both into the template, which quitting saves (the end of input answering its question with the default, Yes)
    [Fact]
    public async Task InsertOrientation_FromUniversal_IsParsed()
    {
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");

        // No SaveProject: is sent. The template is saved when input ends and the quit question
        // takes its default answer.
        var lines = await UiInputJobsTests.Run([.. NewProject(project), "ReparsePsd:", "", "", "InsertOrientation:",
            "set destinationsArrayController.selectionIndex 1", "set renameArrayController.selectionIndex 1", "click OkButtonAction:", "", ""]);

        // Two "done" lines are expected: one for the ReparsePsd: asked for here, and one for the
        // parse that InsertOrientation: asks for.
        Assert.Equal(2, lines.Count(line => line == "Parse PSD done"));
        // The keys are ordered so the result does not depend on dictionary order; Vertical is
        // expected before Horizontal in that enum's order.
        Assert.Equal([TemplateOrientation.Vertical, TemplateOrientation.Horizontal],
            SerializableTemplateInfo.Deserialize(Ptt2Project.Open(project))!.Template.Frames[0].orientations.Keys.Order());
    }

    // Parse PSD of a face whose correction colour its user filled (a solid colour layer in the face's smart object)
    // reads that colour, through a colour sampler, into the face's insertion method
    [Fact]
    public async Task ParsePsd_ReadsTheFacesCorrectionColour()
    {
        var folder = Directory.CreateTempSubdirectory("ttm-layers").FullName;
        var project = Path.Combine(folder, "copy.pttp2");
        await UiInputJobsTests.Run([.. NewProject(Path.Combine(folder, "card.pttp2")), "InsertFace:", "set layerNameFieldText Face Region Smile", "OkClick:",
            "SaveProjectAs:", project]);
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = ((JSApplication)app).Open(Path.ChangeExtension(project, ".psd"));
            // The face layer is made active so that SmartObjectEditor edits that smart object.
            doc.ActiveLayer = doc.ArtLayers["Face Region Smile"];
            using (var face = new SmartObjectEditor(app))
            {
                // Single throws if the smart object has no correction colour layer, or more than
                // one, under either name.
                face.doc.ArtLayers.Cast<ArtLayer>().Single(l => l.Name is UserImage.faceCorrectionColorName or UserImage.faceCorrectionColorNameEn).Delete();
                // The rectangle covers the whole smart object in 200,100,50, the colour the final
                // assertion looks for.
                PhotoUtils.DrawRectangle(app, 0, 0, face.doc.Width, face.doc.Height, 200, 100, 50);
                // The drawn layer is given the default correction colour name, so Parse PSD finds
                // it.
                face.doc.ActiveLayerAsArtLayer().Name = UserImage.FaceCorrectionColorDefaultName;
            }
            // The document is saved in place first, so the later close without saving loses
            // nothing.
            doc.Save();
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });

        await UiInputJobsTests.Run(["OpenProject:", project, "ReparsePsd:", "", "SaveProject:"]);

        Assert.Contains("correction_color=(200,100,50)", File.ReadAllText(project));
    }

    // Parse PSD after inserting a face and a sticker asks to save the changed PSD (OK, then its "done" alert answered),
    // which holds them when opened again
    [Fact]
    public async Task ParsePsd_AfterInserting_SavesTheChangedPsd()
    {
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");

        var lines = await UiInputJobsTests.Run([.. NewProject(project), "InsertFace:", "set layerNameFieldText Face Region Smile", "OkClick:",
            "InsertSticker:", "set layerNameFieldText Sticker Star", "OkClick:", "ReparsePsd:", "", ""]);

        // This alert line shows that the offer to save the changed PSD was shown.
        Assert.Contains("[alert warning] Save", lines);
        var layers = LayersOf(Path.ChangeExtension(project, ".psd"));
        Assert.Contains(("Face Region Smile", PsLayerKind.psSmartObjectLayer), layers);
        Assert.Contains(("Sticker Star", null), layers);
    }

    // Photoshop started with a project's PSD: the program opens that project at its launch
    [Fact]
    public async Task ProjectOfThePsdOpenAtLaunch_IsOpened()
    {
        var project = Path.Combine(Directory.CreateTempSubdirectory("ttm-layers").FullName, "card.pttp2");
        await UiInputJobsTests.Run(NewProject(project));

        // Input is empty. PHOTOSHOP_OPEN names the PSD Photoshop has open at launch.
        var lines = await UiInputJobsTests.Run([], new Dictionary<string, string> { ["PHOTOSHOP_OPEN"] = Path.ChangeExtension(project, ".psd") });

        // The window title starts with the project's name without its extension.
        Assert.Contains(lines, line => line.Contains("[window] card - "));
    }

    // A project of one vertical PSD whose frame "SQ Window" (a smart object below a graphic layer set) its template,
    // parsed before and cached beside it, has for its photo layer
    static string FrameProject()
    {
        var dir = Directory.CreateTempSubdirectory("ttm-layers").FullName;
        var psd = Path.Combine(dir, "card_v.psd");
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = app.Documents.Add(400, 300, 72.0, "card");
            var frame = doc.ArtLayers.Add();
            frame.Name = "SQ Window";
            // newPlacedLayer turns the active layer, the frame just added, into a smart object. It
            // must run before the set is added.
            app.ExecuteAction(app.StringIDToTypeID("newPlacedLayer"), null, PsDialogModes.psDisplayNoDialogs);
            // The set is added after the frame, so it lies above it and becomes the targeted layer
            // that SelectLayerInPhotoshop: has to move away from.
            doc.LayerSets.Add().Name = "Graphic";
            doc.SaveAs(psd, System.Reflection.Missing.Value, false);
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
        var project = Ptt2Project.Temporary();
        // The PSD is registered as the project's vertical document.
        project.SetDocumentByTypeAndPath(Ptt2Project.GetDocTypeByOrientation(TemplateOrientation.Vertical), psd);
        var path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);
        var built = new TemplateBuilder(1, TemplateOrientation.Vertical);
        // The resources folder must exist before the layers' PNGs are written into it.
        Directory.CreateDirectory(project.ResourcesPath);
        // Each layer gets layer{Id}.png: the user image with id 2 and the background basis layer.
        foreach (var layer in new TemplateLayerInfoBase[] { built.UserImage(2, "SQ Window", orientation: TemplateOrientation.Vertical), built[TemplateOrientation.Vertical].BackgroundBasisLayer })
            ProgramWindowsTests.LayerPng(layer, Path.Combine(project.ResourcesPath, $"layer{layer.Id}.png"));
        SerializableTemplateInfo.Serialize(built.Template, project);
        return path;
    }

    // The Layer menu's distortion and fixed-ratio items rename the selected photo layer's frame in its PSD with
    // their prefix (the alert saying so answered), which Save As keeps
    [Theory]
    [InlineData("EnableDisplacementMap:")]
    [InlineData("EnableFixedRatio:")]
    public async Task DistortionAndFixedRatio_RenameTheFrameWithTheirPrefix(string item)
    {
        var project = FrameProject();

        await UiInputJobsTests.Run(["OpenProject:", project, item, "", "SaveProjectAs:", Path.Combine(Path.GetDirectoryName(project)!, "copy.pttp2")]);

        var renamed = item == "EnableFixedRatio:" ? UserImage.AddFixedRatioPrefix("SQ Window") : UserImage.AddDisplacementMapPrefix("SQ Window");
        Assert.Contains((renamed, PsLayerKind.psSmartObjectLayer), LayersOf(Path.Combine(Path.GetDirectoryName(project)!, "copy_v.psd")));
    }

    // Select layer in Photoshop makes the selected photo layer's frame the PSD's target layer (its document had the
    // graphic set targeted), which Save As keeps
    [Fact]
    public async Task SelectLayerInPhotoshop_TargetsTheFrame()
    {
        var project = FrameProject();

        await UiInputJobsTests.Run(["OpenProject:", project, "SelectLayerInPhotoshop:", "SaveProjectAs:", Path.Combine(Path.GetDirectoryName(project)!, "copy.pttp2")]);

        string? target = null;
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = ((JSApplication)app).Open(Path.Combine(Path.GetDirectoryName(project)!, "copy_v.psd"));
            // ActiveLayerAsWrapper reads the target whether it is an art layer or a set.
            target = doc.ActiveLayerAsWrapper().Name;
            doc.Close(PsSaveOptions.psDoNotSaveChanges);
        });
        Assert.Equal("SQ Window", target);
    }

    // Enable distortion for the active layer renames the PSD's active layer, a frame, with the distortion prefix
    [Fact]
    public async Task DistortionForTheActiveLayer_RenamesTheActiveFrame()
    {
        var project = FrameProject();

        // SelectLayerInPhotoshop: first makes the frame the active layer; without it, the active
        // layer would be the Graphic set.
        await UiInputJobsTests.Run(["OpenProject:", project, "SelectLayerInPhotoshop:", "EnableDisplacementMapForActiveLayer:", "",
            "SaveProjectAs:", Path.Combine(Path.GetDirectoryName(project)!, "copy.pttp2")]);

        Assert.Contains((UserImage.AddDisplacementMapPrefix("SQ Window"), PsLayerKind.psSmartObjectLayer),
            LayersOf(Path.Combine(Path.GetDirectoryName(project)!, "copy_v.psd")));
    }

    // Change layer type to figure renames the selected photo layer's frame with the figure's prefix (the done message
    // answered), which Save As keeps
    [Fact]
    public async Task ChangeLayerType_RenamesTheFrameAsAFigure()
    {
        var project = FrameProject();

        await UiInputJobsTests.Run(["OpenProject:", project, "ChangeLayerType: Change user photo region type to figure", "",
            "SaveProjectAs:", Path.Combine(Path.GetDirectoryName(project)!, "copy.pttp2")]);

        // The expected name is the figure prefix plus the frame's name with its prefix removed.
        Assert.Contains((UserImage.GetPrefix(UserImage.UserImageType.FIGURE) + UserImage.GetUnprefixedLayerName("SQ Window"), PsLayerKind.psSmartObjectLayer),
            LayersOf(Path.Combine(Path.GetDirectoryName(project)!, "copy_v.psd")));
    }
}
