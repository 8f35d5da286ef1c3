using Document = PhotoTestTool2.Project.Xml.Document;
using PhotoTestTool2.PhotoshopInterop;
using Photoshop;
using System;
using PhotoTestTool2.PhotoshopInterop.DataStructs;
using PhotoTestTool2.TemplateExport;
using System.Collections.Generic;
using static PhotoTestTool2.TemplateExport.TemplateParser;

namespace PhotoTestTool2.Core
{
    /// <summary>
    /// Shared state for one ParsePSD run. ParsePSDInit creates it, and the later stages fill in
    /// timelines, animation data and reparse results in order.
    /// </summary>
    public class PSDParseContext
    {
        public bool parseAllLayers { get; }
        public bool parseAllFrames { get; }
        public bool parseOnlyFrameDelay { get; }
        public TimelineType timelineType { get; }
        public Application application { get; }
        public TemplateLayerInfoBase selectedLayer { get; }

        public int currentFrameIndex { get; }
        /// <summary>
        /// Starts at double.MaxValue so the first Math.Min in ParsePSDCollectInfo takes the first
        /// document's longer side; later documents can only lower it.
        /// </summary>
        public double documentsMinDimension { get; set; } = double.MaxValue;
        // This is a flag to inform ParsePSD that some modification have been made during parsing of the psd, and should be saved at the end of Parsing.
        public bool needToSavePsd { get; set; }

        public String resourcesFolderPath { get; }
        public String ResourcesBackupFolderPath { get; }

        /// <summary>
        /// Keyed by project document type. Add throws on a repeated type, so a context serves a
        /// single collection pass.
        /// </summary>
        public Dictionary<Document.TYPE, FrameAnimation> timelines { get; } = new Dictionary<Document.TYPE, FrameAnimation>();
        public Dictionary<Document.TYPE, IList<IDictionary<int, AnimatedLayerInfo>>> animationData { get; }
            = new Dictionary<Document.TYPE, IList<IDictionary<int, AnimatedLayerInfo>>>();

        /// <summary>
        /// A single-layer reparse replaces this wholesale with the parser's result. It stays empty
        /// for full and delay-only parses.
        /// </summary>
        public Dictionary<int, ReparseLayerInfo> reparsedLayersInfo { get; set; } = new Dictionary<int, ReparseLayerInfo>();

        // Remember the template that is being parsed, used for reparsing the psd file.
        public TemplateInfo targetTemplate { get; set; } = null;

        // Store the frame before we modify it so can reserve if needed
        public TemplateFrameInfo originalFrameBeforeReparse { get; set; } = null;

        /// <summary>
        /// The backup folder path is passed in rather than derived here; ParsePSDInit passes the
        /// resources path plus ".bak".
        /// </summary>
        public PSDParseContext(bool parseAllLayers, bool parseAllFrames, bool parseOnlyFrameDelay, TimelineType timelineType, Application application, TemplateLayerInfoBase selectedLayer, string resourcesFolderPath, String resourcesBackupFolderPath, int currentFrameIndex)
        {
            this.parseAllLayers = parseAllLayers;
            this.parseAllFrames = parseAllFrames;
            this.parseOnlyFrameDelay = parseOnlyFrameDelay;
            this.timelineType = timelineType;
            this.application = application;
            this.selectedLayer = selectedLayer;

            this.currentFrameIndex = currentFrameIndex;
            this.ResourcesBackupFolderPath = resourcesBackupFolderPath;
            this.resourcesFolderPath = resourcesFolderPath;
        }
    }
}
