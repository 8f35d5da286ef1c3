/*
 * Shows an image in a scroll view that can zoom and pan. Magnification changes come from
 * Command-key shortcuts, the scroll wheel, the public zoom methods, the fit, original and phone
 * presets, and a 0–100 slider binding. Every clip-view scroll passes through AdjustImagePosition,
 * which centers the image when it is smaller than the visible area and clamps the origin to the
 * image edges otherwise. SetImageSize must be called first, because centering, fitting and phone
 * zoom all read that size. ZoomValue wraps Magnification and raises change notices for the
 * exported slider and text keys, so bound controls refresh. A checkerboard pattern color, built
 * once per instance, fills the background.
 */
using System;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using TestToolMac.CocoaUtils;
using ControlLibrary;
using ZoomModesControl = ControlLibrary.ZoomModesControl;
using Foundation;
using ObjCRuntime;

namespace ControlLibraryMac.PanAndZoomImageUI
{
    [Register("PanAndZoomScrollView")]
    public class PanAndZoomScrollView : NSScrollView
    {
        /// <summary>
        /// Scroll-wheel zoom is multiplicative, so one step takes 2.0 to 2.2, or 2.0 to about
        /// 1.818.
        /// </summary>
        private const float ScrollZoomMultiplier = 1.1f;
        /// <summary>
        /// Button and key zoom is additive, so one step takes 1.0 to 1.2 or 0.8.
        /// </summary>
        private const float ButtonZoomDelta = 0.2f;

        private CGSize imageSize;
        /// <summary>
        /// Last mouse location in window coordinates. Each drag event replaces it, so pan deltas
        /// are incremental.
        /// </summary>
        private CGPoint clickPoint;

        private const int KPatternWidth = 16;
        private const int KPatternHeight = 16;
        /// <summary>
        /// Disposed in Dispose.
        /// </summary>
        private readonly CGColor backgroundPatternColor = CreateBackgroundPatternColor();

        /// <summary>
        /// Returns the physical size of a display in millimeters. ZoomToPhone uses it to derive
        /// screen density.
        /// </summary>
        [DllImport("/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics", EntryPoint = "CGDisplayScreenSize")]
        private static extern CGSize CGDisplayScreenSize(uint display);

        public void SetImageSize(CGSize size)
        {
            imageSize = size;
        }

        public bool AutoPan { get; set; } = true;

        /// <summary>
        /// Both constructors run Initialize, so the magnification limits hold whether the view
        /// comes from a native handle or a nib.
        /// </summary>
        public PanAndZoomScrollView (NativeHandle handle) : base (handle)
        {
            Initialize();
        }

