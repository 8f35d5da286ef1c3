/*
 * Fixed folder names: resources, cache and results, plus ZipFolders names, both of which contain
 * spaces.
 */
namespace PhotoTestTool2.Entities
{
    public static class Folders
    {
        public const string Resources = "resources";
        public const string Cache = "cache";
        public const string Results = "results";
    }

    public static class ZipFolders
    {
        public const string Folder1080size = "1080 size";
        public const string PsdResources = "PSD resources";
    }
}
