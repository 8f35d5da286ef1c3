using System.Collections.Generic;
using AppKit;
using Foundation;
using PhotoTestTool2.Methods;
using PhotoTestTool2.PositionEditors.StickerEditor;
using TestToolMac.PositionEditors.Internals;

namespace TestToolMac.PositionEditors.StickerEditor
{
	public partial class StickerEditorWindowController
	{
		// The core's sticker editor this window is the UI of (made in WindowDidLoad)
		SpriteEditor editor;

		// Set when OK or Cancel closes the window: closing it otherwise asks about unsaved changes
		bool closedByButtons;
		/// <summary>
		/// Read by actions queued in InvokeIfRequired, so work posted from another thread is
		/// dropped after Dispose.
		/// </summary>
		bool _disposed;

		// The backing values of the window's bound properties
		NSImage stickerImage;
		NSFaceFeature faceFeature;
		/// <summary>
		/// A cleared FaceSize field falls back to 1 through setNilValueForKey. The two center
		/// offsets fall back to 0.
		/// </summary>
		uint faceSize;
		int centerOffsetX;
		int centerOffsetY;
		bool _isGroupEditor;
		bool autoPreviewAllowed;
		bool previewButtonVisible;
		int processingProgressBarValue;
		bool processingProgressBarVisible;
		bool cancelProgressButtonVisible;
		bool cancelProgressButtonEnabled;
		bool drawBordersAndAimCheckboxChecked;
		int positionViewSelectedTabIndex;
		/// <summary>
		/// Readonly because the LinkedMethods binding of the group sidebar observes this exact
		/// array.
		/// </summary>
		readonly NSMutableArray<NSMethodDisplayInfo> linkedMethods = new NSMutableArray<NSMethodDisplayInfo>();

		// The position mode menu's items by identifier (as PositionEditors/StickerEditorWindowController.cs, left out, has it)
		static Dictionary<string, SQMethodRasterization.PositionModeEnum> identifier2positionMode = new Dictionary<string, SQMethodRasterization.PositionModeEnum> {
			{ "face", SQMethodRasterization.PositionModeEnum.face },
			{ "skeleton", SQMethodRasterization.PositionModeEnum.skeleton },
			{ "animal", SQMethodRasterization.PositionModeEnum.animal },
			{ "tattoo", SQMethodRasterization.PositionModeEnum.tattoo }
		};
	}
}