        [Export ("initWithCoder:")]
        public PanAndZoomScrollView (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        private void Initialize()
        {
            // These limits also set the two halves of the ZoomSliderValue mapping.
            MinMagnification = 0.01f;
            MaxMagnification = 16;
        }

        private bool NeedToCenterImageX()
        {
            // Clip-view bounds are in document units, so at higher magnification this width
            // shrinks. The comparison is therefore against the image at its current zoom.
            return ContentView.Bounds.Width > imageSize.Width;
        }

        private bool NeedToCenterImageY()
        {
            return ContentView.Bounds.Height > imageSize.Height;
        }

        public void AdjustImagePosition()
        {
            var adjustedScrollPosition = new CGPoint(ContentView.Bounds.X, ContentView.Bounds.Y);

            if (NeedToCenterImageX())
            {
                // A negative origin pushes the image to the middle. With a visible width of 800
                // and an image width of 600, X becomes -100, leaving 100 units on each side.
                adjustedScrollPosition.X = ((float)(-ContentView.Bounds.Width + imageSize.Width) / 2.0f);
            }
            else
            {
                // Keeps X in the range 0 to imageWidth minus visibleWidth. With an image of 1000,
                // a visible width of 400 and X of 700, X becomes 600.
                adjustedScrollPosition.X = (NFloat)Math.Min(Math.Max(adjustedScrollPosition.X, 0), imageSize.Width - ContentView.Bounds.Width);
            }

            if (NeedToCenterImageY())
            {
                adjustedScrollPosition.Y = ((float)(-ContentView.Bounds.Height + imageSize.Height) / 2.0f);
            }
            else
            {
                adjustedScrollPosition.Y = (NFloat)Math.Min(Math.Max(adjustedScrollPosition.Y, 0), imageSize.Height - ContentView.Bounds.Height);
            }

            ScrollPosition = adjustedScrollPosition;
        }

        public override void ReflectScrolledClipView(NSClipView cView)
        {
            // Corrects the position before the base call, so the scrollers reflect the centered or
            // clamped origin.
            AdjustImagePosition();
            base.ReflectScrolledClipView(cView);
        }

        private void AdjustScrollPosition(CGPoint cursorDeziredPosition, CGPoint cursorActualPosition)
        {
            // Moves the origin by the gap between the cursor's document point before and after
            // zooming, so the point under the cursor stays put. If the point was at 100 before and
            // 80 after, the origin moves by +20.
            var newPostion = new CGPoint(
                ContentView.Bounds.X + cursorDeziredPosition.X - cursorActualPosition.X,
                ContentView.Bounds.Y + cursorDeziredPosition.Y - cursorActualPosition.Y);

            ScrollPosition = newPostion;
            ReflectScrolledClipView(ContentView);
        }

        public override bool PerformKeyEquivalent(NSEvent theEvent)
        {
            // The base result is returned for every event not handled below.
            bool result = base.PerformKeyEquivalent(theEvent);

            if (theEvent.ModifierFlags.HasFlag(NSEventModifierMask.CommandKeyMask))
            {
                // With Command held, these two key codes zoom by the button step and consume the
                // event.
                if (theEvent.KeyCode == 24)
                {
                    ButtonZoomIn();
                    return true;
                }
                else if (theEvent.KeyCode == 27)
                {
                    ButtonZoomOut();
                    return true;
                }
            }

            return result;
        }

        public override void ScrollWheel(NSEvent theEvent)
        {
            if (theEvent.ModifierFlags.HasFlag(NSEventModifierMask.AlternateKeyMask))
            {
                // With Option held, scrolling pans instead of zooming. Scaling by 10 and dividing
                // by the zoom gives document units, so a delta of 1 at zoom 2 moves 5 units.
                DragImage(theEvent.ScrollingDeltaX * 10.0f / ZoomValue, theEvent.ScrollingDeltaY * 10.0f / ZoomValue);
                return;
            }

            // Zooms in when DeltaY + DeltaX is greater than 0. An event with both deltas at zero
            // zooms out.
            ZoomCentered(theEvent.LocationInWindow, theEvent.ScrollingDeltaY > -theEvent.ScrollingDeltaX);
        }

        [Export ("zoomSliderValue")]
        public float ZoomSliderValue {
            get {
                // The slider is piecewise: 0–50 spans MinMagnification to 1, and 50–100 spans 1 to
                // MaxMagnification. A zoom of 1 maps to 50, 16 maps to 100, and 0.505 maps to 25.
                var val = ZoomValue - 1;
                if (val < 0)
                    return (float)(50 * ((ZoomValue - MinMagnification) / (1 - MinMagnification)));
                return (float)( 50 * (1 + val / (MaxMagnification - 1)));
            }

            set {
                // This is the inverse of the getter. A value of 75 gives 1 + 0.25·2·15 = 8.5, and
                // a value of 25 gives 0.25·2·0.99 + 0.01 = 0.505.
                var valRatio = value / 100.0f;
                var val = valRatio - 0.5;
                if (val < 0)
                    ZoomValue = (float)(valRatio * 2 * (1 - MinMagnification) + MinMagnification);
                else
                    ZoomValue = (float)(1 + val * 2 * (MaxMagnification - 1));
            }
        }

        [Export ("zoomTextValue")]
        public string ZoomTextValue {
            get {
                // F0 rounds to whole percent, so 1.234 shows as "123%".
                return (ZoomValue * 100.0f).ToString ("F0") + "%";
            }
        }

        public float ZoomValue {
            get {
                return (float)Magnification;
            }

            set {
                // Will/Did pairs surround the Magnification change so observers of both exported
                // keys re-read them.
                this.WillChangeValue(x => x.ZoomSliderValue);
                this.WillChangeValue(x => x.ZoomTextValue);
                Magnification = value;
                this.DidChangeValue(x => x.ZoomSliderValue);
                this.DidChangeValue(x => x.ZoomTextValue);
            }
        }

        public void ButtonZoomIn()
        {
            ZoomAndAdjustPosition(true, true);
        }

        public void ButtonZoomOut()
        {
            ZoomAndAdjustPosition(false, true);
        }

        public void ZoomToOriginal()
        {
            ZoomMode = ZoomModesControl.ZoomModes.ModeOriginal;
            ZoomValue = 1.0f;
        }

        public void ZoomToFit()
        {
            ZoomMode = ZoomModesControl.ZoomModes.ModeFit;
            // MagnifyToFitRect changes magnification without going through ZoomValue, so the
            // notices are raised here by hand.
            this.WillChangeValue(x => x.ZoomSliderValue);
            this.WillChangeValue(x => x.ZoomTextValue);
            MagnifyToFitRect(new CGRect(new CGPoint(0, 0), imageSize));
            this.DidChangeValue(x => x.ZoomSliderValue);
            this.DidChangeValue(x => x.ZoomTextValue);
        }

        public void ZoomToPhone()
        {
            ZoomMode = ZoomModesControl.ZoomModes.ModePhone;

            var descr = NSScreen.MainScreen.DeviceDescription;
            // The screen number from the main screen's device description selects the display
            // whose physical size is queried.
            var rect = CGDisplayScreenSize((uint)((((NSNumber)descr.ObjectForKey((NSString)"NSScreenNumber")))));
            
            var pt = (NSValue)descr.ObjectForKey((NSString)"NSDeviceSize");
            // Dividing the device size by the physical size gives density per millimeter on each
            // axis. SystemDPI turns these densities into a zoom value.
            float horiResolution = (float)(pt.CGSizeValue.Width / rect.Width);
            float vertiResolution = (float)(pt.CGSizeValue.Height / rect.Height);

            ZoomValue = SystemDPI.CalculateZoomForPhone((float)imageSize.Width, (float)imageSize.Height, horiResolution, vertiResolution);
        }

        private void ZoomAndAdjustPosition(bool enlarge, bool sourceIsButton)
        {
            Zoom(enlarge, sourceIsButton);
        }

        private void Zoom(bool enlarge, bool sourceIsButton)
        {
            // Any button or wheel zoom leaves the fit, original and phone modes.
            ZoomMode = ZoomModesControl.ZoomModes.ModeManual;

            if (sourceIsButton)
            {
                ZoomValue = ZoomValue + ButtonZoomDelta * (enlarge ? 1 : -1);
            }
            else
            {
                if (enlarge)
                    ZoomValue *= ScrollZoomMultiplier;
                else
                    ZoomValue /= ScrollZoomMultiplier;
            }
        }

        private void ZoomCentered(CGPoint center, bool enlarge)
        {
            // The window location is converted into clip-view coordinates before and after the
            // zoom, and the difference drives AdjustScrollPosition.
            var preZoomPoint = ContentView.ConvertPointFromView(center, null);
            Zoom(enlarge, false);
            var postZoomPoint = ContentView.ConvertPointFromView(center, null);
            AdjustScrollPosition(preZoomPoint, postZoomPoint);
        }

        public CGPoint ScrollPosition {
            get {
                return new CGPoint(ContentView.Bounds.X, ContentView.Bounds.Y);
            }

            set {
                // Only the clip view moves here. Callers follow with ReflectScrolledClipView so
                // the scrollers update and the clamp runs.
                ContentView.ScrollToPoint(value);
            }
        }

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);
            // Start point for the first MouseDragged delta.
            clickPoint = theEvent.LocationInWindow;
        }

