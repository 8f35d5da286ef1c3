using System.Collections.Generic;
using System.Linq;
using AppKit;
using ControlLibraryMac.PanAndZoomImageUI;
using CoreGraphics;
using Foundation;
using MacPropertyGrid;
using MacPropertyGrid.VisualDesign.Wrappers;
using TestToolMac.CocoaUtils;
using Xunit;

namespace TestToolMac.Tests;

// The CocoaUtils helpers the Mac UI relies on: properties set through SetProperty notify key-value
// observers and bindings; the array controller helpers.
[Collection("Console")]
public class CocoaUtilsTests
{
    public class Settings
    {
        public int Quality { get; set; }
        public string Name { get; set; }
    }

    [Fact]
    public void SetProperty_NotifiesObserversWithOldAndNewValue()
    {
        var wrapper = new VDPropertyWrapper(new Settings(), typeof(Settings).GetProperty(nameof(Settings.Quality)));
        var changes = new List<NSObservedChange>();
        // OldNew makes each change carry both values; the wrapper starts enabled, so the one
        // change goes from true to false.
        using var _ = wrapper.AddObserver("enabled", NSKeyValueObservingOptions.OldNew, changes.Add);

        wrapper.Enabled = false;

        var change = Assert.Single(changes);
        Assert.True(((NSNumber)change.OldValue).BoolValue);
        Assert.False(((NSNumber)change.NewValue).BoolValue);
    }

    // A key that depends on another (keyPathsForValuesAffectingValueForKey:) changes with it.
    [Fact]
    public void SetProperty_NotifiesTheKeysThatDependOnIt()
    {
        var view = new PanAndZoomImageView(new CGRect(0, 0, 100, 100));
        var hidden = new List<bool>();
        using var _ = view.AddObserver("IsTextHidden", NSKeyValueObservingOptions.New, c => hidden.Add(((NSNumber)c.NewValue).BoolValue));

        view.Text = "caption";
        // A caption of only white space counts as no text, so the dependent key goes back to true.
        view.Text = " ";

        Assert.Equal([false, true], hidden);
    }

    // The property grid binds each property's "enabled" to its own: disabling the grid disables them.
    [Fact]
    public void PropertyGrid_DisablesItsPropertiesThroughBindings()
    {
        var grid = new VDPropertyGridView(new CGRect(0, 0, 200, 300));
        grid.SelectedObject = MacPropertyGrid.ObjectWrapper.Create(new Settings());
        // The grid's "contents" key holds one wrapper per property of the selected object.
        var properties = ((NSArray)grid.ValueForKey((NSString)"contents")).OfType<VDPropertyWrapper>().ToArray();
        // Sorted before comparing, so the order the grid lists them in does not matter.
        Assert.Equal(["Name", "Quality"], properties.Select(p => p.Name).Order());

        grid.Enabled = false;

        Assert.All(properties, p => Assert.False(p.Enabled));
    }

    [Fact]
    public void ArrayControllerClear_RemovesAllArrangedObjects()
    {
        var controller = new NSArrayController();
        controller.AddObjects(NSArray.FromObjects("a", "b", "c"));

        controller.Clear();

        Assert.Empty(controller.ArrangedObjects());
    }

    // The index to select in an array after a change: the target, or the last item when past the end.
    [Theory]
    [InlineData(0, 0u, new int[0])]
    [InlineData(3, 1u, new[] { 1 })]
    [InlineData(3, 5u, new[] { 2 })]
    public void SelectClosestIndex_StaysWithinTheArray(int count, uint target, int[] expected)
    {
        // With count 0 there is nothing to select; with count 3 a target of 5 falls back to the
        // last index, 2.
        var array = new NSMutableArray<NSString>(Enumerable.Range(0, count).Select(i => new NSString(i.ToString())).ToArray());

        var selection = array.SelectClosestIndex(target);

        // Indexes come back as nuint, so the expected ints are converted to compare.
        Assert.Equal(expected.Select(i => (nuint)i), selection.ToArray());
    }
}
