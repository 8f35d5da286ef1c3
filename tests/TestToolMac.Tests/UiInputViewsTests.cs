using AppKit;
using ControlLibrary.ZoomModesControl;
using ControlLibraryMac.PanAndZoomImageUI;
using CoreGraphics;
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
            .. UiInputJobsTests.Opened(UiInputJobsTests.SavedProject(false, TemplateOrientation.Stories)),
            "FilterParametersClick:", "set filterEnabled 1", "performClose:",
            "OnProcessAllClick:", "",
            "performClose:",
        ]);

        // The popover must actually have been shown before processing is asked for.
        Assert.Contains("[window] FilterOptionsViewController", lines);
        Assert.Contains("Select test photo first", lines);
    }

    [Fact]
    public async Task CentreTabs_SwitchedByATestPhotoTheResultViewsAndTheLayersTable()
    {
        var lines = await UiInputJobsTests.Run([
            .. UiInputJobsTests.Opened(UiInputJobsTests.SavedProject(false)),
            "click 0", // a test photo, over the layer's tab
            "mouse resultImageView 5 5 cmd", "mouse previousResultImageView 5 5 cmd", // the results compared
            "mouse resultImageView 5 5", // a plain click on a result switches nothing
            "select LayersTableView 0",
            "performClose:",
        ]);

        // The tabs in the order the input switched them; the plain click on the result adds none.
        Assert.Equal(["[tab] Test photo", "[tab] Previous result", "[tab] Current result", "[tab] Layer"],
            lines.Where(line => line.StartsWith("[tab]")));
    }
}

// The pan-and-zoom view that shows the main window's layer, test photo and results: its buttons (Fit, 1:1, the phone
// frame, zoom in and out, from its nib) clicked as its user clicks them, checked by the zoom of its scroll view.
public class PanAndZoomButtonsTests
{
    // The view as the code makes it from its frame, its scroll view (which the missing nib lays out) at hand
    sealed class ImageView(CGRect frame) : PanAndZoomImageView(frame)
    {
        /// <summary>
        /// Exposes the protected scroll view so the test can lay it out and read its zoom.
        /// </summary>
        public PanAndZoomScrollView Scroll => ScrollView;
    }

    /// <summary>
    /// Depth first, each subview before its own subviews, so buttons nested at any depth are found.
    /// </summary>
    static IEnumerable<NSView> Descendants(NSView view) => view.Subviews.SelectMany(sub => Descendants(sub).Prepend(sub));

    [Fact]
    public void Buttons_ZoomTheImage()
    {
        NSApplication.Init();
        using var view = new ImageView(new CGRect(0, 0, 200, 130)) { PhoneButtonVisible = true };
        // The scroll view is 200 by 100, so fitting the 400 by 400 image gives min(200/400,
        // 100/400) = 0.25.
        view.Scroll.Frame = new CGRect(0, 30, 200, 100);
        view.Image = new NSImage(new CGSize(400, 400));
        (double, ZoomModes) Click(string action)
        {
            // Exactly one button must carry the action; none or two throw.
            Descendants(view).OfType<NSButton>().Single(button => button.Action?.Name == action).PerformClick(null);
            // Rounded to three places so zoom steps compare despite floating point error.
            return (Math.Round(view.Scroll.ZoomValue, 3), view.Scroll.ZoomMode);
        }

        Assert.Equal((1, ZoomModes.OriginalSize), Click("OneToOneClick:"));
        Assert.Equal((1.2, ZoomModes.ModeManual), Click("ZoomInClick:"));
        // Zoom steps are 0.2 around 1: 1.2, then 1.0, then 0.8; the phone zoom is 61.77 / 25.4 ×
        // 72 / 400 ≈ 0.438.
        Click("ZoomOutClick:");
        Assert.Equal((0.8, ZoomModes.ModeManual), Click("ZoomOutClick:"));
        // the whole image in the scroll view: its height fits
        Assert.Equal((0.25, ZoomModes.Fit), Click("FitClick:"));
        // the image as wide as a phone's screen (61.77 mm) on this screen (72 dpi)
        Assert.Equal((Math.Round(61.77 / 25.4 * 72 / 400, 3), ZoomModes.Phone), Click("PhoneClick:"));
    }
}
