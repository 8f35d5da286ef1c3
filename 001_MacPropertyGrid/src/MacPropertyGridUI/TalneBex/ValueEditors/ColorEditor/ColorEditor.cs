namespace MacPropertyGrid.TalneBex.ValueEditors.ColorEditor;

public sealed class ColorEditor : MacTypeEditor
{
    public ColorEditor()
    {
        XibName = "ColorEditorCellView";
    }
}
