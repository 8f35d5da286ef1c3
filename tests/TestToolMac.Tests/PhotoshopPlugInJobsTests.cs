using PhotoTestTool2.Project;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The jobs that go through Photoshop's export plug-in and its animation timeline, in the running program as the
// README runs it, each checked by what it leaves: the project's file, its resources, the template.
[Collection("Photoshop")]
public class PhotoshopPlugInJobsTests
{
    // A universal project of one PSD
    static string Project()
    {
        var dir = Directory.CreateTempSubdirectory("ttm-plugin").FullName;
        var project = Ptt2Project.Temporary();
        var psd = Path.Combine(dir, "card.psd");
        project.SetDocumentByTypeAndPath(Ptt2Project.GetDocTypeByOrientation(TemplateOrientation.Universal), psd);
        File.WriteAllBytes(psd, PhotoshopHostTests.Psd(400, 300, 72));
        var path = Path.Combine(dir, "card.pttp2");
        project.SaveAs(path);
        return path;
    }

    static async Task<string> Run(params string[] input)
    {
        var (exited, printed, errors) = await ProgramStartTests.Run(["performClose:", .. input, "QuitApplication:", "2"], endInput: true);
        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}");
        Assert.False(errors.Contains("Exception"), errors);
        return printed;
    }

    // Edit project's animation switch on: the plug-in is found, the PSD gets its frame animation, the project is animated
    [Fact]
    public async Task EditProject_SwitchesAnimationOn()
    {
        var path = Project();
        await Run("OpenProject:", path, "EditProject:", "set UseAnimation true", "OkButtonAction:", "SaveProject:");

        Assert.True(Ptt2Project.Open(path).IsAnimated);
    }
}
