/*
 * A layer counts as enabled when its template has fewer than two frames or when it was visible, so
 * with a single frame it is always enabled.
 */
namespace PhotoTestTool2.TemplateExport
{
    public class TemplateLayerEnabledImpl
    {
        private readonly TemplateLayerInfoBase layer;

        public bool wasVisible = true;

        public TemplateLayerEnabledImpl(TemplateLayerInfoBase layer)
        {
            this.layer = layer ?? throw new ArgumentNullException(nameof(layer));
        }

        public bool Enabled => layer.Parent.TemplateFrame.parent.FramesCount < 2 || wasVisible;
    }
}
