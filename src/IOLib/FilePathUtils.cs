/*
 * Collects path helpers: temporary and non-colliding file names, renaming, Unicode-normalized
 * string equality, path normalization and comparison, and forbidden-character checks. The static
 * constructor picks two platform objects once: a path comparer, and a validation object held in
 * impl. Every comparison and forbidden-symbol method goes through those two objects. ComparePaths
 * and IsSubFolderOf resolve both sides to full paths before asking the comparer.
 * GetNonExistingFilePath builds numbered names by matching a trailing counter with a generated
 * regex.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace IOLib;

public static partial class FilePathUtils
{
    
    /// <summary>
    /// Matches a trailing counter such as " (3)" at the end of a name and captures the digits; a
    /// whitespace character must precede the parenthesis, so "file(3)" does not match.
    /// </summary>
    [GeneratedRegex(@"\s\((\d+)\)$")]
    private static partial Regex NumberSuffixReGenerator();
    private static readonly Regex NumberSuffixRe = NumberSuffixReGenerator();

    /// <summary>
    /// Set once in the static constructor: case-insensitive ordinal on Windows, and
    /// case-insensitive plus Unicode-normalized on macOS and Linux.
    /// </summary>
    public static readonly IPathComparer PathComparer;

    /// <summary>
    /// On any other platform the throw here surfaces as a TypeInitializationException on first use
    /// of the class. impl is chosen by a separate test, so every non-Windows system gets the macOS
    /// validation rules.
    /// </summary>
    static FilePathUtils() {
        impl = OperatingSystem.IsWindows() ?new PathValidationWin() : new PathValidationMac();

        if (OperatingSystem.IsWindows()) {
            PathComparer = new PathComparerWin();
        } else if (OperatingSystem.IsMacOS() || OperatingSystem.IsLinux()) {
            PathComparer = new PathComparerMac();
        } else {
            throw new PlatformNotSupportedException();
        }
    }

    /// <summary>
    /// A blank extension becomes ".tmp" and one without a leading dot gets one, so "txt" turns into
    /// ".txt". The loop draws random names until no file exists at that path; the file itself is
    /// not created here.
    /// </summary>
    public static string GetTempFilePathInFolder(string basePath, string? extension = null) {
        if (string.IsNullOrWhiteSpace(extension)) {
            extension = ".tmp";
        }
        else if (!extension.StartsWith(".")) {
            extension = "." + extension;
        }

        string result;
        {
            do {
                result = Path.Combine(basePath,
                    Path.GetRandomFileName() + extension);
            } while (File.Exists(result));
        }

        return result;
    }

    public static string GetTempFilePath(string? extension = null) {
        return GetTempFilePathInFolder(Path.GetFullPath(Path.GetTempPath()), extension);
    }

    /// <summary>
    /// Each pass adds or increments a counter before the extension: if "report.txt" exists the next
    /// try is "report (1).txt", then "report (2).txt", until a free name is found. A path with no
    /// directory part is rejected only when it already exists, because the loop body never runs
    /// otherwise.
    /// </summary>
    public static string GetNonExistingFilePath(string path) {
        while (File.Exists(path)) {
            var extension = Path.GetExtension(path);
            var nameNoExtension = Path.GetFileNameWithoutExtension(path);
            var folderPath = Path.GetDirectoryName(path);
            if (folderPath == null) {
                throw new ArgumentException($"Drive/root paths not allowed.", nameof(path));
            }

            Match match = NumberSuffixRe.Match(nameNoExtension);

            string newName;
            if (match.Success
                && uint.TryParse(match.Groups[1].Captures[0].Value, NumberStyles.Integer,
                    CultureInfo.InvariantCulture, out uint nextNumber)) {
                string newNumber = string.Format(CultureInfo.InvariantCulture, " ({0})", nextNumber + 1);
                // Cuts the matched " (n)" off the end and puts the next number in its place.
                newName = nameNoExtension[..^match.Length] + newNumber;
            }
            else {
                newName = nameNoExtension + " (1)";
            }

            path = Path.Combine(folderPath, newName + extension);
        }

        return path;
    }

    public static string ChangeFileNameWithoutExtension(string path, string newFileNameNoExt) {
        return Path.Combine(Path.GetDirectoryName(path) ?? throw new ArgumentException("Drive/root path not allowed", nameof(path)), newFileNameNoExt + Path.GetExtension(path));
    }

    /// <summary>
    /// Both strings go through Normalize (form C), so composed and decomposed spellings of the same
    /// character compare equal; null stays null and equals only null.
    /// </summary>
    public static bool EqualsNormalized(this string? first, string? second, StringComparison comparisonType) {
        string? normalizedFirst = first?.Normalize();
        string? normalizedSecond = second?.Normalize();
        return string.Equals(normalizedFirst, normalizedSecond, comparisonType);
    }

    public static bool EqualsNormalized(this string? first, string? second) {
        return first.EqualsNormalized(second, StringComparison.Ordinal);
    }

    /// <summary>
    /// If either side is null or whitespace, the result is plain ordinal equality, so two nulls are
    /// equal and null never equals text. Otherwise both sides are made absolute against the current
    /// directory, so "a/../b" and "b" can match.
    /// </summary>
    public static bool ComparePaths(this string? first, string? second) {
        if (string.IsNullOrWhiteSpace(first) || string.IsNullOrWhiteSpace(second)) {
            return string.Equals(first, second, StringComparison.Ordinal);
        }

        return PathComparer.Equals(Path.GetFullPath(first), Path.GetFullPath(second));
    }

    /// <summary>
    /// Steps run in order: percent escapes are decoded ("%20" becomes a space), and a leading "~/"
    /// is joined to HOME or the user profile. On Windows a "/c/Users" style path is then turned
    /// into "c:\Users", and the result is resolved to an absolute path.
    /// </summary>
    public static string GetNormalizedFullPath(string path) {
        if (path is null) {
            throw new ArgumentNullException(nameof(path));
        }

        path = Uri.UnescapeDataString(path);

        if (path.StartsWith("~/")) {
            string? home = Environment.GetEnvironmentVariable("HOME");
            if (string.IsNullOrWhiteSpace(home)) {
                home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            }

            path = Path.Combine(home, path[2..]);
        }

        // Needs a single-letter second segment: "/c/Users" splits into "", "c", "Users". The drive
        // part gets a colon, and joining from index 1 drops the empty first entry.
        if (OperatingSystem.IsWindows() && path.Length > 2 && path[0] == '/' && path[2] == '/') {
            string[] parts = path.Split('/');
            parts[1] += ":";
            path = string.Join(@"\", parts, 1, parts.Length-1);
        }

        return Path.GetFullPath(path);
    }


    /// <summary>
    /// Argument order is swapped relative to Path.GetRelativePath: the result is filespec expressed
    /// relative to folder.
    /// </summary>
    public static string GetRelativePath(string filespec, string folder) {
        return Path.GetRelativePath(folder, filespec);
    }


    public static bool PathContainsForbiddenSymbolsRelative(this string path, string basePath) {
        return impl.PathContainsForbiddenSymbolsRelative(path, basePath);
    }

    public static bool PathContainsForbiddenSymbols(string path) {
        return impl.PathContainsForbiddenSymbols(path);
    }

    public static string ForbiddenSymbolsStr => impl.ForbiddenSymbolsStr;

    /// <summary>
    /// Any exception from resolving the path counts as invalid; whether the path exists is not
    /// checked.
    /// </summary>
    public static bool IsValidPath(string path) {
        try {
            Path.GetFullPath(path);
            return true;
        }
        catch (Exception) { return false; }
    }

    /// <summary>
    /// Walks upward from rootPath through each parent to the filesystem root. It returns true once
    /// one of them equals subfolderPath under ComparePaths, so it holds when subfolderPath is
    /// rootPath itself or one of its ancestors.
    /// </summary>
    public static bool IsSubFolderOf(this string rootPath, string subfolderPath) {
        if (string.IsNullOrWhiteSpace(rootPath)) {
            return false;
        }

        rootPath = Path.GetFullPath(rootPath);
        for (DirectoryInfo dir = new(rootPath); dir != null; dir = dir.Parent) {
            if (ComparePaths(dir.FullName, subfolderPath)) {
                return true;
            }
        }

        return false;
    }

    #region Path Comparison

    private abstract class PathEqualityComparerBase
    {
        /// <summary>
        /// Returns true when either input is null or whitespace, and puts the ordinal equality of
        /// the raw inputs in compareResult. The attributes let callers treat both strings as
        /// non-null after a false result.
        /// </summary>
        protected bool IsNullOrWhitespace([NotNullWhen(false)] string? first, [NotNullWhen(false)] string? second, out bool compareResult) {
            if (string.IsNullOrWhiteSpace(first) || string.IsNullOrWhiteSpace(second)) {
                compareResult = string.Equals(first, second, StringComparison.Ordinal);
                return true;
            }

            compareResult = false;
            return false;
        }
    }

    private class PathComparerWin : PathEqualityComparerBase, IPathComparer
    {
        public bool Equals(string? first, string? second) {
            if (IsNullOrWhitespace(first, second, out bool result))
                return result;
            //checked above
            return first!.Equals(second, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(string obj) {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }

        public int Compare(string? x, string? y) {
            return StringComparer.OrdinalIgnoreCase.Compare(x, y);
        }
    }

    private class PathComparerMac : PathEqualityComparerBase, IPathComparer
    {
        public bool Equals(string? first, string? second) {
            if (IsNullOrWhitespace(first, second, out bool result))
                return result;
            //checked above
            return first.EqualsNormalized(second!, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes the normalized string, so strings that Equals treats as equal after normalizing
        /// also hash alike.
        /// </summary>
        public int GetHashCode(string obj) {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Normalize());
        }

        /// <summary>
        /// Unlike Equals, null and whitespace get no special case here; ordering follows the
        /// case-insensitive comparer on normalized text.
        /// </summary>
        public int Compare(string? x, string? y) {
            string? normalizedX = x?.Normalize();
            string? normalizedY = y?.Normalize();
            return StringComparer.OrdinalIgnoreCase.Compare(normalizedX, normalizedY);
        }
    }

    #endregion
}
