/*
 * A window subclass that lets an owner intercept key equivalents through a callback, which sees
 * each key equivalent before AppKit's own handling.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.MultiPhotoForm
{
    [Register("MultiPhotoForm")]
    public class MultiPhotoForm : NSWindow
    {
        #region Constructors
        public MultiPhotoForm(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")] public MultiPhotoForm(NSCoder coder) : base(coder)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }


        #endregion

        #region Properties
        public Func<NSEvent, bool>? PerformKey { get; set; }
        #endregion

        #region Methods
        public override bool PerformKeyEquivalent(NSEvent theEvent)
        {
            bool b = false;
            if (this.PerformKey != null)
            {
                b = this.PerformKey(theEvent);
            }
            // Base handling still runs even when the callback returned true, and the results are
            // OR-ed, so the key counts as handled if either side handled it.
            b |= base.PerformKeyEquivalent(theEvent);
            return b;
        }
        #endregion
    }
}
