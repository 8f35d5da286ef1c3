/*
 * A macOS window subclass registered with the Objective-C runtime that can be built from a native
 * handle or unarchived from a coder, adding no behavior of its own.
 */
using Foundation;
using ObjCRuntime;
using AppKit;

namespace TestToolMac.DynamicMaskEditors.MaskSettingsEditor
{
    [Register("DynamicMaskDetectionEditor")]
    public class DynamicMaskDetectionEditor : NSWindow
    {
        #region Constructors

        // Called when created from unmanaged code
        public DynamicMaskDetectionEditor(NativeHandle handle) : base(handle)
        {
        }

        /// <summary>
        /// Exporting this selector lets nib loading unarchive the window through this constructor.
        /// </summary>
        [Export("initWithCoder:")]
        public DynamicMaskDetectionEditor(NSCoder coder) : base(coder)
        {
        }

        #endregion

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }
    }
}
