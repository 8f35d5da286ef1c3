/*
 * Presents one TestImageInfo to Cocoa bindings as an NSObject. The thumbnail and full image are
 * loaded once in the constructor. The current and previous processed results are read from
 * TestImageInfo on every access and exposed either as an NSImage or, for a video, as a file NSUrl
 * with a matching Show flag. After results change, RefreshProcessingResults runs
 * WillDidChangeValue over those keys and then may raise OnResultUpdated.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using PhotoTestTool2;
using TestToolMac.CocoaUtils;

namespace TestToolMac
{
	[Register ("NSTestPhoto")]
	public class NSTestPhoto : NSObject
	{
		readonly NSImage preview;
		[Export("preview")]
		public NSImage Preview {
			get {
				return preview;
			}
		}
		
		[Export("fileName")]
		public string FileName {
			get {
				return System.IO.Path.GetFileName(TestImage.Path);
			}
		}
		
		string tooltipText = string.Empty;
		[Export("tooltipText")]
		public string TooltipText {
			get {
				return tooltipText;
			}
			set {
				this.SetProperty(ref tooltipText, value);
			}
		}

		readonly NSImage fullImage;
		[Export("FullImage")]
		public NSImage FullImage {
			get {
				return fullImage;
			}
		}

		NSImage processedImage;
		[Export("ProcessedImage")]
		public NSImage ProcessedImage {
			get
			{
				// Each read disposes the image loaded by the previous read and loads a new one
				// from ProcessedImagePath, so a returned image is only valid until the next read.
				// A video result yields null here and appears through ProcessedVideoUrl instead.
				if (TestImage.ProcessedImagePathSet)
				{
					processedImage?.Dispose();
					processedImage = TestImage.ProcessedImageIsVideo ? null : new NSImage(TestImage.ProcessedImagePath);

					return processedImage;
				}
				return null;
			}
		}

		[Export("ProcessedVideoUrl")]
		public NSUrl ProcessedVideoUrl
		{
			get
			{
				return (TestImage.ProcessedImagePathSet && TestImage.ProcessedImageIsVideo) ?
					NSUrl.FromFilename(TestImage.ProcessedImagePath) : null;
			}
		}

		[Export("ShowProcessedVideo")]
		public bool ShowProcessedVideo
		{
			get
			{
				TestImageInfo testImageInfo = TestImage;
				return testImageInfo != null && testImageInfo.ProcessedImagePathSet && testImageInfo.ProcessedImageIsVideo;
			}
		}

		NSImage previousProcessedImage;
		[Export("PreviousProcessedImage")]
		public NSImage PreviousProcessedImage {
			get
			{
				if (TestImage.PreviousProcessedImagePathSet)
				{
					// Uses the same reload-on-read rule as ProcessedImage, applied to the previous
					// result.
					previousProcessedImage?.Dispose();
					previousProcessedImage = TestImage.PreviousProcessedImageIsVideo ? null : new NSImage(TestImage.PreviousProcessedImagePath);

					return previousProcessedImage;
				}
				return null;
			}
		}

		/// <summary>
		/// This property is not exported, so bindings cannot reach it; it reads and writes
		/// TestImage.PushAllowed directly.
		/// </summary>
		public bool CanUpdatePreviousProcessedImage {
			get
			{
				return TestImage.PushAllowed;
			}
			set
			{
				TestImage.PushAllowed = value;
			}
		}

		[Export("PreviousProcessedVideoUrl")]
		public NSUrl PreviousProcessedVideoUrl
		{
			get
			{
				return (TestImage.PreviousProcessedImagePathSet && TestImage.PreviousProcessedImageIsVideo) ?
					NSUrl.FromFilename(TestImage.PreviousProcessedImagePath) : null;
			}
		}

		[Export("ShowPreviousProcessedVideo")]
		public bool ShowPreviousProcessedVideo
		{
			get
			{
				TestImageInfo testImageInfo = TestImage;
				return testImageInfo != null && testImageInfo.PreviousProcessedImagePathSet && testImageInfo.PreviousProcessedImageIsVideo;
			}
		}
		
		public TestImageInfo TestImage {
			get;
		}
		
		/// <summary>
		/// The full image is loaded from testImageInfo.Path here, not on demand, and the handler
		/// becomes the OnResultUpdated subscriber.
		/// </summary>
		public NSTestPhoto(TestImageInfo testImageInfo, ResultUpdatedEventHandler handler)
		{
			TestImage = testImageInfo;			
			preview = testImageInfo.Thumbnail.ToNsImage();
			fullImage = new NSImage(testImageInfo.Path);
			OnResultUpdated = handler;
		}

		public void RefreshProcessingResults()
		{
			this.WillDidChangeValue(x => x.ProcessedImage);
			this.WillDidChangeValue(x => x.ProcessedVideoUrl);
			this.WillDidChangeValue(x => x.ShowProcessedVideo);

			this.WillDidChangeValue(x => x.PreviousProcessedImage);
			this.WillDidChangeValue(x => x.PreviousProcessedVideoUrl);
			this.WillDidChangeValue(x => x.ShowPreviousProcessedVideo);
			this.WillDidChangeValue(x => x.PreviousProcessedImage);

			// Reading ProcessedImage here reloads it from disk. The event fires only for a
			// still-image result, not for a video or an unset path.
			if (ProcessedImage != null)
			{
				OnResultUpdated?.Invoke(this, EventArgs.Empty);
			}
		}

		public void ResetProcessedResults()
		{
			// The results are cleared on TestImage first so the refresh below reports the emptied
			// state.
			TestImage.ResetProcessedResults();
			RefreshProcessingResults();
		}
		
		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			
			// Images are released only on explicit disposal; the processed fields hold the
			// instances from the last read.
			if (disposing) {
				Preview?.Dispose();
				FullImage?.Dispose();
				processedImage?.Dispose();
				previousProcessedImage?.Dispose();
			}
		}
		
		public delegate void ResultUpdatedEventHandler(NSTestPhoto sender, EventArgs args);
		public event ResultUpdatedEventHandler OnResultUpdated;
	}	
}
