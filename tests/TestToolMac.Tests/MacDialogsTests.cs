using System;
using System.IO;
using System.Linq;
using AppKit;
using SystemDialogs;
using Xunit;

namespace TestToolMac.Tests;

// Alerts and panels read their answers from standard input and print on standard output.
[CollectionDefinition("Console", DisableParallelization = true)]
public class ConsoleCollection { }

// The Mac message box and file dialogs (SystemDialogs): the project's options mapped onto alerts and panels,
// and the user's answers mapped back.
[Collection("Console")]
public class MacDialogsTests : IDisposable
{
    /// <summary>
    /// Kept to restore the console in Dispose for the tests that follow.
    /// </summary>
    readonly TextReader oldIn = Console.In;
    readonly TextWriter oldOut = Console.Out;
    readonly StringWriter output = new();
    readonly string dir = Directory.CreateTempSubdirectory("macdialogs").FullName;

    public MacDialogsTests()
    {
        // AppKit is initialized before any alert or panel is made.
        NSApplication.Init();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetIn(oldIn);
        Console.SetOut(oldOut);
        Directory.Delete(dir, true);
    }

    /// <summary>
    /// Each answer ends with a newline so the last one is read as a full line.
    /// </summary>
    void Answer(params string[] lines) => Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));

    // An empty answer is Return: the default button the options chose.
    [Theory]
    [InlineData(UserResponseOption.YesNoCancel, MessageDefaultButton.Button1, "2", UserResponse.No)]
    [InlineData(UserResponseOption.YesNoCancel, MessageDefaultButton.Button3, "", UserResponse.Cancel)]
    [InlineData(UserResponseOption.OkCancel, MessageDefaultButton.Button1, "2", UserResponse.Cancel)]
    [InlineData(UserResponseOption.Ok, MessageDefaultButton.Button1, "", UserResponse.Ok)]
    [InlineData(UserResponseOption.AbortRetryIgnore, MessageDefaultButton.Button2, "", UserResponse.Retry)]
    [InlineData(UserResponseOption.CancelTryContinue, MessageDefaultButton.Button1, "3", UserResponse.Continue)]
    public void MessageBox_ReturnsTheButtonAnswered(UserResponseOption buttons, MessageDefaultButton defaultButton, string answer, UserResponse expected)
    {
        Answer(answer);
        var response = new MessageBoxProviderService().Show("Save changes?", "Project", buttons, MessageType.Question, defaultButton);
        Assert.Equal(expected, response);
        Assert.Contains("Save changes?", output.ToString());
    }

    [Fact]
    public void MessageBox_ShowsTheButtonsOfTheOption()
    {
        Answer("");
        new MessageBoxProviderService().Show("Text", null, UserResponseOption.YesNoCancel);
        // Carriage returns are dropped so the check holds for either line ending.
        Assert.Contains("1: Yes (default)\n  2: No\n  3: Cancel", output.ToString().Replace("\r", ""));
    }

    // Only files of the filter's types can be chosen; the choice is given as a full path.
    [Fact]
    public void SelectFileToRead_TakesOnlyTheFilterTypes()
    {
        File.WriteAllText(Path.Combine(dir, "notes.txt"), "");
        File.WriteAllText(Path.Combine(dir, "photo.png"), "");
        // The first answer is refused; the second, a name relative to initialDir, is taken.
        Answer("notes.txt", "photo.png");
        var paths = new FileSelectionService().SelectFileToRead(new SelectFileToReadOptions(initialDir: dir, filter: "Images|*.png;*.jpg"));
        Assert.Equal([Path.Combine(dir, "photo.png")], paths);
        Assert.Contains("not of an allowed type", output.ToString());
    }

    // A path the options' validation refuses is shown its message and asked again; cancelling gives null.
    [Fact]
    public void SelectFileToRead_ValidationRefusesAndCancelGivesNull()
    {
        File.WriteAllText(Path.Combine(dir, "old.psd"), "");
        // The empty answer after the refusal cancels the dialog.
        Answer("old.psd", "");
        SelectFileValidate validate = (_, paths, out error) =>
        {
            error = "Choose a newer PSD than " + Path.GetFileName(paths[0]);
            return false;
        };
        var paths = new FileSelectionService().SelectFileToRead(new SelectFileToReadOptions(initialDir: dir, validatePath: validate));
        Assert.Null(paths);
        Assert.Contains("Choose a newer PSD than old.psd", output.ToString());
    }

    // A saved file gets the default extension.
    [Fact]
    public void SelectFileToWrite_AddsTheDefaultExtension()
    {
        Answer("project");
        // "project" becomes "project.pttp2" in the initial directory.
        var path = new FileSelectionService().SelectFileToWrite(new SelectFileToWriteOptions(initialDirectory: dir, defaultExtension: "pttp2"));
        Assert.Equal(Path.Combine(dir, "project.pttp2"), path);
    }

    [Fact]
    public void SelectFolder_TakesSeveralFolders()
    {
        Directory.CreateDirectory(Path.Combine(dir, "a"));
        Directory.CreateDirectory(Path.Combine(dir, "b"));
        // A semicolon separates several folders in one answer.
        Answer("a;b");
        var folders = new FileSelectionService().SelectFolder(new SelectFolderOptions(InitialDir: dir, Multiselect: true));
        Assert.Equal([Path.Combine(dir, "a"), Path.Combine(dir, "b")], folders);
    }
}
