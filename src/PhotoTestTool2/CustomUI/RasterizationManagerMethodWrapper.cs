/*
 * Wraps a rasterization method so that a property grid can show and edit one property of it. The
 * Position property reads from and writes to the wrapped method's EditableParamsHack. Its
 * attributes select the custom position editors for each UI platform, and they take the display
 * name and description from localized resources.
 */
using PhotoTestTool2.Localization;
using PhotoTestTool2.Methods;
using System.ComponentModel;

namespace PhotoTestTool2.CustomUI
{
    public class RasterizationManagerMethodWrapper
    {
        public readonly SQMethodRasterization method;
        public RasterizationManagerMethodWrapper(SQMethodRasterization method)
        {
            this.method = method;
        }

        #region Method - Screen and Photo Overlay
        [Editor("PhotoTestTool2.Methods.EditorWithForm`1[[PhotoTestTool2.PositionEditors.StickerEditor.SpriteEditorForm, PhoToTestTool]], PhoToTestTool", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Editor("TestToolMac.PositionEditors.StickerEditor.StickerPositionEditor, TestToolMac", "MacPropertyGrid.MacTypeEditor, MacPropertyGrid")]
        [LocalizedDisplayName(nameof(PhotoTestTool2.Properties.StringResources.MethodRasterizationPosition))]
        [LocalizedDescription(nameof(PhotoTestTool2.Properties.StringResources.MethodRasterizationPositionDesc))]
        public SQMethodRasterization.EditableParams? Position
        {
            get
            {
                return method.EditableParamsHack;
            }
            set
            {
                // The setter unwraps the nullable and writes the value straight into the wrapped
                // method, so edits take effect on it immediately.
                method.EditableParamsHack = value.Value;
            }
        }

        #endregion

    }
}
