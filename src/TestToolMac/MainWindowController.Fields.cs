using ControlLibraryMac.AVPlayerUtils;
using PhotoTestTool2;
using PhotoTestTool2.Core;

namespace TestToolMac
{
    public partial class MainWindowController
    {
        // The tab of the center tab view that shows the selected layer (the test photo, current and previous result follow it)
        readonly nint LayerTabNumber = 0;

        ResultExporter resultExporter;

        AVPlayerBindingHelper resultsVideoBindingHelper;
        AVPlayerBindingHelper previousResultsVideoBindingHelper;

        bool processingInProgress;
        int selectedOrientationSegmentIndex;
        /// <summary>
        /// Starts at -1, meaning no frame has been selected yet.
        /// </summary>
        int selectedFrameIndex = -1;
        NSTemplateFrameInfo internalSelectedFrame;
        NSLayerInfo internalSelectedLayer;

        /// <summary>The tool the window works with: the project, its template and the test photos</summary>
        public TestTool Tool { get; private set; }

        /// <summary>Parses the PSD of one frame (null: as the selection says), or only the frames' delays</summary>
        public void ParsePSD(NSTemplateFrameInfo frameToParse, bool updateDelaysOnly = false)
        {
            // A null layer goes to the three-argument overload.
            ParsePSD(frameToParse, null, updateDelaysOnly);
        }
    }
}
