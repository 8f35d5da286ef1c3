using Foundation;

namespace TestToolMac.CustomUI
{
    partial class VDStickerEditorCellView
    {
        [Outlet]
        DropDownImageEditorCellContent dropdownEditorView { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (dropdownEditorView != null)
            {
                dropdownEditorView.Dispose();
                dropdownEditorView = null;
            }
        }
    }
}
