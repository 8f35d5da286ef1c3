using PhotoTestTool2.TemplateExport;
using Xunit;

namespace TestToolMac.Tests;

// The main window's views that standard input reaches, in the running program as the README runs it: each checked by
// what its user sees (the alert shown, the tab shown).
[Collection("Photoshop")]
public class UiInputViewsTests
{
    [Fact]
    public async Task FilterPopover_OrientationNoTestPhotoHas_LeavesNoneToProcess()
    {
        // a stories template: the popover filters by its orientation, which none of the default test photos has
        var lines = await UiInputJobsTests.Run([
            "performClose:",
            "OpenProject:", UiInputJobsTests.SavedProject(false, TemplateOrientation.Stories), "ContinueWithoutPsdAction:",
            "FilterParametersClick:", "set filterEnabled 1", "performClose:",
            "OnProcessAllClick:", "",
            "performClose:",
        ]);

        Assert.Contains("[window] FilterOptionsViewController", lines);
        Assert.Contains("Select test photo first", lines);
    }

    [Fact]
    public async Task CentreTabs_SwitchedByATestPhotoTheResultViewsAndTheLayersTable()
    {
        var lines = await UiInputJobsTests.Run([
            "performClose:",
            "OpenProject:", UiInputJobsTests.SavedProject(false), "ContinueWithoutPsdAction:",
            "click 0", // a test photo, over the layer's tab
            "mouse resultImageView 5 5 cmd", "mouse previousResultImageView 5 5 cmd", // the results compared
            "mouse resultImageView 5 5", // a plain click on a result switches nothing
            "select LayersTableView 0",
            "performClose:",
        ]);

        Assert.Equal(["[tab] Test photo", "[tab] Previous result", "[tab] Current result", "[tab] Layer"],
            lines.Where(line => line.StartsWith("[tab]")));
    }
}
