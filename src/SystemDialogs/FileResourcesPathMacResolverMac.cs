/*
 * Resolves relative paths against the main bundle's resource directory; ApplicationPath is the
 * folder that contains the bundle itself.
 */
namespace SystemDialogs;

using Foundation;

using System.IO;

public class FileResourcesPathMacResolverMac : IFileResourcesPathResolver
{
    private readonly string basePath;

    public string ApplicationPath { get; } = Path.GetDirectoryName(NSBundle.MainBundle.BundlePath)!;
    
    public FileResourcesPathMacResolverMac()
    {
        this.basePath = NSBundle.MainBundle.ResourcePath!;
    }

    public string Resolve(string relativePath)
    {
        // An absolute input ignores basePath, and '..' segments are normalized.
        return Path.GetFullPath(relativePath, this.basePath);
    }
}
