using AppKit;
using CoreGraphics;
using CoreUI.CustomUI.Modal;
using CoreUI.Mac.Extensions;
using Foundation;
using PhotoTestTool2.ErrorPanel;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.StickerEditor;
using TestToolMac.CustomUI.ModalTypeEditor;
using TestToolMac.PositionEditors.Extensions;

namespace TestToolMac.PositionEditors.StickerEditor
{
    [Register("StickerEditorWindowController")]
    public partial class StickerEditorWindowController
        : NSModalEditorWindowController,
          IStickerPositionEditorUI
    {
    }
}