        public override void MouseDragged(NSEvent theEvent)
        {
            base.MouseDragged(theEvent);

            if (AutoPan == false)
                return;

            var dragPoint = theEvent.LocationInWindow;
            // Window movement divided by the zoom gives document units. Dragging right makes
            // deltaX negative, which moves the origin left so the image follows the cursor.
            var deltaX = (clickPoint.X - dragPoint.X) / ZoomValue;
            var deltaY = (clickPoint.Y - dragPoint.Y) / ZoomValue;

            DragImage(deltaX, deltaY);
            // Reset so the next event measures only new movement.
            clickPoint = theEvent.LocationInWindow;
        }

        public void DragImage(NFloat deltaX, NFloat deltaY)
        {
            var magX = (float)ScrollPosition.X + deltaX;
            var magY = (float)ScrollPosition.Y + deltaY;
            ScrollPosition = new CGPoint (magX, magY);
            // Routes through AdjustImagePosition, which clamps the pan to the image edges.
            ReflectScrolledClipView(ContentView);
        }

        private static void DrawPatternCellCallback(CGContext cgContext)
        {
            // Paints a 16×16 tile: tinted 8×8 squares on one diagonal and white squares on the
            // other, which gives a checkerboard when tiled.
            using (var image = new NSImage(new CGSize(KPatternWidth, KPatternHeight)))
            {
                image.LockFocus();
                NSColor.FromRgb(220, 220, 200).SetFill();
                NSBezierPath.FillRect(new CGRect(0, 0, 8, 8));
                NSBezierPath.FillRect(new CGRect(8, 8, 8, 8));

                NSColor.White.SetFill();
                NSBezierPath.FillRect(new CGRect(8, 0, 8, 8));
                NSBezierPath.FillRect(new CGRect(0, 8, 8, 8));

                image.UnlockFocus();

                cgContext.DrawImage(new CGRect(0, 0, KPatternWidth, KPatternHeight), image.CGImage);
            }
        }

        private static CGColor CreateBackgroundPatternColor()
        {
            var tileRect = new CGRect(0, 0, KPatternWidth, KPatternHeight);
            var m = CGAffineTransform.MakeIdentity();
            // The pattern is colored, so the color below needs only a single alpha component of 1.
            using (var background = new CGPattern(tileRect, m, KPatternWidth, KPatternHeight, CGPatternTiling.NoDistortion, true, DrawPatternCellCallback))
            {
                using (var patternColorSpace = CGColorSpace.CreatePattern(null))
                {
                    // If no pattern color space is available, the background falls back to clear.
                    if (patternColorSpace == null)
                        return NSColor.Clear.CGColor;

                    return new CGColor(patternColorSpace, background, new NFloat[] { 1f });
                }
            }
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // The base view draws first, then the pattern fills the whole bounds.
            base.DrawRect(dirtyRect);

            var context = NSGraphicsContext.CurrentContext?.CGContext;

            if (context != null)
            {
                context.SetFillColor(backgroundPatternColor);
                context.FillRect(Bounds);
            }
        }

        public ZoomModesControl.ZoomModes ZoomMode { get; set; }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // The pattern color is released only on an explicit dispose.
                backgroundPatternColor.Dispose();
            }
        }
    }
}
