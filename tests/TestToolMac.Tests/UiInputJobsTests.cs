using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The jobs that standard input reaches through the program's own menus and controls, in the running program as
// the README runs it: each checked by its result (the project that opens, the project file saved, the windows shown).
[Collection("Photoshop")]
public class UiInputJobsTests
{
    // A project of one vertical document (or of the orientation given; its PSD there or gone), its template cached and
    // its layers' data saved in its document's frame, as the parser leaves a project
    internal static string SavedProject(bool withPsd, TemplateOrientation orientation = TemplateOrientation.Vertical)
    {
        var path = ProgramWindowsTests.Project(withPsd, orientation);
        var project = Ptt2Project.Open(path);
        // The project must already hold a cached template, or the deserialized result is null and
        // this line throws.
        var template = SerializableTemplateInfo.Deserialize(project)!.Template;
        new TemplateParser(null!).SaveToProject(template.Frames[0], project);
        project.Save();
        SerializableTemplateInfo.Serialize(template, project);
        return path;
    }

    // The greetings form closed, the project opened, its PSD's absence accepted in the restore window
    internal static string[] Opened(string path) => ["performClose:", "OpenProject:", path, "ContinueWithoutPsdAction:"];

    // The project opened, the method editor of its second face, a method added: its item in the add dropdown's list
    static string[] MethodAddedToTheSecondFace(string path, int item) => [
        .. Opened(path),
        "set LayersArrayController.selectionIndex 2", "EditMethodsForCurrentLayer:",
        "set methodsPlusMinusControl.selectedSegment 0", "click onMethodsPlusMinusAction:", $"click {item}"];

