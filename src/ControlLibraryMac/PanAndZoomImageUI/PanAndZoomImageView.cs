/*
 * Shows an image inside a pan-and-zoom scroll view whose content is loaded from a nib named
 * "PanAndZoomImageView", and exposes border, phone button, caption text and button titles as
 * exported properties. An image comes from the Image property, from a local file path, or from an
 * http(s) URL that is downloaded on a background task and applied on the main thread. A
 * cancellation token source stops a stale download from replacing a newer choice. SetImage is
 * where every image change lands: it disposes the previous image when the view owned it, records
 * ownership of the new one, and resizes the views. Toolbar actions forward to the scroll view.
 */
using System;

using TestToolMac.CocoaUtils;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System.Drawing;
using ControlLibrary;
using System.Net.Http;
using ControlLibrary.ZoomModesControl;
using System.Threading;
using System.Threading.Tasks;
namespace ControlLibraryMac.PanAndZoomImageUI
{
	[Register("PanAndZoomImageView")]
	public class PanAndZoomImageView : NSView
	{

		const float BorderWidth = 2;

		bool _drawBorder;
		[Export("DrawBorder")]
		public bool DrawBorder
		{
			get
			{
				return _drawBorder;
			}

			set
			{
				// Relies on imageView already having a layer, which InitBorder turns on before it
				// first sets DrawBorder.
				imageView.Layer.BorderWidth = value ? BorderWidth : 0;
				this.SetProperty(ref _drawBorder, value);
			}
		}
		void InitBorder()
		{
			imageView.WantsLayer = true;
			imageView.Layer.MasksToBounds = true;
			imageView.Layer.BorderColor = NSColor.FromRgb(160, 160, 160).CGColor;
			// Starts with border width 0, after the layer, masking and colour are in place.
			DrawBorder = false;
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
			InitBorder();
		}



		// Called when created from unmanaged code
		public PanAndZoomImageView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}


		// Called when created directly from a XIB file
		[Export("initWithCoder:")]
		public PanAndZoomImageView(NSCoder coder) : base(coder)
		{
			Initialize();
			// Only the coder and frame constructors load the nib, so the outlets below are set
			// only on those paths.
			SetupXib();
		}

		[Export("initWithFrame:")]
		public PanAndZoomImageView(CGRect frameRect) : base(frameRect)
		{
			Initialize();
			SetupXib();
		}

		void Initialize()
		{
		}

		protected NSImageView ImageView { get { return imageView; }}
		protected PanAndZoomScrollView ScrollView { get { return scrollView; } }

		//主要显示区域
		void SetupXib()
		{
			var view = LoadNib();
			view.Frame = Bounds;
			AddSubview(view);
			// Deactivates the phone button width constraint, so the outlets must already be
			// connected by LoadNib.
			PhoneButtonVisible = false;
			// Stops the image view from accepting dragged images, so the shown image changes only
			// through this class.
			imageView.UnregisterDraggedTypes();
		}
		NSView LoadNib()
		{

			var customFloatWindow = "PanAndZoomImageView";
			var bundle = NSBundle.FromClass(new Class(GetType()));
			NSArray top;
			var nib = new NSNib(customFloatWindow, bundle);
			// Using this view as owner connects the Outlet properties at the end of the class to
			// this instance.
			nib.InstantiateNibWithOwner(this, out top);
			// Returns the first top-level object that is an NSView, or null if there is none.
			for (uint i = 0; i < top.Count; i++)
			{
				var t = top.GetItem<NSObject>(i) as NSView;
				if (t != null) return t;
			}
			return null;
		}



		#region PhoneButtonVisible
		/// <summary>
		/// 手机按钮可见性
		/// </summary>
		bool _phoneButtonVisible;
		[Export("phoneButtonVisible")]
		public bool PhoneButtonVisible
		{
			get { return _phoneButtonVisible; }
			set
			{
				this.SetProperty(ref _phoneButtonVisible, value);
				PhoneButtonWidthConstraint.Active = value;
			}
		}
		#endregion

        #region Image

        [Export("Image")]
		public NSImage Image
		{
			get { return imageView.Image; }
			set
			{
				// Cancels any pending download and clears the path. Ownership false means an image
				// passed in here is never disposed by this view.
				CancelImageDownloadAndCleanup();
				imagePath = null;
				SetImage(value, false);
			}
		}

		#endregion

		#region ImagePath

