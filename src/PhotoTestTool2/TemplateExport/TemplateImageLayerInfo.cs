/*
 * Describes an image layer set in one template orientation; on top of the base layer data it keeps
 * a path string per dynamic mask type. Refreshing the layer from a Photoshop document clears those
 * mask paths, while resource folder moves rewrite them alongside the base paths.
 */
using System.Runtime.Serialization;
using PhotoTestTool2.Project.Xml;
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{  
    [DataContract]
    public class TemplateImageLayerInfo : TemplateLayerSetInfoBase
    {
        [DataMember]
        public readonly Dictionary<DynamicMaskType, string> Masks = new();
        public TemplateImageLayerInfo(TemplateOrientationInfo parent, uint id, LayerInfo layerInfo) : base(parent, id, layerInfo)
        {
        }

        public TemplateImageLayerInfo(TemplateOrientationInfo parent, uint id, LayerSet layerSet) : base(parent, id, layerSet)
        {
        }

        public override TemplateLayerType LayerType => TemplateLayerType.IMAGE;

        protected override string BaseName => "imagelayer";

        /// <summary>
        /// Masks are cleared after the base refresh, so mask paths from an earlier parse do not
        /// survive a reparse.
        /// </summary>
        public override void UpdateLayerInfo(Photoshop.Document document, bool preserveLayerIndex = false)
        {
            base.UpdateLayerInfo(document, preserveLayerIndex);
            this.Masks.Clear();
        }

        public override void UpdatePaths(string oldResourcesPath, string newResourcesPath)
        {
            base.UpdatePaths(oldResourcesPath, newResourcesPath);

            // The keys are copied first so values can be reassigned without enumerating the live
            // key collection.
            foreach (var maskType in this.Masks.Keys.ToArray())
            {
                this.Masks[maskType] = this.GetUpdatedPath(this.Masks[maskType], oldResourcesPath, newResourcesPath);
            }
        }

        /// <summary>
        /// Requires a persistent id; Nullable.Value throws InvalidOperationException if it is null.
        /// </summary>
        public ImageLayer ProjectXmlModel()
        {
            return new ImageLayer
            {
                PersistentId = this.LayerPersistentId!.Value,
            };
        }
    }
}
