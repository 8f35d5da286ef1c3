/*
 * A type editor whose only setting is the XIB name, which points it at the sticker dropdown cell
 * view.
 */
using CocoaUtils;
using MacPropertyGrid;

namespace TestToolMac.CustomUI
{
    public class VDStickerEditorRunner : MacTypeEditor
    {
        public VDStickerEditorRunner()
        {
            XibName = "VDStickerEditorCellView";
        }
    }
}
