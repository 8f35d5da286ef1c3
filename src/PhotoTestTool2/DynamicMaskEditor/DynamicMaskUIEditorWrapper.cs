/*
 * Two helpers specialise DynamicMaskEditorHelper for editing a layer's dynamic mask and editing
 * its dynamic position. Each one supplies the layers that can be copied from and how to read masks
 * and UI parameters from such a layer. Each also supplies a help link and the mask list of the
 * edited value, and passes its EditorMode to the base. UIParameters carries the items and options
 * for the editor UI. The startup service is a plain property holder.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.Xml;

namespace PhotoTestTool2.DynamicMaskEditor
{
    public class DynamicMaskHelper<TUiItem>
        : DynamicMaskEditorHelper<TUiItem>
        where TUiItem : IUiItem
    {
        /// <summary>
        /// Edited mask settings; only its DynamicMasks list is read here.
        /// </summary>
        private readonly DynamicMaskApplyInfo value;

        protected override string HelpLink { get; } =
               PhotoTestTool2.Properties.StringResources.DynamicMaskUIEditorFormHelpLink;

        protected override IEnumerable<TemplateLayerInfoBase> GetCopyFromLayers(TemplateOrientationInfo orientationInfo)
        {
            // Only layers that implement IDynamicMaskTarget are offered, which is what the
            // unchecked casts in GetNewUIParameters and GetGeometry rely on.
            return orientationInfo.EnumerateAllLayers().Where(x => x is IDynamicMaskTarget);
        }

        protected override UIParameters<TUiItem> GetNewUIParameters(IEnumerable<TUiItem> dynamicMasks,
            TemplateLayerInfoBase src)
        {
            return new UIParameters<TUiItem>(dynamicMasks, ((IDynamicMaskTarget)src).DynamicMask.IgnorePSDMask);
        }

        protected override IEnumerable<DynamicMaskInfo> GetGeometry(TemplateLayerInfoBase src)
            => ((IDynamicMaskTarget)src).DynamicMask.DynamicMasks;

        /// <summary>
        /// Returns null when no value was supplied.
        /// </summary>
        protected override List<DynamicMaskInfo>? GetUsedDynamicMasks()
            => value?.DynamicMasks;

        protected internal DynamicMaskHelper(DynamicMaskApplyInfo value, ITypeDescriptorContext? context, 
            System.IServiceProvider? provider, 
            IMaskEditorUI<TUiItem> editorUI, 
            DynamicMaskEditorValidator.IValidationActions? validationActions) : base(context, editorUI, validationActions, EditorMode.DynamicMaskEditor, provider)
        {
            this.value = value;
        }
    }
    
    public class DynamicPositionHelper<TUiItem>
        : DynamicMaskEditorHelper<TUiItem>
        where TUiItem : IUiItem
    {
        private readonly DynamicPositionMaskInfo value;

        protected override string HelpLink { get; } =
                   PhotoTestTool2.Properties.StringResources.DynamicMaskUIEditorFormPositionHelpLink;

        protected override IEnumerable<TemplateLayerInfoBase> GetCopyFromLayers(TemplateOrientationInfo orientationInfo)
        {
            return orientationInfo.EnumerateAllLayers().Where(x => x is IDynamicPositionTarget);
        }

        protected override UIParameters<TUiItem> GetNewUIParameters(IEnumerable<TUiItem> dynamicMasks,
            TemplateLayerInfoBase src)
        {
            // Position editing never ignores the PSD mask and carries the source layer's position
            // type instead.
            return new UIParameters<TUiItem>(dynamicMasks, false, ((IDynamicPositionTarget)src).DynamicPosition.PositionType);
        }

        /// <summary>
        /// The cast assumes src implements IDynamicPositionTarget, as every layer from
        /// GetCopyFromLayers does.
        /// </summary>
        protected override IEnumerable<DynamicMaskInfo> GetGeometry(TemplateLayerInfoBase src)
            => ((IDynamicPositionTarget)src).DynamicPosition.DynamicMasks;

        protected override List<DynamicMaskInfo>? GetUsedDynamicMasks()
            => value?.DynamicMasks;
        
        protected internal DynamicPositionHelper(DynamicPositionMaskInfo value, ITypeDescriptorContext? context, System.IServiceProvider? provider, 
            IMaskEditorUI<TUiItem> editorUI, 
            DynamicMaskEditorValidator.IValidationActions? validationActions) : base(context, editorUI, validationActions, EditorMode.DynamicPositionEditor, provider)
        {
            this.value = value;
        }
    }

    /// <summary>
    /// Settable properties with no logic of their own.
    /// </summary>
    class DynamicMaskDetectionEditorStartupService : IDynamicMaskDetectionEditorStartupService
    {
        public DynamicMaskKind MaskKind { get; set; }
        public TemplateLayerInfoBase LayerBeingEdited { get; set; }
        public DynamicMaskGeometry PendingSettings { get; set; }
    }

    public class UIParameters<TUiItem>
        where TUiItem : IUiItem
    {
        public UIParameters(IEnumerable<TUiItem> uiItems, bool ignorePsdMask, DynamicPositionType positionType)
        {
            UIItems = uiItems;
            IgnorePsdMask = ignorePsdMask;
            PositionType = positionType;
        }
        /// <summary>
        /// This overload, used by the mask helper, leaves PositionType at its enum default.
        /// </summary>
        public UIParameters(IEnumerable<TUiItem> uiItems, bool ignorePsdMask)
        {
            UIItems = uiItems;
            IgnorePsdMask = ignorePsdMask;
        }

        public IEnumerable<TUiItem> UIItems { get; set; }
        public bool IgnorePsdMask { get; set; }
        public DynamicPositionType PositionType { get; set; }
    }
}