		string imagePath;
		bool ownsImage;
		CancellationTokenSource imageDownloadCts;
		[Export("ImagePath")]
		public string ImagePath {

			get
			{
				return imagePath;
			}
			set {
				CancelImageDownloadAndCleanup();
				// Empty or whitespace clears the image and stores the path as given.
				if (string.IsNullOrWhiteSpace(value))
				{
					SetImage(null, true);
					this.SetProperty(ref imagePath, value);
				}
				else if (IsHttpUrl(value))
				{
					// Assigned before the download starts, because the failure handler compares
					// its url with imagePath.
					imagePath = value;
					// The old image is cleared while the download is pending.
					SetImage(null, true);
					imageDownloadCts = new CancellationTokenSource();
					var cts = imageDownloadCts;
					// Not awaited; the task handles its own errors and cancellation.
					DownloadAndSetRemoteImageAsync(value, cts.Token);
					this.SetProperty(ref imagePath, value);
				}
				else
				{
					// A non-URL value is treated as a file path and loaded synchronously; the
					// result is owned.
					var img = new NSImage(value);
					SetImage(img, true);
					this.SetProperty(ref imagePath, value);
				}
			}
		}

		static bool IsHttpUrl(string path) =>
			path.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
			path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

		/// <summary>URL 镜像加载失败时的异常，供 UI 线程检查并弹出错误</summary>
		volatile Exception lastImageLoadException;
		public Exception LastImageLoadException
		{
			get => lastImageLoadException;
			// Interlocked.Exchange publishes a value written by the background task for the UI
			// thread to read.
			private set => Interlocked.Exchange(ref lastImageLoadException, value);
		}

