/*
 * Holds one animation frame of a template: its index, its delay, the animation frame id it has in
 * each project document type, and layer data per orientation. The frame points back to its owning
 * template through parent. Each orientation info added here points back to the frame. Layer
 * enumeration and resource path rewrites go through all orientations.
 */
using PhotoTestTool2.Project.Xml;
using System.Globalization;
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class TemplateFrameInfo
    {
        /// <summary>
        /// Zero-based position of the frame in the template's frame list; it is also the number
        /// used in the export file name prefix.
        /// </summary>
        [DataMember]
        public int index;

        [DataMember]
        public int delay;

        /// <summary>
        /// Maps each project document type to the id this frame has in that document's animation
        /// timeline; TemplateInfo.KeepFrameAsDefault sets every entry to -1.
        /// </summary>
        [DataMember]
        public readonly Dictionary<Document.TYPE, int> docType2ID;

        [DataMember]
        public TemplateInfo parent;

        [DataMember]
        public readonly Dictionary<TemplateOrientation, TemplateOrientationInfo> orientations;

        public TemplateFrameInfo(int index, TemplateInfo parent)
        {
            this.parent = parent;
            this.index = index;
            orientations = new Dictionary<TemplateOrientation, TemplateOrientationInfo>();
            docType2ID = new Dictionary<Document.TYPE, int>();
        }

        public bool HasOrientationInfo(TemplateOrientation orientation) { 
            return orientations.ContainsKey(orientation);
        }

        /// <summary>
        /// The back-reference is set before Add, so if the orientation is already present Add
        /// throws but info has still been pointed at this frame.
        /// </summary>
        public void AddOrientationInfo(TemplateOrientation orientation, TemplateOrientationInfo info) {
            info.TemplateFrame = this;
            orientations.Add(orientation, info);
        }

        /// <summary>
        /// Returns null, not an exception, when the orientation has no info.
        /// </summary>
        public TemplateOrientationInfo GetOrientationInfo(TemplateOrientation orientation)
        {
            TemplateOrientationInfo value = null;
            _ = orientations.TryGetValue(orientation, out value);
            return value;
        }

        public IEnumerable<TemplateLayerInfoBase> EnumerateLayers(TemplateLayerType type) =>
            orientations.Values.SelectMany(ort => ort.EnumerateLayers(type));

        public IEnumerable<TemplateLayerInfoBase> EnumerateLayers() =>
            orientations.Values.SelectMany(ort => ort.EnumerateLayers());

        /// <summary>
        /// Invariant culture keeps the name stable across locales, e.g. index 3 gives "frame3";
        /// callers add "_" before matching file names.
        /// </summary>
        public static string GetExportFileNamePrefix(int index) =>
            string.Format(CultureInfo.InvariantCulture, "frame{0}", index);

        /// <summary>
        /// Rewrites the background basis layer first, then every enumerated layer, in every
        /// orientation.
        /// </summary>
        public void UpdatePaths(string oldResourcesPath, string newResourcesPath)
        {
            foreach (var (tOrient, frameOrientInfo) in orientations)
            {
                var bgInfo = frameOrientInfo.BackgroundBasisLayer;
                bgInfo.UpdatePaths(oldResourcesPath, newResourcesPath);

                foreach (var layer in frameOrientInfo.EnumerateLayers())
                {
                    layer.UpdatePaths(oldResourcesPath, newResourcesPath);
                }
            }
        }
    }
}
