/*
 * A collection view item that exposes its view as the legend item view type. It can be created
 * from a native handle, from archived data, or in code by loading the interface named after the
 * class from the main bundle.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.PositionEditors.Internals
{
	[Register("FaceViewLegendItemViewController")]
	public class FaceViewLegendItemViewController : NSCollectionViewItem
    {
		/// <summary>
		/// The cast throws if the loaded view is of another type, so the interface must use the
		/// legend item view class.
		/// </summary>
		public new FaceViewLegendItemView View => (FaceViewLegendItemView)base.View;

		public FaceViewLegendItemViewController(NativeHandle handle) : base(handle)
        {
			Initialize();
		}

		[Export("initWithCoder:")]
		public FaceViewLegendItemViewController(NSCoder coder) : base(coder)
        {
            Initialize();
		}

		public FaceViewLegendItemViewController() : base("FaceViewLegendItemViewController", NSBundle.MainBundle)
        {
            Initialize();
        }

		void Initialize()
		{
			
		}
	}
}