		async Task DownloadAndSetRemoteImageAsync(string url, CancellationToken token)
		{
			try
			{
				using (var client = SysLib.HappyEyeballs.CreateHttpClient())
				{
					var response = await client.GetAsync(url, token).ConfigureAwait(false);
					// A non-success status throws and reaches the outer catch, which clears the
					// image.
					response.EnsureSuccessStatusCode();
					var data = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
					// Cancellation is checked after reading, after decoding and again on the main
					// thread, because a newer image may be chosen at any of those points.
					if (token.IsCancellationRequested)
						return;
					NSImage img = null;
					try
					{
					using (var nsData = NSData.FromArray(data))
					{
						img = new NSImage(nsData);
					}
					}
					catch (Exception ex)
					{
						// When decoding fails, img stays null, so the main-thread call below
						// clears the image.
						if (img != null) { img.Dispose(); img = null; }
						LastImageLoadException = ex;
					}
					if (token.IsCancellationRequested)
					{
						img?.Dispose();
						return;
					}
					NSApplication.SharedApplication.InvokeOnMainThread(() =>
					{
						// The image was decoded but never handed to SetImage, so it is disposed
						// here if the request was cancelled in the meantime.
						if (token.IsCancellationRequested)
						{
							img?.Dispose();
							return;
						}
						SetImage(img, true);
					});
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
				LastImageLoadException = ex;
				NSApplication.SharedApplication.InvokeOnMainThread(() =>
				{
					// Clears the image only if this URL is still the current path and the request
					// was not cancelled.
					if (url != imagePath || token.IsCancellationRequested)
						return;
					SetImage(null, true);
				});
			}
		}

		void CancelImageDownloadAndCleanup()
		{
			// The running task keeps its token, so Cancel makes its later checks return early.
			imageDownloadCts?.Cancel();
			imageDownloadCts?.Dispose();
			imageDownloadCts = null;
			// A new image choice also discards the previous load error.
			LastImageLoadException = null;
		}

		#endregion

		#region Text
		string _text;
		[Export("Text")]
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				this.SetProperty(ref _text, value);
			}
		}

		/// <summary>
		/// Tells key-value observing that IsTextHidden depends on Text, so a change to Text also
		/// notifies observers of IsTextHidden.
		/// </summary>
		[Export("keyPathsForValuesAffectingValueForKey:")]
		public static new NSSet keyPathsForValuesAffectingValueForKey(NSString key)
		{
			if (key == NSObjectExtensions.GetExportName(typeof(PanAndZoomImageView), nameof(IsTextHidden)))
			{
				return new NSSet(NSObjectExtensions.GetExportName(typeof(PanAndZoomImageView), nameof(Text)));
			}
			return new NSSet();
		}
		[Export("IsTextHidden")]
		/// <summary>
		/// 文字文本框是否隐藏
		/// </summary>
		public bool IsTextHidden
		{
			get
			{
				// Whitespace-only text counts as hidden.
				return string.IsNullOrWhiteSpace(Text);
			}

		}
        #endregion


        #region Fix Zoom Mode
        public bool FixZoomModeEnabled { get; set; }

        void SetImageSize(NSImage image)
		{
			// A null image leaves every size unchanged.
			if (image != null)
			{
				imageView.SetFrameSize(image.Size);
				imageView.Superview?.SetFrameSize(image.Size);
				scrollView.SetImageSize(image.Size);
				scrollView.AdjustImagePosition(); // ensure we are valid
				// The current zoom mode is reapplied to the new image only when this is enabled.
				// Custom keeps the present zoom, and unlisted modes do nothing.
				if(FixZoomModeEnabled)
				{ 
				switch(scrollView.ZoomMode)
				{
					case ZoomModes.Fit:
					scrollView.ZoomToFit();
					break;
					case ZoomModes.Custom:
					break;
					case ZoomModes.Phone:
					scrollView.ZoomToPhone();
					break;
				}
				}


			}
		}
		#endregion

		#region ScrollView Operations
		public void ZoomToFit()
		{
			scrollView.ZoomToFit();
		}

		public void ZoomToOriginal()
		{
			scrollView.ZoomToOriginal();
		}

		#endregion
		#region 标题
		string fitButtonTitle = "<fit>";
		[Export("FitButtonTitle")]
		public string FitButtonTitle
		{
			get
			{
				return fitButtonTitle;
			}
			set
			{
				this.SetProperty(ref fitButtonTitle, value);
			}

		}

		string phoneButtonsTitle = "<phone>";
		[Export("PhoneButtonsTitle")]
		public string PhoneButtonsTitle
		{
			get
			{
				return phoneButtonsTitle;
			}
			set
			{
				this.SetProperty(ref phoneButtonsTitle, value);
			}

		}
		#endregion

		#region Mouse Down
		public delegate void MouseDownEventHandler(NSObject sender, MouseDownEventArgs args);

		public event MouseDownEventHandler AfterMouseDown;
		public override void MouseDown(NSEvent theEvent)
		{
			// The base handling runs first, so subscribers see the event after it.
			base.MouseDown(theEvent);
			AfterMouseDown?.Invoke(this,new MouseDownEventArgs(theEvent));
		}

		#endregion 
		/// <summary>
		/// Copies only zoom and scroll position from the other view, not its image.
		/// </summary>
		public void CopyViewParameters(PanAndZoomImageView other)
		{
			scrollView.ZoomValue = other.scrollView.ZoomValue;
			scrollView.ScrollPosition = other.scrollView.ScrollPosition;
		}
		/// <summary>
		/// Disposes the currently shown image only if it was owned, and does so before the
		/// replacement. For example, an image set through the Image property is never disposed,
		/// while images loaded from a path or URL are.
		/// </summary>
		void SetImage(NSImage img, bool owns)
		{
			if (ownsImage)
				Image?.Dispose();

			ownsImage = owns;
			imageView.Image = img;
			SetImageSize(img);
		}

		protected override void Dispose(bool disposing)
		{
			// Cancels the download first, so a queued main-thread callback sees cancellation and
			// does not touch this view.
			CancelImageDownloadAndCleanup();
			if (ownsImage)
			{
				Image?.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Interface Event
		[Action("FitClick:")]
		void FitClick(NSButton sender) => ZoomToFit();

		[Action("OneToOneClick:")]
		void OneToOneClick(NSButton sender) => ZoomToOriginal();

		[Action("PhoneClick:")]
		void PhoneClick(NSButton sender) => scrollView.ZoomToPhone();
		[Action("ZoomInClick:")]
		void ZoomInClick(NSObject sender) => scrollView.ButtonZoomIn();

		[Action("ZoomOutClick:")]
		void ZoomOutClick(NSObject sender) => scrollView.ButtonZoomOut();
		#endregion

		#region Clean Up

		// Delegates are not cleaned up automatically.
		// While the designer does not generate this function for NSView it is important to implement it
		// in the case that this view will be replaced by another instance on the Xib file.
		void ReleaseDesignerOutlets()
		{
			if (imageView != null)
			{
				imageView.Dispose();
				imageView = null;
			}
			if (scrollView != null)
			{
				scrollView.Dispose();
				scrollView = null;
			}
			if (PhoneButtonWidthConstraint != null)
			{
				PhoneButtonWidthConstraint.Dispose();
				PhoneButtonWidthConstraint = null;
			}
		}


        #endregion
        /// <summary>
        /// Carries the raw NSEvent to AfterMouseDown subscribers.
        /// </summary>
        public class MouseDownEventArgs : EventArgs{
			public readonly NSEvent MouseEvent;
			public MouseDownEventArgs(NSEvent mouseEvent)
			{
				MouseEvent = mouseEvent;
			}
		}
		/// <summary>
		/// Set by InstantiateNibWithOwner in LoadNib; null until SetupXib has run.
		/// </summary>
		[Outlet]
		NSImageView imageView { get; set; }

		[Outlet]
		PanAndZoomScrollView scrollView { get; set; }
		[Outlet]
		NSLayoutConstraint PhoneButtonWidthConstraint { get; set; }
	}
}
