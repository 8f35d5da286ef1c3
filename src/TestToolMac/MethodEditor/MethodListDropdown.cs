using System;

using Foundation;
using AppKit;
using CoreGraphics;
using ObjCRuntime;

namespace TestToolMac.MethodEditor
{
    [Register("MethodListDropdown")]
    /// <summary>
    /// NSView representing a method list dropdown.
    /// </summary>
    public class MethodListDropdown : NSView
    {
        /// <summary>
        /// Constructor for loading from native representations such as storyboards and nib files.
        /// </summary>
        /// <param name="handle">Handle to the native NSObject pointer.</param>
        public MethodListDropdown(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Decodes the MethodListDropdown
        /// </summary>
        /// <param name="coder">NSCoder.</param>
        [Export("initWithCoder:")]
        public MethodListDropdown(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets an action on keyboard events.
        /// </summary>
        public Func<NSEvent, bool> PerformKeyAction { private get; set; }

        /// <summary>
        /// Sends key events to parent controller.
        /// </summary>
        /// <param name="theEvent">The key event.</param>
        /// <returns>False to also pass the key event to the next OSX handlers, true to prevent it doing so.</returns>
        public override bool PerformKeyEquivalent(NSEvent theEvent)
        {
            // The base handler runs first so the view's normal key equivalents still get a chance,
            // and its result is kept.
            var result = base.PerformKeyEquivalent(theEvent);

            // With no action assigned, this behaves like a plain NSView.
            if (PerformKeyAction == null)
            {
                return result;
            }

            // The action runs even when the base already handled the event. If either returns
            // true, the event is not passed on.
            return result |= PerformKeyAction(theEvent);
        }
    }
}
