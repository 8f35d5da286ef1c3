using PhotoTestTool2.Entities;
using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Xunit;
using ProjectDocument = PhotoTestTool2.Project.Xml.Document;

namespace TestToolMac.Tests;

// The program's dialogs and editors opened from their menu actions in the running program, as the README
// runs it: each window loads (WindowDidLoad, AwakeFromNib) without an error and closes again.
[Collection(nameof(ProgramStartTests))]
public class ProgramWindowsTests
{
    // A project whose PSD is gone, with the template parsed before cached beside it: the restore dialog's
    // "continue without PSD" opens it from the cache, its photo layer selected
    static string ProjectWithCachedTemplate()
    {
        var dir = Directory.CreateTempSubdirectory("ttm-project").FullName;
        var project = Ptt2Project.Temporary();
        project.SetDocumentByTypeAndPath(ProjectDocument.TYPE.AllInOne, Path.Combine(dir, "card.psd"));
        var path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);
        var built = new TemplateBuilder();
        var photo = built.UserImage(2);
        Directory.CreateDirectory(project.ResourcesPath);
        foreach (var layer in new TemplateLayerInfoBase[] { photo, built[TemplateOrientation.Universal].BackgroundBasisLayer })
        {
            layer.LayerPngPath = Path.Combine(project.ResourcesPath, $"layer{layer.Id}.png");
            using var png = new SixLabors.ImageSharp.Image<SixLabors.ImageSharp.PixelFormats.Rgba32>(200, 150);
            SixLabors.ImageSharp.ImageExtensions.SaveAsPng(png, layer.LayerPngPath);
        }
        SerializableTemplateInfo.Serialize(built.Template, project);
        return path;
    }

    [Fact]
    public async Task Windows_OpenFromTheirActions_AndClose()
    {
        string[] input =
        [
            "performClose:", // the greetings form
            "CreateProject:", "performClose:",
            "InsertFrame:", "performClose:",
            "OpenPreferences:", "performClose:",
            "OpenProject:", ProjectWithCachedTemplate(), "ContinueWithoutPsdAction:",
            "EditMethodsForCurrentLayer:", "performClose:",
            "ShowDynamicMaskApplyEditorForSelectedLayer:", "performClose:",
            "ShowDetectionSettingsEditorForCurrentLayer:", "performClose:",
            "ShowLayerDependenciesScheme:", "performClose:",
            "EditProject:", "performClose:",
            "ProcessMultiPhoto:", "FilterParametersClick:", "performClose:",
            "performClose:", "2", // the main window; its project is not saved
        ];
        var (exited, printed, errors) = await ProgramStartTests.Run(input, endInput: true);

        var lines = printed.Split('\n', StringSplitOptions.TrimEntries);
        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}");
        Assert.DoesNotContain("Exception", errors);
        Assert.Contains("[popover] FilterOptionsViewController", lines); // the multi-photo form's filter
        string[] windows = ["NewProjectDialog", "InsertLayerWindow", "SettingsForm", "RestoreDocumentsWindow", "SS Scripts vuser_image_1",
            "ApplyMaskEditor", "DynamicMaskDetectionEditor", "MaskDependenciesGraph", "EditProjectDialog", "MultiPhotoForm"];
        Assert.All(windows, window =>
        {
            Assert.Contains("[window] " + window, lines);
            Assert.Contains("[closed] " + window, lines);
        });
    }
}
