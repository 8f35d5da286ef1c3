/*
 * A view class registered with the Objective-C runtime, so that nib loading or an existing native
 * handle can create it.
 */
using AppKit;
using ControlLibrary;
using Foundation;
using ObjCRuntime;
using SpriteLib;

namespace TestToolMac.MultiPhotoForm
{
    [Register("FilterOptionsView")]
    public class FilterOptionsView : NSView
    {
        #region Constructors
        public FilterOptionsView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")] public FilterOptionsView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Both constructors call this shared setup step.
        /// </summary>
        private void Initialize()
        {
        }


        #endregion
    }
}
