/*
 * Drives looping playback in a given AVPlayerView from a URL exposed to Objective-C: each change
 * disposes the current player and looper, builds a new queue player and looper for the new value,
 * starts playback, then stores the value through SetProperty.
 */
using AVFoundation;
using AVKit;
using CoreMedia;
using Foundation;
using System;
using TestToolMac.CocoaUtils;

namespace ControlLibraryMac.AVPlayerUtils
{
    public class AVPlayerBindingHelper : NSObject
    {
        private readonly AVPlayerView videoView;
        /// <summary>
        /// Holds the loop for the current player; it is disposed and replaced on every change of
        /// Url.
        /// </summary>
        private AVPlayerLooper looper;
        public AVPlayerBindingHelper(AVPlayerView videoView)
        {
            this.videoView = videoView ?? throw new ArgumentNullException(nameof(videoView));
        }
        private NSUrl url;



        [Export("Url")]
        public NSUrl Url
        {
            get => url;
            set
            {
                // Equal or both-null values return early, so setting the same address again does
                // not restart playback.
                if (url != null && url.Equals(value))
                {
                    return;
                }
                if (url == null && value == null)
                {
                    return;
                }

                var previous = this.videoView.Player;
                // The view is detached before the old player is disposed, so it never holds a
                // disposed player.
                this.videoView.Player = null;
                previous?.Dispose();

                this.looper?.Dispose();
                this.looper = null;

                if (value != null)
                {
                    // Makes AVFoundation treat the asset as MP4 whatever the URL's extension is.
                    NSString type = "AVURLAssetOutOfBandMIMETypeKey";
                    NSString typeValue = "video/mp4";
                    NSDictionary nSDictionary = new NSDictionary<NSString, NSString>(type, typeValue);
                    var item = new AVPlayerItem(new AVUrlAsset(value, nSDictionary));

                    var player = new AVQueuePlayer();
                    looper = new AVPlayerLooper(player, item, CoreMedia.CMTimeRange.InvalidRange);
                    this.videoView.Player = player;
                    player.Play();
                }

                this.SetProperty(ref url, value, nameof(Url));
            }
        }
    }
}
