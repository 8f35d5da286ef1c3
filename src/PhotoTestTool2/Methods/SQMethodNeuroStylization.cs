/*
 * Declares the neural style-transfer method. Its settings are the chosen NeuroEffect, an optional
 * skin post-processing pass with its opacity, and a hidden size-restore flag, each tagged with a
 * method parameter name. The skin mask is reported as related only while post-processing is on.
 */
using String = PhotoTestTool2.Properties.StringResources;
using PhotoTestTool2.TemplateExport;
using System;
using System.ComponentModel;
using PhotoTestTool2.Methods.Reflection;
using PhotoTestTool2.Localization;
using Autofac;
using OneOf;
using PhotoTestTool2;
using PhotoTestTool2.Entities;

namespace PhotoTestTool2.Methods
{
    [Method(MethodName)]
    [MethodNeedS3Introp]
    [LocalizedDisplayName(nameof(String.MethodNeuroStylization))]
    [LocalizedDescription(nameof(String.MethodNeuroStylizationDesc))]
    public class SQMethodNeuroStylization : SQMethodBlendable, IMaskRelated
    {
        public const string MethodName = "style_transfer";

        /// <summary>
        /// Two Editor attributes name separate editors by type string, one for the Mac property
        /// grid and one for the System.Drawing editor; this is also the only parameter here marked
        /// true in MethodParameter.
        /// </summary>
        [Editor("TestToolMac.CustomUI.VDNeuroFilterEditor, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [LocalizedDisplayName(nameof(String.MethodNeuroStylizationNeuroEffect))]
        [MethodParameter("style_id", true)]
        [Editor("PhotoTestTool2.CustomUI.NeuroEffectUIEditor, PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [TypeConverter(typeof(FriendlyEnumConverter))]
        public NeuroEffect NeuroEffect { get; set; }

        [MethodParameter("post_process")]
        [LocalizedDisplayName(nameof(String.MethodNeuroStylizationSkinPostprocessing))]
        [LocalizedDescription(nameof(String.MethodNeuroStylizationSkinPostprocessingDesc))]
        public bool SkinPostprocessing { get; set; }

        /// <summary>
        /// Stored as a byte, so the opacity range is 0 to 255; the constructor sets 200.
        /// </summary>
        [MethodParameter("opacity")]
        [LocalizedDisplayName(nameof(String.MethodNeuroStylizationSkinOpcity))]
        [LocalizedDescription(nameof(String.MethodNeuroStylizationSkinOpcityDesc))]
        public byte SkinPostprocessingOpacity { get; set; }

        /// <summary>
        /// Hidden from the property grid but still tagged as restore_size; the constructor sets it
        /// to true.
        /// </summary>
        [Browsable(false)]
        [MethodParameter("restore_size")]

        public bool RestoreSize { get; set; }


        IEnumerable<RelatedMaskInfo> IMaskRelated.GetRelatedMasks()
        {
            // Checked on every call, so toggling SkinPostprocessing changes the reported masks at
            // once.
            if (SkinPostprocessing)
            {
                return LangUtils.EnumerableFromItem(new RelatedMaskInfo(DynamicMaskKind.SKIN, true, false, RelatedMaskUsage.All));
            }
            else
            {
                return Enumerable.Empty<RelatedMaskInfo>();
            }
        }

        public SQMethodNeuroStylization() : base()
        {
            NeuroEffect = NeuroEffect.abstract_turquoise;
            RestoreSize = true;
            SkinPostprocessing = false;
            SkinPostprocessingOpacity = 200;
        }
    }
}
