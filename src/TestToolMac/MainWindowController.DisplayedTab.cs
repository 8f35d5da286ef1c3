using System;
using System.Collections.Generic;
using System.IO;
using PhotoTestTool2;
using PhotoTestTool2.Core;

// MainWindowController.DisplayElementCallback (TestToolMac/MainWindowController.cs), which the tool calls after
// each processed photo, was written against a test-image database and a tab of project elements that exist
// nowhere in this program; by the time it runs, the core has set the photo's state and result already.
// These are the plainest declarations that let it compile: an empty tab, a database without rows; the callback
// changes nothing. It does not run at start; what it must do is for the processing jobs to decide.
namespace TestToolMac
{
    public partial class MainWindowController
    {
        public class ProjectElement
        {
            public ProjectElement StoredElement { get; init; }

            public TestImageInfo TestImage { get; init; }
        }

        public class DisplayedTab
        {
            /// <summary>
            /// Always empty, so anything that walks the tab's children finds nothing to update.
            /// </summary>
            public IEnumerable<ProjectElement> Children => Array.Empty<ProjectElement>();

            public void ReplaceElementArray(ProjectElement[] elements)
            {
            }
        }

        public record ElementState(ProjectElement Element);

        public static class TestImageInfoDatabase
        {
            public record Query(List<TestImageInfo> WorkItem);

            /// <summary>
            /// Ignores orderBy and always returns a query over a new empty list.
            /// </summary>
            public static Query GetTestImages(string orderBy) => new(new List<TestImageInfo>());
        }

        readonly DisplayedTab displayedTab = new();

        List<TestImageInfo> TestImageInfoListForDisplayedTab { get; set; } = new();

        Dictionary<int, string> TestImageNameMapping { get; set; } = new();

        void DeleteModifiedTestPhotosFromDB(TPLProcessingInfo<TestImageInfo> tplProcInfo)
        {
        }

        void ResetProcessingInformation(TPLProcessingInfo<TestImageInfo> tplProcInfo)
        {
        }

        /// <summary>
        /// Returns a new empty dictionary on every call, so RestoreElementStates receives nothing
        /// to restore.
        /// </summary>
        Dictionary<string, ElementState> SaveElementStates(DisplayedTab tab, ISet<string> currentIDs, ISet<string> newIDs) => new();

        ProjectElement CreateNewProjectElement(TestImageInfo testImage, ProjectElement stored = null) => new() { TestImage = testImage, StoredElement = stored };

        void RestoreElementStates(DisplayedTab tab, Dictionary<string, ElementState> saved, ProjectElement[] elements)
        {
        }

        void ResetObserversAndErrorsCount()
        {
        }

        void ResetFilterSelector()
        {
        }

        void UpdateDisplayedImageSegmentControlIfNeeded(bool force)
        {
        }

        void ShowProcSpecificException(Exception exception, string message)
        {
            ApplicationDelegate.ShowError(message + "\n" + exception.Message);
        }
    }

    static class TPLProcessingInfoExtensions
    {
        /// <summary>
        /// Releases nothing.
        /// </summary>
        public static void Dispose(this TPLProcessingInfo<TestImageInfo> tplProcInfo)
        {
        }
    }
}

namespace PhotoTestTool2
{
    public partial class TestImageInfo
    {
        /// <summary>
        /// The ID is the photo's path, so two photos with the same path share one ID.
        /// </summary>
        public string ID => Path;

        /// <summary>
        /// Only the last path segment, e.g. "shots/a/img1.jpg" gives "img1.jpg".
        /// </summary>
        public string ShortFileName => System.IO.Path.GetFileName(Path);

        /// <summary>
        /// Always 0, whatever the photo's results are.
        /// </summary>
        public double AvgResult => 0;

        /// <summary>
        /// Returns the property name unchanged.
        /// </summary>
        public static string DataPropertyName(string propertyName) => propertyName;
    }
}
