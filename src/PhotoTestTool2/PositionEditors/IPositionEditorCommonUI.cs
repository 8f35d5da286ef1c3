/*
 * Describes the view shared by position editors. It shows message boxes, runs actions through
 * InvokeIfRequired, and manages previews addressed by index, auto-preview, and progress and cancel
 * controls. It reads the chosen position as weighed points or a sticker position, and can set or
 * reset it. Events report position changes, preview clicks and cancel clicks, and two methods fill
 * menus from a menu descriptor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ControlLibrary.Sprite;
using SpriteLib;

namespace PhotoTestTool2.PositionEditors
{
    public interface IPositionEditorCommonUI : SystemDialogs.IMessageBoxProvider
    {
        object ContextInstance { get; }
        void InvokeIfRequired(Action action);
        bool AutoPreviewAllowed { get; set; }
        event EventHandler AutoPreviewAllowedChanged;
        bool PreviewButtonVisible { get; set; }
        bool IsPreviewVisible(int index);
        /// <summary>
        /// imageText is optional and defaults to null.
        /// </summary>
        void SetPreview(int index, string imagePath, string imageText = null);
        void FitPreview(int index);
        void ProgressStep();
        List<PositionPoint> GetWeighedPosition();
        StickerPosition GetPosition();
        void SetPosition(List<PositionPoint> selectedPoints, Point aimPosition);
        void ResetPosition();
        int ProcessingProgressBarValue { get; set; }
        /// <summary>
        /// These members are write-only, so a caller that needs their current state must keep its
        /// own copy of what it set.
        /// </summary>
        bool ProcessingProgressBarVisible { set; }
        bool CancelProgressButtonVisible { set; }
        bool CancelProgressButtonEnabled { set; }
        event EventHandler<PositionChangedEventArgs> PositionChanged;
        event EventHandler PreviewButtonClick;
        event EventHandler CancelProgressClick;
        void FillCopyFromMenu(CustomUI.MenuDescriptor.MenuDescriptor menuDescriptor);
        void FillAdditionalLayersMenu(CustomUI.MenuDescriptor.MenuDescriptor menuDescriptor);
    }
}
