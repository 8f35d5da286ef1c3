// Stand-in for Xamarin.Mac's CoreAnimation (CALayer), AVFoundation, AVKit and CoreMedia as the project
// calls them: plain objects that keep their state; no media is played.
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public bool MasksToBounds { get; set; }
        public CGColor? BorderColor { get; set; }
        public NFloat BorderWidth { get; set; }
        public CGColor? BackgroundColor { get; set; }
        public NFloat CornerRadius { get; set; }
        public CGRect Frame { get; set; }
        public float Opacity { get; set; } = 1;
    }
}

namespace CoreMedia
{
    public struct CMTimeRange
    {
        public static readonly CMTimeRange InvalidRange = new() { IsInvalid = true };
        public bool IsInvalid { get; private set; }
    }
}

namespace AVFoundation
{
    public class AVAsset : NSObject
    {
    }

    public class AVUrlAsset : AVAsset
    {
        public AVUrlAsset(NSUrl url, NSDictionary? options)
        {
            Url = url;
            Options = options;
        }

        public NSUrl Url { get; }
        public NSDictionary? Options { get; }
    }

    public class AVPlayerItem : NSObject
    {
        public AVPlayerItem(AVAsset asset) => Asset = asset;
        public AVAsset Asset { get; }
    }

    public enum AVPlayerTimeControlStatus : long { Paused, WaitingToPlayAtSpecifiedRate, Playing }

    public class AVPlayer : NSObject
    {
        public AVPlayerItem? CurrentItem { get; protected set; }
        public float Rate { get; set; }
        public AVPlayerTimeControlStatus TimeControlStatus => Rate != 0 ? AVPlayerTimeControlStatus.Playing : AVPlayerTimeControlStatus.Paused;
        public virtual void Play() => Rate = 1;
        public virtual void Pause() => Rate = 0;
    }

    public class AVQueuePlayer : AVPlayer
    {
        readonly List<AVPlayerItem> items = [];
        public AVPlayerItem[] Items => items.ToArray();
        public void InsertItem(AVPlayerItem item, AVPlayerItem? afterItem)
        {
            items.Insert(afterItem is null ? items.Count : items.IndexOf(afterItem) + 1, item);
            CurrentItem ??= item;
        }
        public void RemoveAllItems()
        {
            items.Clear();
            CurrentItem = null;
        }
    }

    /// <summary>Loops an item on a queue player: it puts the item in the player's queue.</summary>
    public class AVPlayerLooper : NSObject
    {
        public AVPlayerLooper(AVQueuePlayer player, AVPlayerItem templateItem, CoreMedia.CMTimeRange timeRange)
        {
            Player = player;
            // The template item itself is queued once and the time range is ignored, so nothing
            // repeats, unlike AVFoundation, whose looper queues copies of the item to play it over
            // and over.
            player.InsertItem(templateItem, null);
        }

        public AVQueuePlayer Player { get; }
        public void DisableLooping() { }
    }
}

namespace AVKit
{
    [Register("AVPlayerView")]
    public class AVPlayerView : NSView
    {
        public AVPlayerView() { }
        public AVPlayerView(NSCoder coder) : base(coder) { }
        public AVPlayerView(CGRect frameRect) : base(frameRect) { }
        protected AVPlayerView(NSObjectFlag t) : base(t) { }
        protected internal AVPlayerView(NativeHandle handle) : base(handle) { }

        public virtual AVFoundation.AVPlayer? Player { get; set; }
        public bool ShowsFullScreenToggleButton { get; set; }
    }
}

namespace UniformTypeIdentifiers
{
    /// <summary>A uniform type identifier: here the type a file name extension names.</summary>
    public class UTType : NSObject
    {
        UTType(string identifier, string? extension)
        {
            Identifier = identifier;
            PreferredFilenameExtension = extension;
        }

        public string Identifier { get; }
        public string? PreferredFilenameExtension { get; }

        /// <summary>
        /// Every nonblank extension gives a new identifier built from the extension here, unlike
        /// the real UTType, which maps known extensions such as png to their system types.
        /// </summary>
        public static UTType? CreateFromExtension(string filenameExtension) =>
            string.IsNullOrWhiteSpace(filenameExtension) ? null
                : new UTType("dyn.ext." + filenameExtension.TrimStart('.').ToLowerInvariant(), filenameExtension.TrimStart('.'));

        public override bool IsEqual(NSObject? anObject) => anObject is UTType t && t.Identifier == Identifier;
        public override int GetHashCode() => Identifier.GetHashCode();
        public override string Description => Identifier;
    }
}
