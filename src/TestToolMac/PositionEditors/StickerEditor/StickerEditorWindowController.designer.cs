namespace TestToolMac.PositionEditors.StickerEditor {
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using AppKit;
	using TestToolMac.CustomUI.ModalTypeEditor;

	/// <summary>
	/// Provides the main UI for the standalone sticker editor.
	/// </summary>
	public partial class StickerEditorWindowController : NSModalEditorWindowController
	{
		#region [] Designer Outlets []

		private void ReleaseDesignerOutlets()
		{
			if (animalFacePositionView != null) {
				animalFacePositionView.Dispose();
				animalFacePositionView = null;
			}

			if (CopyFromMenu != null) {
				CopyFromMenu.Dispose();
				CopyFromMenu = null;
			}

			if (faceFeaturePopupButton != null) {
				faceFeaturePopupButton.Dispose();
				faceFeaturePopupButton = null;
			}

			if (faceFeaturesArrayController != null) {
				faceFeaturesArrayController.Dispose();
				faceFeaturesArrayController = null;
			}

			if (facePositionView != null) {
				facePositionView.Dispose();
				facePositionView = null;
			}

			if (groupSidebarView != null) {
				groupSidebarView.Dispose();
				groupSidebarView = null;
			}

			if (lblFaceFeatureSize != null) {
				lblFaceFeatureSize.Dispose();
				lblFaceFeatureSize = null;
			}

			if (lblFaceSizePercentsOf != null) {
				lblFaceSizePercentsOf.Dispose();
				lblFaceSizePercentsOf = null;
			}

			if (mainObjectController != null) {
				mainObjectController.Dispose();
				mainObjectController = null;
			}

			if (positionModeMenu != null) {
				positionModeMenu.Dispose();
				positionModeMenu = null;
			}

			if (previewCancelButtonZeroWidthConstrain != null) {
				previewCancelButtonZeroWidthConstrain.Dispose();
				previewCancelButtonZeroWidthConstrain = null;
			}

			if (previewProgressDistanceConstrain != null) {
				previewProgressDistanceConstrain.Dispose();
				previewProgressDistanceConstrain = null;
			}

			if (previewView0 != null) {
				previewView0.Dispose();
				previewView0 = null;
			}

			if (previewView1 != null) {
				previewView1.Dispose();
				previewView1 = null;
			}

			if (previewView2 != null) {
				previewView2.Dispose();
				previewView2 = null;
			}

			if (previewView3 != null) {
				previewView3.Dispose();
				previewView3 = null;
			}

			if (previewView4 != null) {
				previewView4.Dispose();
				previewView4 = null;
			}

			if (previewView5 != null) {
				previewView5.Dispose();
				previewView5 = null;
			}

			if (ShowMoreMenu != null) {
				ShowMoreMenu.Dispose();
				ShowMoreMenu = null;
			}

			if (skeletonPositionView != null) {
				skeletonPositionView.Dispose();
				skeletonPositionView = null;
			}

			if (previewVerticalStack != null) {
				previewVerticalStack.Dispose();
				previewVerticalStack = null;
			}

			if (previewFirstRow != null) {
				previewFirstRow.Dispose();
				previewFirstRow = null;
			}

			if (previewLastRow != null) {
				previewLastRow.Dispose();
				previewLastRow = null;
			}

			if (stickerImageView != null) {
				stickerImageView.Dispose();
				stickerImageView = null;
			}

			if (tattooPositionView != null) {
				tattooPositionView.Dispose();
				tattooPositionView = null;
			}
		}
		#endregion
	}
}
