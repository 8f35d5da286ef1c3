/*
 * Window-resize and lookup helpers for the sticker editor window controller. It has the two
 * constructors native code uses to build or wrap the controller, and a key-path dependency hook
 * exported to Objective-C. A table maps identifier strings to rasterization position modes. A
 * helper shows or hides one preview column in every preview row, based on the proposed window
 * width.
 */
using AppKit;
using CoreGraphics;
using CoreImage;
using CoreMotion;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2.Methods;
using PhotoTestTool2.PositionEditors;
using PhotoTestTool2.PositionEditors.StickerEditor;
using PhotoTestTool2.PositionEditors.StickerEditor.SpriteEditor;
using PhotoTestTool2.TemplateExport;
using PhotoTestTool2.UniversalPropertyEditor;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using SpriteLib;
using SystemDialogs;
using System;
using System.Collections.Generic;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
using TestToolMac.CustomUI.ModalTypeEditor;
using TestToolMac.Globals;
using TestToolMac.PositionEditors.Internals;
using TestToolMac.UniversalPropertyEditor;

namespace TestToolMac.PositionEditors.StickerEditor
{
    /// <summary>
    /// Provides the main UI for the standalone sticker editor.
    /// </summary>
    [Register(nameof(StickerEditorWindowController))]
    public partial class StickerEditorWindowController : NSModalEditorWindowController, IStickerPositionEditorUI, INSMenuValidation
    {
        #region [] Constructors []

        public StickerEditorWindowController(NSCoder coder) : base(coder)
        { }

        internal StickerEditorWindowController(NativeHandle handle) : base(handle)
        { }

        #endregion
        #region [] Tools []

        [Foundation.Export("keyPathsForValuesAffectingValueForKey:")]
        [Obsolete]
        public static new NSSet keyPathsForValuesAffectingValueForKey(NSString pKey) => NSObject.GetKeyPathsForValuesAffecting(pKey);

        /// <summary>
        /// Lookups use the default case-sensitive comparer, so "Face" would not match "face".
        /// </summary>
        static Dictionary<string, SQMethodRasterization.PositionModeEnum> identifier2positionMode = new Dictionary<string, SQMethodRasterization.PositionModeEnum> {
            { "face", SQMethodRasterization.PositionModeEnum.face },
            { "skeleton", SQMethodRasterization.PositionModeEnum.skeleton },
            { "animal", SQMethodRasterization.PositionModeEnum.animal },
            { "tattoo", SQMethodRasterization.PositionModeEnum.tattoo }
        };
        #endregion
        #region [] Create sprite preview []

        /// <summary>
        /// Uses a strict less-than: with maxWidth 900, a width of 850 hides the column and a width
        /// of 900 shows it again. Every row in previewRows needs more than columnIdxToHide arranged
        /// subviews, or the index throws. The method only reads pSizeArgs.
        /// </summary>
        private void hidePreviewsWhenWindowIsTooSmall(int maxWidth, int columnIdxToHide, ref NSResizeArgs pSizeArgs)
        {
            bool vNeedUpdate = pSizeArgs.size.Width < maxWidth;

            foreach (var vRow in previewRows) {
                vRow.ArrangedSubviews[columnIdxToHide].Hidden = vNeedUpdate;
            }
        }
        #endregion
    }
}
