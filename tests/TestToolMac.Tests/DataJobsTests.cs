using PhotoTestTool2.Properties;
using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The jobs that rest on what ships beside the program (Data/, site/, the default test photos) and on the
// string resources used as links and names, run in the program as the README runs it.
[Collection("Photoshop")]
public class DataJobsTests
{
    // The lines the program printed, after the greetings form; an error it met fails the test unless it is expected
    static async Task<string[]> Run(string[] input, bool errorsExpected = false)
    {
        // The leading performClose: closes the greetings form the program opens first.
        var (exited, printed, errors) = await ProgramStartTests.Run(["performClose:", .. input], endInput: true);
        Assert.True(exited, $"the program did not quit cleanly\n{printed}\n{errors}");
        // Any "Exception" in the error output fails the test unless the caller expects errors.
        Assert.True(errorsExpected || !errors.Contains("Exception"), errors);
        // Printed and error lines are returned together, so a test's search covers both.
        return [.. printed.Split('\n', StringSplitOptions.TrimEntries), .. errors.Split('\n', StringSplitOptions.TrimEntries)];
    }

    [Fact]
    public async Task InsertStickerAndImage_HandTheirFilesToPhotoshop()
    {
        // what Photoshop's stand-in answers after opening or placing the files is its own (an error, while it has
        // no smart objects): the files it is given are there
        var lines = await Run(["OpenProject:", ProgramWindowsTests.Project(true, TemplateOrientation.Universal),
            "InsertSticker:", "click OkClick:", "", "InsertImage:", "click OkClick:", "", "performClose:", "2"], errorsExpected: true);

        // Each insert dialog must be closed once, after it was given its file.
        Assert.Equal(2, lines.Count(line => line == "[closed] InsertLayerWindow"));
        Assert.DoesNotContain(lines, line => line.Contains("does not exist") || line.Contains("FileNotFound"));
    }

    [Fact]
    public async Task MethodHelp_ShowsThePageWithTheMethodsAnchor()
    {
        var lines = await Run(["OpenProject:", ProgramWindowsTests.Project(false, TemplateOrientation.Vertical), "ContinueWithoutPsdAction:",
            "EditMethodsForCurrentLayer:", "set methodsPlusMinusControl.selectedSegment 0", "click onMethodsPlusMinusAction:",
            "click 35", // light artist added
            "click MethodHelpAction:", "performClose:", "performClose:", "performClose:", "2"]);

        // Exactly one page may be opened.
        var page = Assert.Single(lines, line => line.StartsWith("[web] "))["[web] ".Length..];
        Assert.EndsWith(Path.Combine("site", StringResources.FiltersHtmlFolderName, "filters.html"), page);
        // The page must hold the anchor for the method that was just added.
        Assert.Contains("id=\"light_artist\"", File.ReadAllText(page));
    }

    [Fact]
    public async Task OnlineHelpAndAdditionalPhotos_OpenTheirLinksInTheBrowser()
    {
        var lines = await Run(["OpenOnlineHelp:", "DownloadAdditionalPhotos:", "performClose:"]);

        var links = lines.Where(line => line.StartsWith("[browser] ")).Select(line => line["[browser] ".Length..]).ToArray();
        // the two browsers run side by side: either may print first
        Assert.Equal(new[] { StringResources.MainFormHelpMenuMainLink, StringResources.MainFormHelpMenuAdditinalPhotosLink }.Order(), links.Order());
        // Both links must be absolute https addresses.
        Assert.All(links, link => Assert.Equal(Uri.UriSchemeHttps, new Uri(link).Scheme));
    }

    [Fact]
    public async Task FilterByOrientation_KeepsOnlyThePhotosOfThatOrientation()
    {
        // the default photos: two faces (vertical, horizontal), a square object, five vertical skeletons and a
        // horizontal animal; the main window's orientation (its first segment, vertical) is the filter's, switched
        // on in its popover
        var lines = await Run(["set SelectedOrientationSegmentIndex 0", "FilterParametersClick:", "set filterEnabled 1", "performClose:",
            "click 5", "click 6", "performClose:"]);

        // Six vertical photos remain (one face and five skeletons), so index 5 is the last and 6
        // has no item.
        Assert.DoesNotContain("[no item] 5", lines);
        Assert.Contains("[no item] 6", lines);
    }
}
