namespace IOLib;

/// <summary>
/// Compares file system paths as the file system of the current platform does
/// (equality for sets and dictionaries of paths, and ordering).
/// </summary>
public interface IPathComparer : IEqualityComparer<string>, IComparer<string>
{
}