    internal static async Task<string[]> Run(string[] input, IReadOnlyDictionary<string, string>? environment = null, params string[] arguments)
    {
        // Input ends after the given lines, so the program must quit through its own commands.
        var (exited, printed, errors) = await ProgramStartTests.Run(input, endInput: true, environment, arguments);
        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}");
        Assert.False(errors.Contains("Exception"), errors);
        // Lines are trimmed so tests can compare whole lines exactly.
        return printed.Split('\n', StringSplitOptions.TrimEntries);
    }

    [Fact]
    public async Task OpenRecent_SecondEntry_OpensThatProject()
    {
        // two projects of one name: the recent menu titles them by their paths, the newest first
        var first = SavedProject(false);
        // The first project has no PSD and the second has one; only the first brings up the
        // restore window, twice.
        var lines = await Run([
            .. Opened(first),
            "OpenProject:", SavedProject(true),
            "OpenRecent: " + first, "ContinueWithoutPsdAction:", // its PSD is gone: the restore window asks again
            "performClose:",
        ]);

        Assert.Equal(2, lines.Count(line => line == "[window] RestoreDocumentsWindow"));
    }

    [Fact]
    public async Task GreetingsForm_RecentProjectClicked_OpensIt()
    {
        // a first run leaves the project among its user's recent ones, which the next run's greetings form lists
        var user = new Dictionary<string, string> { ["HOME"] = Directory.CreateTempSubdirectory("ttm-home").FullName };
        // A temporary HOME keeps the recent list away from the real user's and shares it between
        // both runs.
        await Run(["performClose:", "OpenProject:", SavedProject(true), "performClose:"], user);
        // The first recent entry on the greetings form, then the main window it opened is closed.
        var lines = await Run(["click 0", "performClose:"], user); // the form closed, the main window then

        Assert.Contains(lines, line => line.StartsWith("[closed] card - "));
    }

    [Theory]
    [InlineData(false, ".pttp2")] // on the greetings form
    [InlineData(true, ".pttp2")] // on the main window, the form closed
    [InlineData(true, ".txt")]
    public async Task FileDropped_OpensAProjectOnly(bool onTheMainWindow, string kind)
    {
        // the .txt is the project itself under another name: only its kind refuses it
        var path = SavedProject(true);
        // Arguments are evaluated left to right, so the copy's source is the .pttp2 and path
        // becomes the .txt.
        if (kind == ".txt") File.Copy(path, path = Path.ChangeExtension(path, kind));
        // Without this close the drop lands on the greetings form.
        string[] formClosed = onTheMainWindow ? ["performClose:"] : [];
        var lines = await Run([.. formClosed, "drop WindowView " + path, "performClose:"]);

        // A main window titled by the project closes only if the drop opened it.
        Assert.Equal(kind == ".pttp2", lines.Any(line => line.StartsWith("[closed] card - ")));
    }

    [Fact]
    public async Task MethodEditor_LastMethodCut_LeavesNoneAndIsSaved()
    {
        var path = SavedProject(false);
        await Run([
            .. Opened(path),
            "EditMethodsForCurrentLayer:", "set methodsPlusMinusControl.selectedSegment 0",
            "click onMethodsPlusMinusAction:", "click 35", // light artist, the layer's one method
            "select methodNamesTableView 0", "cut:",
            "performClose:", "SaveProject:", "performClose:",
        ]);

        // Cutting the only method must leave none of its values in the saved file.
        Assert.DoesNotContain("ambient_intensity", File.ReadAllText(path));
    }

    [Fact]
    public async Task Rasterization_AddedFromTheLayerMenu_IsSavedAndEdited()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        var lines = await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 0", // the sticker
            "addRasterizationSelectedLayer: user_image_1", "click okButtonAction:", "performClose:",
            "SaveProject:",
            "editRasterizationAction: Rasterization sprite_1", "performClose:", "performClose:",
            "performClose:",
        ]);

        Assert.Contains("<name>sticker</name>", File.ReadAllText(path));
        // The sprite form opens twice: once on adding the rasterization, once on editing it.
        Assert.Equal(2, lines.Count(line => line == "[window] Sprite form title: sprite_1"));
    }

    [Fact]
    public async Task ProjectGivenAtLaunch_Opens()
    {
        var lines = await Run(["performClose:", "performClose:"], arguments: [SavedProject(true)]);

        Assert.Contains(lines, line => line.StartsWith("[window] card - "));
        // The launch argument replaces the untitled project a bare launch starts with.
        Assert.DoesNotContain(lines, line => line.StartsWith("[window] Untitled - "));
    }

    [Fact]
    public async Task ProjectOpenedAndClosedUnchanged_AsksNothing()
    {
        var lines = await Run(["performClose:", "OpenProject:", SavedProject(true), "performClose:"]);

        Assert.Contains(lines, line => line.StartsWith("[closed] card - "));
        // An unchanged project closes without any alert, not even a save prompt.
        Assert.DoesNotContain(lines, line => line.StartsWith("[alert"));
    }

    [Fact]
    public async Task Settings_TestServerTypedAndChosen_SaveInOneVisit()
    {
        // the test server cannot be reached here: its warning asks whether to go on (Yes)
        var lines = await Run([
            "performClose:",
            "OpenPreferences:", "set testServerAddress https://test.example.com/", "set useDefaultProcessingServer 0",
            "click OkClick:", "1",
            "performClose:",
        ]);

        Assert.Contains("[closed] SettingsForm", lines);
    }

    [Fact]
    public async Task FaceEditor_PositionModeChosenFromItsMenu_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 2", "EditMethodsForCurrentLayer:", "click editValue: 3", // the second face's position
            "PositionModeMenuAction: Refined face", // its view shows the refined points, two of which it needs
            "mouse refinedFacePositionView.facePointsView 150 200", "mouse refinedFacePositionView.facePointsView 150 219",
            "click okButtonAction:", "performClose:", "SaveProject:", "performClose:",
        ]);

        Assert.Contains("PRJ_PositionMode=RefinedFace", File.ReadAllText(path));
    }

    [Fact]
    public async Task InsertOrientation_OkIsDisabledWhileThereIsNoDestination()
    {
        var lines = await Run([
            .. Opened(SavedProject(false)),
            "InsertOrientation:", "click OkButtonAction:", "performClose:",
            "performClose:",
        ]);

        // OK is clicked anyway; it must be reported disabled rather than act.
        Assert.Contains("[disabled] OkButtonAction:", lines);
    }

    [Fact]
    public async Task LayerProperty_TypedIntoItsGridCell_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 2", // the second face
            "mouse LayersPropertyGrid.PropertiesTableView 150 85", "type 3", // its photo index
            "SaveProject:", "performClose:",
        ]);

        Assert.Contains("image_index=\"3\"", File.ReadAllText(path));
    }

    [Fact]
    public async Task DetectionSettings_EditedInTheirEditor_AreSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 2", "ShowDetectionSettingsEditorForCurrentLayer:",
            "set tabHeadersArrayController.selectionIndex 1", "mouse propertyGrid.PropertiesTableView 150 125", "type 0.55", // its erode size
            "performClose:", "SaveProject:", "performClose:",
        ]);

        Assert.Contains("erode_size=0.55", File.ReadAllText(path));
    }

    [Fact]
    public async Task ApplyMask_DuplicatedMask_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 2", "ShowDynamicMaskApplyEditorForSelectedLayer:",
            "select tableView 0", "set MaskInfoArrayController.selection.IsSelected 1", // the first mask, ticked
            "click DuplicateAction:", "click OkButton_Click:",
            "SaveProject:", "performClose:",
        ]);

        // Split length minus one counts the occurrences; two means the mask and its duplicate.
        Assert.Equal(2, File.ReadAllText(path).Split("<dynamic_mask_info ").Length - 1);
    }

    [Fact]
    public async Task MaskDropdown_KindPickedInItsList_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. MethodAddedToTheSecondFace(path, 68), // colours generate
            "click SelectMaskClick: 4", "select MaskListView 3", // its source mask: the fourth kind, the figure
            "performClose:", "SaveProject:", "performClose:",
        ]);

        Assert.Contains("PRJ_source_mask_kind=FIGURE", File.ReadAllText(path));
    }

    [Fact]
    public async Task LightArtist_SourceAddedWithItsAddControl_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. MethodAddedToTheSecondFace(path, 35), // light artist
            "click editValue: 7", "mouse window.contentView 10 10", "click OkClick:", // its add segment: a third light
            "performClose:", "SaveProject:", "performClose:",
        ]);

        // Three light sources are saved, each with its own "type = ".
        Assert.Equal(3, File.ReadAllText(path).Split("type = ").Length - 1);
    }

    [Fact]
    public async Task FaceEditor_FeaturePointClicked_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 2", "EditMethodsForCurrentLayer:", "click editValue: 3", // the second face's position
            "mouse facePositionView.facePointsView 150 200", "click okButtonAction:", // the point there, the nose's
            "performClose:", "SaveProject:", "performClose:",
        ]);

        Assert.Contains("PRJ_FacePointsAttraction=((28,", File.ReadAllText(path));
    }

    [Fact]
    public async Task PopUpInATableCell_ItemPicked_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. Opened(path),
            "set LayersArrayController.selectionIndex 2", "ShowDetectionSettingsEditorForCurrentLayer:",
            "set tabHeadersArrayController.selectionIndex 1", "mouse propertyGrid.PropertiesTableView 150 185", "type Gauss", // its smooth method
            "performClose:", "SaveProject:", "performClose:",
        ]);

        Assert.Contains("smooth_method=gauss", File.ReadAllText(path));
    }

    [Fact]
    public async Task NewProject_FromTheOpenDocuments_NamesThemByTheirOrientations()
    {
        // two documents open in Photoshop, each given its orientation in the dialog's table
        var folder = Directory.CreateTempSubdirectory("ttm-open").FullName;
        var (vertical, horizontal) = (Path.Combine(folder, "tall.psd"), Path.Combine(folder, "wide.psd"));
        // The documents sit beside the project; PHOTOSHOP_OPEN lists them separated by a colon.
        File.WriteAllBytes(vertical, PhotoshopHostTests.Psd(300, 400, 72));
        File.WriteAllBytes(horizontal, PhotoshopHostTests.Psd(400, 300, 72));
        var path = Path.Combine(folder, "card.pttp2");
        await Run([
            "performClose:",
            "CreateProject:", "set UseNewPSD 0",
            "mouse psdSelectionView.tableView 150 5", "type VERTICAL", "mouse psdSelectionView.tableView 150 22", "type HORIZONTAL",
            "OkButtonAction:", path,
            "performClose:",
        ], new Dictionary<string, string> { ["PHOTOSHOP_OPEN"] = vertical + ":" + horizontal });

        var saved = File.ReadAllText(path);
        // Only the file names are saved, as the documents sit in the project's folder.
        Assert.Matches(@"<vrt_doc>\s*<path>tall.psd</path>", saved);
        Assert.Matches(@"<hrz_doc>\s*<path>wide.psd</path>", saved);
    }

    [Fact]
    public async Task MethodValue_TypedIntoItsGridCell_IsSaved()
    {
        var path = ProgramWindowsTests.ProjectWithFaces();
        await Run([
            .. MethodAddedToTheSecondFace(path, 35), // light artist
            "mouse PropertyGridView.PropertiesTableView 150 103", "type 77", // its ambient intensity
            "performClose:", "SaveProject:", "performClose:",
        ]);

        Assert.Contains("ambient_intensity=77;", File.ReadAllText(path));
    }
}
