/*
 * Type editor for colors that only sets XibName to ColorEditorCellView.
 */
namespace MacPropertyGrid.VisualDesign.ValueEditors.ColorEditor;

public sealed class ColorEditor : MacTypeEditor
{
    public ColorEditor()
    {
        XibName = "ColorEditorCellView";
    }
}
