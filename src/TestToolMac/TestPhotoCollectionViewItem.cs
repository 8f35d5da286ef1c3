/*
 * A collection view item that shows one test photo. Its view is an NSBox, restyled when the nib
 * loads, whose colours follow the selection. A progress indicator or a custom state view shows the
 * photo's processing state. Assigning a represented object subscribes to the photo's property
 * changes, which are moved to the main thread before the state display refreshes. Mouse-downs are
 * passed to listeners after base handling.
 */
using System;
using CoreGraphics;
using ObjCRuntime;
using Foundation;
using AppKit;
using System.ComponentModel;
using PhotoTestTool2;

namespace TestToolMac
{
	[Register ("TestPhotoCollectionViewItem")]
	public class TestPhotoCollectionViewItem : NSCollectionViewItem
	{
		#region Constructors

		// Called when created from unmanaged code
		public TestPhotoCollectionViewItem (NativeHandle handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public TestPhotoCollectionViewItem (NSCoder coder) : base (coder)
		{
		}

		/// <summary>
		/// In the Processing state only the animating progress bar is visible. Every other state
		/// stops the animation and shows the state view. The state view receives the new state in
		/// both cases.
		/// </summary>
		private void UpdateState(TestImageInfo.State state) {
			if(state == TestImageInfo.State.Processing) {
				progressBar.StartAnimation(null);
				customStateView.Hidden = true; 
			} else {
				progressBar.StopAnimation(null);	
				customStateView.Hidden = false; 
			}
			customStateView.State = state;
		}

		private void TestImage_PropertyChanged(object sender, PropertyChangedEventArgs e) 
		{
			// Property changes may be raised on another thread, so the UI update runs on the main
			// thread.
			InvokeOnMainThread (() => {	
				if(e.PropertyName == "ViewState") {
					var nsObj = RepresentedObject as NSTestPhoto;
					UpdateState(nsObj.TestImage.ViewState);
				}
			});
		}

		public event EventHandler? AfterMouseDown;
    
		public override void MouseDown (NSEvent theEvent)
		{
			base.MouseDown(theEvent);
			AfterMouseDown?.Invoke(this, EventArgs.Empty);
		}

		public override bool Selected {
			get => base.Selected;
			set {
				base.Selected = value;
				// The cast throws if the item's view is not an NSBox.
				var view = (NSBox)this.View;
				if(value) {
					view.BorderColor = NSColor.Black;
					view.FillColor = NSColor.SelectedControl;
				} else {
					view.BorderColor = NSColor.ControlBackground;
					view.FillColor = NSColor.ControlBackground;
				}
			}
		}

		public override void AwakeFromNib ()
		{
			base.AwakeFromNib ();

			var box = (NSBox)this.View;
	        box.TitlePosition = NSTitlePosition.NoTitle;
	        box.BoxType = NSBoxType.Custom;
	        box.CornerRadius = 4.0f;

	        // Clears the image view's registered drag types, so it no longer takes drops.
	        imageView.UnregisterDraggedTypes();
		}

		public override NSObject RepresentedObject {
			get => base.RepresentedObject;
			set {
				if(value != null) {
					base.RepresentedObject = value;
					var nsObj = RepresentedObject as NSTestPhoto;
					nsObj.TestImage.PropertyChanged +=  TestImage_PropertyChanged;
					UpdateState(nsObj.TestImage.ViewState);
				} else {
					// A null value keeps the previous represented object and only resets the
					// display to Idle. The reset is skipped when the outlet is unconnected or
					// already released.
					if(customStateView != null) {
						UpdateState(TestImageInfo.State.Idle);
					}
				}
			}
		}

		#endregion
		
		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			// Outlets are released only on explicit disposal, not from the finalizer.
			if (disposing) {
				ReleaseDesignerOutlets ();
			}
		}		

		[Outlet]
		TestPhotoStateView customStateView { get; set; }

		[Outlet]
		AppKit.NSImageView imageView { get; set; }

		[Outlet]
		AppKit.NSProgressIndicator progressBar { get; set; }
		
		private void ReleaseDesignerOutlets ()
		{
			if (customStateView != null) {
				customStateView.Dispose ();
				customStateView = null;
			}
			if (progressBar != null) {
				progressBar.Dispose ();
				progressBar = null;
			}
			if (imageView != null) {
				imageView.Dispose ();
				imageView = null;
			}
		}
	}
}
