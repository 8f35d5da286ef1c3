/*
 * Describes a graphic layer set in one template orientation. It hands dynamic mask, dynamic
 * position and enabled state to three helper objects built around this layer. The helpers are
 * built in both constructors and again before data-contract deserialization, since that path skips
 * constructors. It converts to and from the project XML model keyed by the layer's persistent id.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Project.Xml;
using PhotoTestTool2.TemplateExport.DataSavers;
using Photoshop;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace PhotoTestTool2.TemplateExport
{
    [DataContract]
    public class TemplateLayerInfo : TemplateLayerSetInfoBase, IDynamicMaskTarget, IDynamicPositionTarget, ICustomData<GraphicLayerInfo, ulong>
    {
        private DynamicMaskTargetImpl dynamicMask;
        private DynamicPositionTargetImpl dynamicPosition;

        private TemplateLayerEnabledImpl enabledImpl;

        public TemplateLayerInfo(TemplateOrientationInfo parent, uint id, LayerInfo layerInfo) : base(parent, id, layerInfo)
        {
            this.Init();
        }

        public TemplateLayerInfo(TemplateOrientationInfo parent, uint id, LayerSet layerSet) : base(parent, id, layerSet)
        {
            this.Init();
        }

        /// <summary>
        /// Must run before any property below is used; wasVisible in particular writes straight
        /// into enabledImpl.
        /// </summary>
        private void Init()
        {
            this.dynamicMask = new DynamicMaskTargetImpl(this);
            this.dynamicPosition = new DynamicPositionTargetImpl(this);
            this.enabledImpl = new TemplateLayerEnabledImpl(this);
        }

        protected override string BaseName => "layer";

        /// <summary>
        /// Serialized through this property, which stores the value in enabledImpl; that is why
        /// Init must have run before deserialization sets it.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        public bool wasVisible
        {
            get { return this.enabledImpl.wasVisible; }
            set { this.enabledImpl.wasVisible = value; }
        }

        [Browsable(true)]
        [LocalizedDescription("TemplateLayerUserImageEnabledDesc")]
        [LocalizedDisplayName("TemplateLayerUserImageEnabled")]
        [LocalizedCategorySorted("LayerInfoCategoryAnimation")]
        public bool Enabled => this.enabledImpl.Enabled;

        public DynamicMaskApplyInfo DynamicMask
        {
            get => this.dynamicMask.DynamicMask;
            set => this.dynamicMask.DynamicMask = value;
        }

        public DynamicPositionMaskInfo DynamicPosition
        {
            get => this.dynamicPosition.DynamicMask;
            set => this.dynamicPosition.DynamicMask = value;
        }

        public DynamicPositionMaskInfo GetEffectiveDynamicPosition() => this.dynamicPosition.GetEffectiveDynamicPosition(DynamicPositionPart.None);

        public DynamicPositionMaskInfo GetEffectiveDynamicPosition(DynamicPositionPart exceptPart) => this.dynamicPosition.GetEffectiveDynamicPosition(exceptPart);

        public override TemplateLayerType LayerType => TemplateLayerType.GRAPHIC;

        /// <summary>
        /// Requires a persistent id; Value throws InvalidOperationException if it is null.
        /// </summary>
        [Browsable(false)]
        public ulong Key => this.LayerPersistentId.Value;

        /// <summary>
        /// Builds the project XML model from the persistent id plus the mask and position helpers'
        /// models; RestoreFromProject applies the same two parts back.
        /// </summary>
        public GraphicLayerInfo GetProjectXmlModel()
        {
            var info = new GraphicLayerInfo(LayerPersistentId.Value);

            info.DynamicMask = this.dynamicMask.GetProjectXmlModel();
            info.DynamicPosition = this.dynamicPosition.GetProjectXmlModel();

            return info;
        }

        public void RestoreFromProject(GraphicLayerInfo projectInfo)
        {
            if (projectInfo == null)
            {
                throw new ArgumentNullException(nameof(projectInfo));
            }

            this.dynamicMask.UpdateFromProject(projectInfo.DynamicMask);
            this.dynamicPosition.UpdateFromProject(projectInfo.DynamicPosition);
        }

        /// <summary>
        /// Runs before members are filled in, so the helpers exist when wasVisible is assigned.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Init();
        }
    }
}
