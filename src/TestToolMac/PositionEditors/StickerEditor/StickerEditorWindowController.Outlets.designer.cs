using AppKit;
using Foundation;
using ObjCRuntime;
using ControlLibraryMac.PanAndZoomImageUI;
using TestToolMac.PositionEditors.Internals;
using TestToolMac.PanAndZoomImageUI;

namespace TestToolMac.PositionEditors.StickerEditor
{
    [Register ("StickerEditorWindowController")]
    public partial class StickerEditorWindowController : CustomUI.ModalTypeEditor.NSModalEditorWindowController, PhotoTestTool2.PositionEditors.StickerEditor.IStickerPositionEditorUI, PhotoTestTool2.PositionEditors.IPositionEditorCommonUI, SystemDialogs.IMessageBoxProvider, INSMenuValidation
    {
        [Export ("previewView3")]
        PanAndZoomImageView previewView3 { get; set; }

        [Export ("previewView4")]
        PanAndZoomImageView previewView4 { get; set; }

        [Export ("previewView5")]
        PanAndZoomImageView previewView5 { get; set; }

        [Export ("ShowMoreMenu")]
        NSMenuItem ShowMoreMenu { get; set; }

        [Export ("skeletonPositionView")]
        SpriteSkeletonView skeletonPositionView { get; set; }

        [Export ("stickerImageView")]
        PanAndZoomImageViewWithAim stickerImageView { get; set; }

        [Export ("tattooPositionView")]
        SpriteTattooFaceView tattooPositionView { get; set; }
        
        void ReleaseDesignerOutlets ()
        {
            if (previewView3 != null) {
                previewView3.Dispose ();
                previewView3 = null;
            }

            if (previewView4 != null) {
                previewView4.Dispose ();
                previewView4 = null;
            }

            if (previewView5 != null) {
                previewView5.Dispose ();
                previewView5 = null;
            }

            if (ShowMoreMenu != null) {
                ShowMoreMenu.Dispose ();
                ShowMoreMenu = null;
            }

            if (skeletonPositionView != null) {
                skeletonPositionView.Dispose ();
                skeletonPositionView = null;
            }

            if (stickerImageView != null) {
                stickerImageView.Dispose ();
                stickerImageView = null;
            }

            if (tattooPositionView != null) {
                tattooPositionView.Dispose ();
                tattooPositionView = null;
            }
        }
    }
}
