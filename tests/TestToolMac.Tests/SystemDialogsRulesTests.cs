using SystemDialogs;
using Xunit;

namespace TestToolMac.Tests;

// What the message boxes and file dialogs are asked for (SystemDialogs).
public class SystemDialogsRulesTests
{
    // The filter of the file dialogs (opening a project, choosing a PSD).
    [Theory]
    [InlineData(new[] { "pttp2" }, true, "pttp2|*.pttp2|All files|*.*")]
    [InlineData(new[] { "psd", ".png" }, false, "psd, .png|*.psd;*.png")]
    [InlineData(new string[0], false, null)]
    public void SetFilter_BuildsDialogFilterFromExtensions(string[] extensions, bool includeAllFiles, string expected) {
        var options = new SelectFileToReadOptions();
        options.SetFilter(extensions, includeAllFiles);
        // An extension's leading dot is dropped from the pattern but kept in the label; no
        // extensions leave the filter null.
        Assert.Equal(expected, options.Filter);
    }
}
