/*
 * A collection view that keeps its normal key handling and also turns a press of key code 36 into
 * the dropdown controller's CollectionItemClicked action, so confirming from the keyboard follows
 * the same path as a click.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.CustomUI.VDDropdownListInternals
{
    [Register("CollectionViewWithKeyHandling")]
    public class CollectionViewWithKeyHandling : NSCollectionView
    {
        public CollectionViewWithKeyHandling(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public CollectionViewWithKeyHandling(NSCoder coder) : base(coder)
        {
            Initialize();
        }
        
        private void Initialize()
        {
        }

        public override void KeyDown(NSEvent theEvent)
        {
            // The base handler runs first, so the view's usual key processing has already been
            // applied when the action is sent.
            base.KeyDown(theEvent);
            if (theEvent.KeyCode == 36 /*Enter*/)
            {
                // GetActionName builds the selector string for the controller's
                // CollectionItemClicked method, and the null target lets AppKit deliver it along
                // the responder chain with this view as sender.
                var actionName = TestToolMac.CocoaUtils.NSObjectExtensions
                    .GetActionName(typeof(VDDropdownListController), "CollectionItemClicked");
                NSApplication.SharedApplication
                    .SendAction(new ObjCRuntime.Selector(actionName), null, this);
            }
        }
    }
}
