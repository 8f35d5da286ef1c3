using AppKit;
using Foundation;

namespace TestToolMac.DynamicMaskEditors.ApplyMaskEditor.MaskDependenciesGraph
{
    /// <summary>
    /// Window for mask dependencies graph
    /// </summary>
    [Register("MaskDependenciesGraph")]
    public class MaskDependenciesGraph : NSWindow
    {
        #region Constructors

        /// <Docs>The handle.</Docs>
        /// <summary>Handle constructor.</summary>
        public MaskDependenciesGraph(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            // Note: this .ctor should not contain any initialization logic
        }

        /// <summary>
        /// The Export maps this constructor to the initWithCoder: selector, so the native runtime
        /// can build the window when decoding it from a nib or storyboard.
        /// </summary>
        [Export("initWithCoder:")]
        public MaskDependenciesGraph(NSCoder coder) : base(coder)
        {
            // Called when created from unmanaged code
        }
        #endregion

        // Shared initialization code
        public override void AwakeFromNib()
        {
            // Setup that needs outlets belongs after this base call.
            base.AwakeFromNib();
        }
    }
}
