using AppKit;
using CoreGraphics;
using Foundation;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.StickerEditor;
using TestToolMac.CustomUI.ModalTypeEditor;

namespace TestToolMac.PositionEditors.StickerEditor
{
    public partial class StickerEditorWindowController
        : NSModalEditorWindowController,
          IStickerPositionEditorUI
    {
    }
}
