namespace SystemDialogs;

/// <summary>
/// File resources path resolver for Windows
/// </summary>
public class WinResolver : IFileResourcesPathResolver
{
    /// <summary>
    /// Resolves file path for application resources
    /// </summary>
    /// <param name="relativePath">Relative path</param>
    /// <returns>Absolute path if relative path is resolved, empty string if not</returns>
    public string Resolve(string relativePath)
    {
        // A rooted relativePath ignores ApplicationPath, and ".." segments are collapsed, so
        // "..\x" under "C:\app\" resolves to "C:\x".
        return Path.GetFullPath(relativePath, ApplicationPath);
    }

    /// <summary>
    /// Application path used as base path for resolving relative paths
    /// </summary>
    /// <returns>Application executable path</returns>
    public string ApplicationPath { get; } = AppContext.BaseDirectory;
}
