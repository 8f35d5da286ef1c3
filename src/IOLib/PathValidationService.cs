/*
 * Supplies the platform rules for forbidden path characters; FilePathUtils forwards to them
 * through its impl field. The base class builds the forbidden list from a fixed set minus the
 * platform's own separator. The macOS variant tests a path, optionally made relative to a base,
 * for any of those characters.
 */
namespace IOLib;

// ReSharper disable once ArrangeNamespaceBody
// ReSharper disable once CheckNamespace
public static partial class FilePathUtils
{
    private static IPathValidationService impl;
}

internal interface IPathValidationService
{
    bool PathContainsForbiddenSymbolsRelative(string path, string basePath);
    bool PathContainsForbiddenSymbols(string path);

    string ForbiddenSymbolsStr { get; }
}

internal abstract class PathValidationBase(char pathDivider): IPathValidationService
{
    protected readonly char pathDivider = pathDivider;
    /// <summary>
    /// With '/' as divider the list is backslash, asterisk, question mark, angle brackets, pipe,
    /// double quote and colon; the divider itself is allowed.
    /// </summary>
    protected readonly IReadOnlyList<char> forbiddenSymbols = new[]{'\\', '/', '*', '?', '<', '>', '|', '"', ':'}.Except([pathDivider]).ToList();
    public abstract bool PathContainsForbiddenSymbolsRelative(string path, string basePath);
    public abstract bool PathContainsForbiddenSymbols(string path);

    /// <summary>
    /// Holds the same characters as forbiddenSymbols, joined into one string for display.
    /// </summary>
    public string ForbiddenSymbolsStr { get; } = string.Join("", new[]{'\\', '/', '*', '?', '<', '>', '|', '"', ':'}.Except([pathDivider]).ToList());
}

internal class PathValidationWin(): PathValidationBase('\\')
{
    public override bool PathContainsForbiddenSymbolsRelative(string path, string basePath) {
        return false;
    }

    public override bool PathContainsForbiddenSymbols(string path) {
        return false;
    }
}

internal class PathValidationMac(): PathValidationBase('/')
{
    /// <summary>
    /// Making the path relative first leaves the base folder's own characters out of the check.
    /// </summary>
    public override bool PathContainsForbiddenSymbolsRelative(string path, string basePath) {
        string newPath = path;
        if (!string.IsNullOrEmpty(basePath)) {
            newPath = FilePathUtils.GetRelativePath(path, basePath);
        }

        return PathContainsForbiddenSymbols(newPath);
    }

    /// <summary>
    /// True as soon as any single forbidden character appears anywhere in the path.
    /// </summary>
    public override bool PathContainsForbiddenSymbols(string path) {
        return forbiddenSymbols.Any(symbol => path.Contains(symbol));
    }
}
