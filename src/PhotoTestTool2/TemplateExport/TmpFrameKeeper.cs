/*
 * Adds a temporary animation frame to Photoshop's timeline on creation and deletes the selected
 * frame on disposal, optionally reselecting a stored index first so that the temporary frame is
 * the one removed. Create duplicates the current frame after the last frame only when working on
 * frame 0 of a template with two or more frames; otherwise it returns the shared EmptyKeeper.
 * CreateForFirstFrame pastes a copy of the current frame before frame 0 with no such checks.
 */
using System;
using Photoshop;
using PhotoTestTool2.PhotoshopInterop;
using PhotoTestTool2.PhotoshopInterop.DataStructs;

namespace PhotoTestTool2.TemplateExport
{
    /*works with animation timeline:
     * creates a temporary frame on construction
     * removes the temporary frame on disposal
     * optionally selects the specified frame on disposal, before the temporary one is removed
     * (it may be useful if user frame selection is compulsory)
     */
    public class TmpFrameKeeper : IDisposable
    {
        /// <summary>
        /// Its null application makes disposal skip every timeline call; being shared, its disposed
        /// flag stays set after the first Dispose, which changes nothing.
        /// </summary>
        public static readonly TmpFrameKeeper EmptyKeeper = new TmpFrameKeeper(null, -1);
        
        private Application psApp;
        /// <summary>
        /// A value of -1 means the current selection is left as it is at disposal.
        /// </summary>
        private readonly int frameToSelect;
        private bool disposed;

        private TmpFrameKeeper(Application psApp, int frameToSelect)
        {
            this.psApp = psApp;
            this.frameToSelect = frameToSelect;
        }
        
        
        public static TmpFrameKeeper Create(Application psApp, TemplateInfo template, int currentFrameIdx, bool selectionMayChange)
        {
            // For example, FramesCount 1 or currentFrameIdx 3 produces no temporary frame.
            if (template.FramesCount < 2 || currentFrameIdx != 0)
            {
                return EmptyKeeper;
            }
            
            TimelineUtils.CopyAnimationFrame(psApp);
            // Copies the current frame, selects the last frame (index FramesCount - 1) and pastes
            // after it, so the copy lands at index FramesCount.
            TimelineUtils.SelectFrameByIndex(psApp, template.FramesCount - 1);
            TimelineUtils.PasteAnimationFrames(psApp, AnimationPasteFramesMethod.AFTER, false);
            
            // With FramesCount 4 the frames are 0-3 and the copy is at 4, which is stored for
            // reselection.
            return new TmpFrameKeeper(psApp, selectionMayChange ? template.FramesCount : -1);
        }
        
        public static TmpFrameKeeper CreateForFirstFrame(Application psApp, bool selectionMayChange)
        {
            TimelineUtils.CopyAnimationFrame(psApp);
            TimelineUtils.SelectFrameByIndex(psApp, 0);
            // Pasting before frame 0 makes the copy the new frame 0, the index stored below.
            TimelineUtils.PasteAnimationFrames(psApp, AnimationPasteFramesMethod.BEFORE, false);
            
            return new TmpFrameKeeper(psApp, selectionMayChange ? 0 : -1);
        }

        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            
            if (disposing)
            {
                if (psApp != null)
                {
                    // Deletion acts on the selected frame, so the stored index is selected first
                    // whenever the selection may have moved in the meantime.
                    if (frameToSelect >= 0)
                    {
                        TimelineUtils.SelectFrameByIndex(psApp, frameToSelect);
                    }

                    TimelineUtils.DeleteSelectedFrame(psApp);
                }

                psApp = null;
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
