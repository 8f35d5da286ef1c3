using static PhotoTestTool2.Project.Xml.Document;

namespace PhotoTestTool2.Core.UI;

/// <summary>
/// Each alias shares the value of a base member, so a switch over OpenMode can carry only one case
/// label per value. Cancel, Abort and None are all the same case.
/// </summary>
public interface IRestoreDocumentsProvider
{
    public enum OpenMode
    {
        None,
        WithPsd,
        WithoutPsd,

        // TestTool's and the Mac window's names: cancelled; go on from the cached template; with the PSDs found
        Cancel = None,
        Abort = None,
        Cache = WithoutPsd,
        Normal = WithPsd
    }

    public class Result
    {
        public OpenMode OpenMode { get; }

        public Dictionary<TYPE, string> Docs { get; }

        public Result(OpenMode openMode, Dictionary<TYPE, string> docs)
        {
            OpenMode = openMode;
            Docs = docs;
        }
    }

    Result RestoreDocuments(
        IReadOnlyDictionary<TYPE, string> allDocs,
        List<TYPE> docsToFind,
        bool cachedTemplateAvailable);
}
