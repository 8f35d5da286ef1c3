/*
 * Base for layer-set layers. Both constructors fill the inherited parent and layerInfo; the second
 * builds the LayerInfo from a Photoshop layer set. UpdateLayerInfo refreshes that info from a live
 * document.
 */
using System.Runtime.Serialization;
using Photoshop;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Base class for different layer sets
    /// </summary>
    [DataContract]
    public abstract class TemplateLayerSetInfoBase : TemplateLayerInfoBase
    {
        public TemplateLayerSetInfoBase(TemplateOrientationInfo parent, uint id, LayerInfo layerInfo) : base(id)
        {
            this.parent = parent;
            this.layerInfo = layerInfo;
        }

        public TemplateLayerSetInfoBase(TemplateOrientationInfo parent, uint id, LayerSet layerSet) : base(id)
        {
            this.parent = parent;
            this.layerInfo = new LayerInfo(layerSet);
        }

        public LayerSet FindPsLayerSet(Document document)
        {
            return LayerInfo.FindLayerSet(document);
        }

        /// <summary>
        /// Looks the set up in document through the current LayerInfo, so the old info must still
        /// be in place during the search. With preserveLayerIndex, the old info is passed to
        /// UpdateIndex on the new one before being replaced.
        /// </summary>
        public virtual void UpdateLayerInfo(Document document, bool preserveLayerIndex = false)
        {
            var newLayerInfo = new LayerInfo(FindPsLayerSet(document));
            if (preserveLayerIndex)
            {
                newLayerInfo.UpdateIndex(this.LayerInfo);
            }
            layerInfo = newLayerInfo;
        }
    }
}
