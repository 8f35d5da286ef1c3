namespace SystemDialogs;

/// <summary>
/// Resolver of paths to resources in application folder
/// </summary>
public interface IFileResourcesPathResolver
{
    /// <summary>
    /// Resolves file path for application resources
    /// </summary>
    /// <param name="relativePath">Relative path</param>
    /// <returns>Absolute path if relative path is resolved, empty string if not</returns>
    string Resolve(string relativePath);

    /// <summary>
    /// Application path used as base path for resolving relative paths.<br />
    /// Usually executable path or application Source Root
    /// </summary>
    /// <returns>Application path</returns>
    string ApplicationPath { get; }

    /// <summary>
    /// Resolves multiple file path components for application resources
    /// </summary>
    /// <param name="pathComponents">Relative path components</param>
    /// <returns>Absolute path if relative path is resolved, empty string if not</returns>
    string Resolve(params string[] pathComponents)
    {
        // Path.Combine drops every component before the last rooted one, so Resolve("data",
        // "img.png") passes "data\img.png" on Windows, but a rooted later component replaces the
        // earlier ones.
        return Resolve(Path.Combine(pathComponents));
    }
}
