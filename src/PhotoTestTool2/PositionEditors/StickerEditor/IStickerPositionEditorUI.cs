using System;
using PhotoTestTool2.Methods;
using SpriteLib;

namespace PhotoTestTool2.PositionEditors.StickerEditor
{
    /// <summary>
    /// What <see cref="SpriteEditor"/> asks of the sticker position editor's window, besides what every
    /// position editor asks: the positioning mode, the sticker's size and centre offset, the face feature
    /// the size is measured on, and the rotation and size base points the user set.
    /// </summary>
    public interface IStickerPositionEditorUI : IPositionEditorCommonUI
    {
        /// <summary>
        /// Set on the form before the base editor's UI setup runs in UIReady.
        /// </summary>
        SQMethodRasterization.PositionModeEnum PositionMode { get; set; }

        string FaceFeaturesSelectedItem { get; set; }

        decimal SizeValue { get; set; }

        event EventHandler SizeValueChanged;

        (decimal, decimal) CenterOffset { get; }

        event EventHandler CenterOffsetValueChanged;

        bool DrawBordersAndAimCheckboxChecked { get; set; }

        void UpdateSettingsFromEditableParams(SQMethodRasterization.EditableParams editableParams);

        /// <summary>
        /// Null until both rotation points are set; Skeleton and Head positions are rejected
        /// without it.
        /// </summary>
        Tuple<FacePoint, FacePoint> GetRotation();

        /// <summary>
        /// SizeBase stays null until both size points are set; Tattoo, Skeleton and Head need it.
        /// </summary>
        SQMethodRasterization.SpriteSize GetSize();
    }
}
