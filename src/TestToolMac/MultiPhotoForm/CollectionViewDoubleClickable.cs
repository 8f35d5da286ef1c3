/*
 * Lets an owner react to double-clicks on a collection view by setting a callback, which is
 * checked on each mouse-down before AppKit's usual handling.
 */
using AppKit;
using Foundation;

namespace TestToolMac.MultiPhotoForm
{
    [Register("CollectionViewDoubleClickable")]
    public class CollectionViewDoubleClickable : NSCollectionView
    {
        #region Constructors
        [Export("init")] public CollectionViewDoubleClickable() { }
        [Export("initWithCoder:")] public CollectionViewDoubleClickable(NSCoder coder) : base(coder) { }
        [Export("initWithFrame:")] public CollectionViewDoubleClickable(CoreGraphics.CGRect frameRect) : base(frameRect) { }

        #endregion

        #region Properties

        public Action DoubleClick { private get; set;  }
        #endregion

        #region Methods
        public override void MouseDown(NSEvent theEvent)
        {
            // Fires only on the second click with no modifier flags, so modified double-clicks are
            // ignored.
            if(theEvent.ClickCount == 2 && theEvent.ModifierFlags == 0) 
            { 
                this.DoubleClick?.Invoke();
            }
            // Runs afterwards, so the collection view's own click handling still happens on every
            // click.
            base.MouseDown(theEvent);
        }
        #endregion

    }
}
