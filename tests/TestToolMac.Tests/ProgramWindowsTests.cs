using GeometryPrimitives;
using PhotoTestTool2.Entities;
using PhotoTestTool2.Methods;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The program's dialogs and editors opened from their menu actions in the running program, as the README
// runs it: each window loads (WindowDidLoad, AwakeFromNib) without an error and closes again.
[Collection("Photoshop")]
public class ProgramWindowsTests
{
    // A project of one document per orientation, with the template parsed before cached beside it; its PSDs
    // are there or gone (the restore dialog's "continue without PSD" opens it from the cache, its photo layer
    // selected)
    internal static string Project(bool withPsd, params TemplateOrientation[] orientations)
    {
        var dir = Directory.CreateTempSubdirectory("ttm-project").FullName;
        var project = Ptt2Project.Temporary();
        foreach (var orientation in orientations)
        {
            var psd = Path.Combine(dir, $"card_{orientation}.psd");
            // The PSD path is set even when no file is written, so with withPsd false the project
            // names PSDs that are not there.
            project.SetDocumentByTypeAndPath(Ptt2Project.GetDocTypeByOrientation(orientation), psd);
            if (withPsd)
                File.WriteAllBytes(psd, PhotoshopHostTests.Psd(400, 300, 72));
        }
        var path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);
        var built = new TemplateBuilder(1, orientations);
        // The resources folder must exist before the layer images are written into it.
        Directory.CreateDirectory(project.ResourcesPath);
        foreach (var orientation in orientations)
            foreach (var layer in new TemplateLayerInfoBase[] { built.UserImage(2, orientation: orientation), built[orientation].BackgroundBasisLayer })
                LayerPng(layer, Path.Combine(project.ResourcesPath, $"layer{orientation}{layer.Id}.png"));
        // This runs after LayerPng has set each layer's LayerPngPath, so the cache is written with
        // those paths.
        SerializableTemplateInfo.Serialize(built.Template, project);
        return path;
    }

    // The layer's image among the project's resources, as the parser exports it (blank here)
    internal static void LayerPng(TemplateLayerInfoBase layer, string path)
    {
        // The path is set on the layer even though the image written to it is blank (200×150).
        layer.LayerPngPath = path;
        using var png = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(200, 150);
        SixLabors.ImageSharp.ImageExtensions.SaveAsPng(png, path);
    }

    // A project whose PSD is gone, of two face photos carrying a face insertion (the first one's placed by a
    // special position) beside a sticker and a face-warp mesh (its layer parsed from Photoshop's stand-in); the
    // methods are in the project, as the parser saves them
    internal static string ProjectWithFaces()
    {
        var path = Project(false, TemplateOrientation.Universal);
        // The project is reopened from the file that Project saved.
        var project = Ptt2Project.Open(path);
        // This builder is separate from the one Project used; its template replaces the cached one
        // at the end.
        var built = new TemplateBuilder();
        var first = built.UserImage(2, type: UserImage.UserImageType.FACE);
        var second = built.UserImage(3, "user_image_2", UserImage.UserImageType.FACE);
        // Only the first face is placed by a special position; the second keeps the insertion's
        // defaults.
        first.MethodsList.Add(new SQMethodFaceInsertion { UserImage = first, SpecialPosition = true });
        second.MethodsList.Add(new SQMethodFaceInsertion());
        var sticker = built.Sticker(7, "sprite_1");
        sticker.Bounds = new RectangleD(50, 40, 60, 50);
        // Assigned inside the callback. The loop below reads it, so the callback must have run by
        // then.
        TemplateFaceWarpMeshInfo mesh = null!;
        PhotoshopHostTests.WithPhotoshop(app =>
        {
            var doc = app.Documents.Add(400, 300, 72.0, "mesh");
            mesh = built[TemplateOrientation.Universal].AddFaceWarpMeshLayer(8, doc.ArtLayers.Add());
            mesh.LayerPersistentId = 8;
            // The scratch document is closed without saving; only the layer is used.
            doc.Close(Photoshop.PsSaveOptions.psDoNotSaveChanges);
        });
        foreach (var layer in new TemplateLayerInfoBase[] { first, second, sticker, mesh, built[TemplateOrientation.Universal].BackgroundBasisLayer })
            LayerPng(layer, Path.Combine(project.ResourcesPath, $"face{layer.Id}.png"));
        new TemplateParser(null!).SaveToProject(built.Template.Frames[0], project);
        // Saved after SaveToProject, so the file on disk carries the methods before the template
        // cache is written.
        project.Save();
        SerializableTemplateInfo.Serialize(built.Template, project);
        return path;
    }

    [Fact]
    public async Task Windows_OpenFromTheirActions_AndClose()
    {
        // Each window is closed before the next action. A "2" after OpenProject: or after the last
        // close answers the prompt about saving the open project. Bracketed lines wait for the
        // program's output.
        string[] input =
        [
            "performClose:", // the greetings form
            "CreateProject:", "ConfigureSubsizesClick:", "performClose:", "performClose:",
            "InsertFrame:", "performClose:",
            "OpenPreferences:", "performClose:",
            "OpenProject:", Project(false, TemplateOrientation.Vertical), "ContinueWithoutPsdAction:",
            "click editValue: 5", "performClose:", // the layer's no-meta detectors, from its property grid
            "click EditPressed: 9", "performClose:", // its local mask's image picker
            "EditMethodsForCurrentLayer:", "set methodsPlusMinusControl.selectedSegment 0",
            "click onMethodsPlusMinusAction:", "performClose:", // the add dropdown
            "click onMethodsPlusMinusAction:", "click 35", // light artist added
            "click MethodHelpAction:", "performClose:",
            "click editValue: 7", "performClose:",
            "click onMethodsPlusMinusAction:", "click 26", "click editValue: 3", "performClose:", // gradient map
            "[closed] Closing title:", // it closes once its preview has ended, its title saying so meanwhile
            "click onMethodsPlusMinusAction:", "click 45", "click editValue: 6", "performClose:", // colour isolation
            "click onMethodsPlusMinusAction:", "click 42", "click editValue: 1", "performClose:", // emotions
            "click onMethodsPlusMinusAction:", "click 39", "click EditPressed: 3", "click 0", // a neuro style picked
            "click onMethodsPlusMinusAction:", "click 9", "click EditPressed: 1", "click 0", // edge detection's
            "click onMethodsPlusMinusAction:", "click 68", "click SelectMaskClick: 4", "performClose:", // a mask
            "performClose:",
            "ShowDynamicMaskApplyEditorForSelectedLayer:", "click OpenMaskPartsPopup: 0", "performClose:", "performClose:",
            "ShowDynamicPositionEditorForSelectedLayer:", "performClose:", // the same editor, of its dynamic position
            "ShowDetectionSettingsEditorForCurrentLayer:", "performClose:",
            "ShowLayerDependenciesScheme:", "performClose:",
            "EditProject:", "EditPreprocessRulesAction:", "performClose:", "performClose:",
            "InsertOrientation:", "performClose:",
            "ProcessMultiPhoto:", "FilterParametersClick:", "performClose:", "performClose:",
            // the projects opened next have their PSDs; the one open is not saved
            "OpenProject:", "2", Project(true, TemplateOrientation.Vertical, TemplateOrientation.Horizontal),
            "MergeOrientations:", "performClose:",
            "OpenProject:", "2", Project(true, TemplateOrientation.Universal),
            "SplitOrientations:", "performClose:",
            "OpenProject:", "2", ProjectWithFaces(), "ContinueWithoutPsdAction:",
            "set LayersArrayController.selectionIndex 2", "EditMethodsForCurrentLayer:", // the second face
            "click editValue: 3", "performClose:", // its face insertion's position
            "set methodsPlusMinusControl.selectedSegment 0", "click onMethodsPlusMinusAction:", "click 0",
            "click editValue: 2", "performClose:", // a sticker's position
            "click EditPressed: 1", "click 0", // its sprite picked from the dropdown of the template's stickers
            "click onMethodsPlusMinusAction:", "click 40", "click EditPressed: 1", "click 0", "performClose:", // a face warp's mesh
            "set LayersArrayController.selectionIndex 3", "EditMethodsForCurrentLayer:", // the first face
            "click editValue: 3", "performClose:", "performClose:", // its special position
            "performClose:", "2", // the main window
        ];
        // With endInput true, input closes after the last line, and the end of input also ends the
        // program.
        var (exited, printed, errors) = await ProgramStartTests.Run(input, endInput: true);

        var lines = printed.Split('\n', StringSplitOptions.TrimEntries);
        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}");
        // Any exception written to the errors fails the test, even when the exit was clean.
        Assert.False(errors.Contains("Exception"), errors);
        string[] windows = ["NewProjectDialog", "InsertLayerWindow", "SettingsForm", "RestoreDocumentsWindow", "SS Scripts vuser_image_1",
            "ApplyMaskEditor", "DynamicMaskDetectionEditor", "MaskDependenciesGraph", "EditProjectDialog", "MultiPhotoForm",
            "SubsizesConfigureWindow", "PreprocessRulesEditor", "InsertOrientationWindow", "JoinDocumentsWindow", "SplitDocumentsWindow",
            "FilterOptionsViewController", "NoMetaEditor", "MethodListDropdownController", "MethodHelpWindow", "LightArtistEditor",
            "ColorsIsolationEditor", "EmotionsEditor", "VDDropdownListController", "VDDropdownMaskListController",
            "FaceEditorWindow", "Sprite form title: sprite_1", "SpecialPositionEditorWindow", "MasksPartsPopverController"];
        // Contains on the split lines compares whole trimmed lines, so a window's printed title
        // must equal the listed name exactly.
        Assert.All(windows, window =>
        {
            Assert.Contains("[window] " + window, lines);
            Assert.Contains("[closed] " + window, lines);
        });
    }
}
