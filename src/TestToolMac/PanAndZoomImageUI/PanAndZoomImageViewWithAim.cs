/*
 * Shows a pannable, zoomable image with a draggable aim marker over it. The aim point is kept in
 * image-view coordinates, and UpdateAimPosition maps it into scroll-view coordinates to place the
 * marker whenever AimPosition is set or scrolling or zooming changes the clip view's bounds. The
 * aimIsMoving flag carries a press's choice between moving the aim and panning from MouseDown
 * through MouseDragged to MouseUp.
 */
using AppKit;
using CoreGraphics;
using ControlLibraryMac;
using ControlLibraryMac.PanAndZoomImageUI;
using Foundation;
using ObjCRuntime;
using TestToolMac.CocoaUtils;
using TestToolMac.CustomUI;
#nullable enable

namespace TestToolMac.PanAndZoomImageUI;

[Register("PanAndZoomImageViewWithAim")]
public class PanAndZoomImageViewWithAim : ControlLibraryMac.PanAndZoomImageUI.PanAndZoomImageView
{
    /// <summary>
    /// Side length in points of the square aim view; half of it is used to center the view on the
    /// aim point.
    /// </summary>
    const int aimSize = 24;
    private NSImageView? aimImageView;
    private NSObject? boundsObserver;
    private bool aimIsMoving =  false;
    /// <summary>
    /// Coordinates relative to the zoom image
    /// </summary>
    NSPoint2D aimPosition = new NSPoint2D(0.0, 0.0);

    public PanAndZoomImageViewWithAim (NativeHandle handle) : base (handle)
    {
        Intitialize ();
    }

    [Export ("initWithCoder:")]
    public PanAndZoomImageViewWithAim (NSCoder coder) : base (coder)
    {
        Intitialize ();
    }

    [Export ("initWithFrame:")]
    public PanAndZoomImageViewWithAim (CoreGraphics.CGRect frameRect) : base (frameRect)
    {
        Intitialize ();
    }

    void Intitialize ()
    {
        aimImageView = new NSImageViewFlipped() {
            Frame = new CGRect(0, 0, aimSize, aimSize),
            Image = NSImage.ImageNamed("aim3")
        };
        // The aim lives in the scroll view, not in the scrolled content, so it only moves when
        // repositioned; adding it below the horizontal scroller keeps the scroller drawn over it.
        ScrollView.AddSubview (aimImageView, NSWindowOrderingMode.Below, ScrollView.HorizontalScroller);

        // The clip view posts no bounds-changed notifications unless this is set, and the aim
        // would then not follow scrolling.
        ScrollView.ContentView.PostsBoundsChangedNotifications = true;
        boundsObserver = NSNotificationCenter.DefaultCenter.AddObserver(NSView.BoundsChangedNotification, ScrollOrZoomChange, ScrollView.ContentView);
        this.Localize();
    }

    /// <summary>
    /// Update aim when scrolling or zooming
    /// </summary>
    /// <param name="notification"></param>
    void ScrollOrZoomChange(NSNotification notification)
    {
        UpdateAimPosition ();
    }

    /// <summary>
    /// Gets or sets the coordinates of the aim
    /// </summary>
    [Export("AimPosition")]
    public NSPoint2D AimPosition
    {
        get
        {
            return aimPosition;
        }

        set
        {
            this.SetProperty(ref aimPosition, value);
            UpdateAimPosition();
        }
    }

    public override void MouseDown(NSEvent theEvent)
    {
        CGPoint locationInScrollview = aimImageView.Superview.ConvertPointFromView(theEvent.LocationInWindow, null);
        // A press outside the aim view's frame goes to the base view; a press on it starts an aim
        // drag and turns off auto-panning so the drag moves the aim, not the image.
        if (!aimImageView.Frame.Contains(locationInScrollview))
        {
            base.MouseDown(theEvent);
            return;
        }

        // It's on the aim image
        aimIsMoving = true;
        base.ScrollView.AutoPan = false;
        return;
    }

    public override void MouseUp (NSEvent theEvent)
    {
        base.MouseUp (theEvent);

        // Auto-panning is restored only if this press turned it off.
        if (aimIsMoving) {
            base.ScrollView.AutoPan = true;
            aimIsMoving = false;
        }
    }

    public override void MouseDragged(NSEvent theEvent)
    {
        if (!aimIsMoving)
        {
            base.MouseDragged(theEvent);
            return;
        }

        // The drag point is taken in image-view coordinates, the space AimPosition uses, and the
        // setter moves the marker.
        var locationInImageView = ImageView.ConvertPointFromView(theEvent.LocationInWindow, null);
        AimPosition = new NSPoint2D(locationInImageView.X, locationInImageView.Y);
    }

    /// <summary>
    /// Update the aim view position when the coordinates of the aim have changed.
    /// </summary>
    void UpdateAimPosition()
    {
        CGPoint location = new CGPoint (AimPosition.X, AimPosition.Y);
        // Convert position from image view to scroll view
        location = ScrollView.ConvertPointFromView(location, ImageView);

        // Adjust position of aim view (so coordinates are the mid of the aim view)
        location = CGPoint.Subtract(location, new CGSize(aimSize/2.0, aimSize/2.0));
        // For example, an aim point that maps to (100, 50) in the scroll view gives an origin of
        // (88, 38), centering the 24-point view on it.
        aimImageView.SetFrameOrigin (location);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (boundsObserver != null)
            {
                boundsObserver?.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void ReleaseDesignerOutlets()
    {
    }
}
