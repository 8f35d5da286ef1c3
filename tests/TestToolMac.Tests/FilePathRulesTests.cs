/*
 * Pins the behaviour of IOLib.FilePathUtils and the IsSubFolderOf extension with table-driven
 * cases. They cover path equality that follows macOS's case- and composition-insensitive names, a
 * set comparer built on that equality, forbidden-symbol checks limited to the part below a base
 * path, and numbering of file names until one is free. Only GetNonExistingFilePath touches the
 * disk, in a temporary folder it deletes afterwards.
 */
using IOLib;
using Xunit;

namespace TestToolMac.Tests;

// Path rules that choosing a project, PSD or export path rests on (IOLib.FilePathUtils).
public class FilePathRulesTests
{
    [Theory]
    [InlineData("/work/Proj/Face.psd", "/work/proj/face.PSD", true)]        // macOS file names ignore case
    [InlineData("/work/Caf\u00e9.psd", "/work/Cafe\u0301.psd", true)]        // and Unicode composition
    [InlineData("/work/a/../proj/face.psd", "/work/proj/face.psd", true)]   // full paths are compared
    [InlineData("/work/proj/face.psd", "/work/proj/face2.psd", false)]
    [InlineData(null, null, true)]
    [InlineData("", "/work/proj/face.psd", false)]
    public void ComparePaths_MatchesSameFileAsMacFileSystem(string first, string second, bool expected) {
        // Two nulls count as the same path, while an empty path matches no real file.
        Assert.Equal(expected, FilePathUtils.ComparePaths(first, second));
    }

    [Fact]
    public void PathComparer_FindsLoadedPhotoUnderAnotherSpelling() {
        // loading test photos skips the paths already loaded, through a set built on this comparer
        var loaded = new HashSet<string>(FilePathUtils.PathComparer) { "/photos/Caf\u00e9.jpg" };
        // Case and the decomposed accent must both fold for this lookup to succeed; plain Cafe
        // lacks the accent and is not found.
        Assert.Contains("/photos/CAFE\u0301.JPG", loaded);
        Assert.DoesNotContain("/photos/Cafe.jpg", loaded);
    }

    [Theory]
    [InlineData("/work/proj/new:doc.psd", "", true)]
    [InlineData("/work/proj/new*doc.psd", "", true)]
    [InlineData("/work/proj/new doc.psd", "", false)]
    [InlineData("/work/a:b/new.psd", "/work/a:b/doc.psd", false)]   // only the part below the base path counts
    [InlineData("/work/a:b/c|d/new.psd", "/work/a:b/doc.psd", true)]
    public void ForbiddenSymbols_AreLookedForInThePartTheUserChose(string path, string basePath, bool expected) {
        // With an empty base path the whole path is checked; in the last case a:b lies in the base
        // folder and is ignored, but c|d below it is flagged.
        Assert.Equal(expected, FilePathUtils.PathContainsForbiddenSymbolsRelative(path, basePath));
    }

    [Theory]
    [InlineData("proj.pttp2.bak", new string[0], "proj.pttp2.bak")]
    [InlineData("proj.pttp2.bak", new[] { "proj.pttp2.bak" }, "proj.pttp2 (1).bak")]
    [InlineData("proj.pttp2.bak", new[] { "proj.pttp2.bak", "proj.pttp2 (1).bak" }, "proj.pttp2 (2).bak")]
    [InlineData("doc (7).psd", new[] { "doc (7).psd" }, "doc (8).psd")]
    public void GetNonExistingFilePath_NumbersTheNameUntilFree(string name, string[] existing, string expected) {
        // Each case gets its own temporary folder, so the names it writes are the only files
        // there.
        string dir = Directory.CreateTempSubdirectory().FullName;
        try {
            foreach (string file in existing) {
                File.WriteAllText(Path.Combine(dir, file), "");
            }

            // The number goes before the last extension: proj.pttp2.bak becomes proj.pttp2
            // (1).bak, and a name already ending in (7) is bumped to (8) instead of gaining a
            // second number.
            Assert.Equal(Path.Combine(dir, expected), FilePathUtils.GetNonExistingFilePath(Path.Combine(dir, name)));
        }
        finally {
            Directory.Delete(dir, true);
        }
    }

    [Theory]
    [InlineData("/app/TestPhotos/set1", "/app/TestPhotos", true)]
    [InlineData("/app/testphotos", "/app/TestPhotos", true)]
    [InlineData("/app/TestPhotos", "/app/TestPhotos/set1", false)]
    [InlineData("/app/TestPhotos2", "/app/TestPhotos", false)]
    public void IsSubFolderOf_TellsFoldersInsideAnother(string folder, string root, bool expected) {
        // A folder counts as inside itself, with case ignored, but a parent is not inside its
        // child; TestPhotos2 only shares a prefix with TestPhotos and is not inside it.
        Assert.Equal(expected, folder.IsSubFolderOf(root));
    }
}
