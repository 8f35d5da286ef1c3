using System.Collections.Generic;

namespace PhotoTestTool2.TemplateExport
{
    /// <summary>
    /// Stores the information about the animated layer. Animated layer - the one animated with Photoshop Timeline.
    /// </summary>
    public class AnimatedLayerInfo
    {
        /// <summary>
        /// The layer id.
        /// </summary>
        public readonly int id;
        /// <summary>
        /// The layer animated properties.
        /// </summary>
        public readonly PhotoshopInterop.DataStructs.AnimatedProperties properties;
        /// <summary>
        /// The child layers. May be used for group.
        /// </summary>
        public readonly IDictionary<int, AnimatedLayerInfo> children;

        /// <summary>
        /// Initializes instance of the <see cref="AnimatedLayerInfo"/> class.
        /// </summary>
        /// <param name="id">The layer id.</param>
        /// <param name="properties">The animated properties.</param>
        public AnimatedLayerInfo(int id, PhotoshopInterop.DataStructs.AnimatedProperties properties)
        {
            this.id = id;
            this.properties = properties;
            // Always starts empty and is never null. Readonly fixes only the reference, so callers
            // can still add child entries.
            this.children = new Dictionary<int, AnimatedLayerInfo>();
        }
    }
}
