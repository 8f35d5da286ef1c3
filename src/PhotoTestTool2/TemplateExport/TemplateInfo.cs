/*
 * Root of a parsed template: the ordered frame list, the document info per orientation, and
 * settings such as subsizes, auto resize, no-meta settings and preprocessing, all data-contract
 * serializable. Frames are created in the constructor with consecutive indices and this template
 * as parent. AppendFrame also sets the parent. The layer queries walk frames and orientations and
 * collect what each orientation enumerates.
 */
using PhotoTestTool2.Project.Xml;
using System.Runtime.Serialization;
using PhotoTestTool2.Xml;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class TemplateInfo
    {
        [DataMember]
        private readonly List<TemplateFrameInfo> frames;

        [DataMember]
        public readonly Dictionary<TemplateOrientation, DocumentInfo> Documents;

        [DataMember]
        public string? PhotoshopVersion { get; set; }

        [DataMember]
        public readonly ISet<int> Subsizes = new HashSet<int>();

        [DataMember]
        public readonly AutoResize AutoResize = new AutoResize();

        [DataMember]
        public readonly Dictionary<byte, NoMetaSettings> NoMetaSettings = new Dictionary<byte, NoMetaSettings>();

        [DataMember]
        public readonly PreProcess PreProcess = new PreProcess();

        /// <summary>
        /// Creates framesCount empty frames indexed 0 to framesCount - 1, each pointing back to
        /// this template.
        /// </summary>
        public TemplateInfo(int framesCount, string? photoshopVersion = null)
        {
            this.frames = new List<TemplateFrameInfo>(framesCount);
            for (int i = 0; i < framesCount; i++)
            {
                this.frames.Add(new TemplateFrameInfo(i, this));
            }
            this.Documents = new Dictionary<TemplateOrientation, DocumentInfo>();
            this.PhotoshopVersion = photoshopVersion;
        }

        /// <summary>
        /// Exposes the live list, so callers such as TemplateFramesManager read frames by index
        /// directly.
        /// </summary>
        public List<TemplateFrameInfo> Frames => frames;

        public int FramesCount => this.frames.Count;

        /// <summary>
        /// Collapses the template to the chosen frame. Its index becomes 0 and each document type
        /// keeps its key with id -1. Example: 5 frames, keeping 2, leaves one frame at index 0.
        /// Nothing happens if frameIndex is not below FramesCount.
        /// </summary>
        public void KeepFrameAsDefault(int frameIndex)
        {
            if (FramesCount > frameIndex) 
            {
                TemplateFrameInfo defFrame = this.frames[frameIndex];
                PhotoTestTool2.Project.Xml.Document.TYPE[] types = defFrame.docType2ID.Keys.ToArray();
                defFrame.docType2ID.Clear();
                foreach (Project.Xml.Document.TYPE type in types) 
                {
                    defFrame.docType2ID[type] = -1;
                }
                defFrame.index = 0;
                this.frames.Clear();
                this.AppendFrame(defFrame);
            }
        }

        public bool HasOrientation(TemplateOrientation orientation) =>
            this.Documents.ContainsKey(orientation);

        /// <summary>
        /// Counts distinct user image indices per orientation across all frames and returns the
        /// largest count. Example: portrait uses indices 0, 1, 1, 2 (3 distinct) and landscape uses
        /// 0 (1 distinct), giving 3. An empty template gives 0.
        /// </summary>
        public int PhotoIndicesCount()
        {
            int maxPhotoCount = 0;

            Dictionary<TemplateOrientation, HashSet<short>> orientation2count = new Dictionary<TemplateOrientation, HashSet<short>>();

            foreach (var frame in this.frames)
            {
                foreach (var (orientation, userInfo) in frame.orientations)
                {
                    if (!orientation2count.ContainsKey(orientation))
                    {
                        orientation2count[orientation] = new HashSet<short>();
                    }

                    var set = orientation2count[orientation];
                    foreach (var image in userInfo.UserImages)
                    {
                        set.Add(image.ImageIndex);
                    }
                }
            }

            foreach (var set in orientation2count.Values)
            {
                maxPhotoCount = Math.Max(maxPhotoCount, set.Count);
            }

            return maxPhotoCount;
        }

        public void AppendFrame(TemplateFrameInfo frame)
        {
            frame.parent = this;
            this.frames.Add(frame);
        }

        /// <summary>
        /// Swaps the frame at index and returns the one it replaced; index and parent of the new
        /// frame are left as the caller set them.
        /// </summary>
        public TemplateFrameInfo ReplaceFrameAt(TemplateFrameInfo frame, int index)
        {
            var oldInfo = this.frames[index];
            this.frames[index] = frame;
            
            return oldInfo;
        }

        /// <summary>
        /// The orientation indexer throws KeyNotFoundException if the frame has no info for that
        /// orientation.
        /// </summary>
        public List<TemplateLayerInfoBase> GetLayers(int frameIndex, TemplateOrientation orientation)
        {
            return this.Frames[frameIndex].orientations[orientation].EnumerateAllLayers().ToList();
        }

        public List<TemplateLayerInfoBase> GetLayers(int frameIndex)
        {
            var layers = new List<TemplateLayerInfoBase>();
            foreach (var pair in this.Frames[frameIndex].orientations)
            {
                layers.AddRange(pair.Value.EnumerateAllLayers());
            }
            return layers;
        }

        public List<TemplateLayerInfoBase> GetLayers()
        {
            var layers = new List<TemplateLayerInfoBase>();
            foreach (var frame in Frames)
            {
                foreach (var pair in frame.orientations)
                {
                    layers.AddRange(pair.Value.EnumerateAllLayers());
                }
            }
            return layers;
        }
    }
}
