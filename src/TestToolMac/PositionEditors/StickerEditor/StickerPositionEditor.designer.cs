using Foundation;
using ObjCRuntime;

namespace TestToolMac.PositionEditors.StickerEditor
{
    public class StickerPositionEditor : CustomUI.ModalTypeEditor.ModalMacTypeEditor<StickerEditorWindowController>
    {
        public StickerPositionEditor ()
        {
        }
    }
}
