using System;
using System.Linq;
using AppKit;
using Foundation;

namespace CocoaUtils;

public static class NSBundleExtensions
{
    /// <summary>
    /// Loads the nib of a custom view with the view as its owner, and puts the nib's top-level view inside
    /// the owner, filling it (Xamarin does not load such nibs into the view itself).
    /// </summary>
    /// <returns>The nib's top-level objects, to dispose with the view</returns>
    public static IDisposable LoadNibCorrected(this NSBundle bundle, string nibName, NSObject owner)
    {
        bundle.LoadNibNamed(nibName, owner, out NSArray topLevelObjects);
        // Only the first top-level NSView is embedded, and only when the owner is a view; other
        // top-level objects are just returned.
        if (owner is NSView ownerView && topLevelObjects.OfType<NSView>().FirstOrDefault() is { } content)
        {
            // Bounds plus the autoresizing mask keep the content filling the owner when the owner
            // resizes.
            content.Frame = ownerView.Bounds;
            content.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
            ownerView.AddSubview(content);
        }
        return topLevelObjects;
    }
}
