/*
 * Dynamic mask geometry edited in a property grid. It has two editors registered by type name, a
 * System.Drawing.Design UITypeEditor and a MacPropertyGrid editor. It adds a flag about the PSD
 * mask.
 */
namespace PhotoTestTool2.TemplateExport
{
    [System.ComponentModel.Editor(
       "PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.DynamicMaskUIEditorForm, PhoToTestTool]], PhoToTestTool",
       "System.Drawing.Design.UITypeEditor, System.Drawing")]

    [System.ComponentModel.Editor(
        "TestToolMac.DynamicMaskEditors.ApplyMaskEditor.ApplyMaskEditorRunner, TestToolMac",
        "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
    [Localization.LocalizedDisplayName("LayerDynamicMaskPropDisplayName")]
    [Localization.LocalizedDescription("LayerDynamicMaskPropDescription")]
    [Localization.LocalizedCategorySorted("LayerDynamicMaskPropCategory")]
    public class DynamicMaskApplyInfo : DynamicMaskGeometry
    {
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public bool IgnorePSDMask { get; set; } = false;
    }
}
