/*
 * Draws a gradient across the whole view, using the caller's colors or a default hue spectrum.
 * Setting Colors marks the view for redraw.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace TestToolMac.CustomUI
{
    [Register(nameof(NSHueColorSlider))]

    public class NSHueColorSlider : NSView
    {
        public NSHueColorSlider() { }
        public NSHueColorSlider(NSCoder coder) : base(coder) { }
        public NSHueColorSlider(CGRect frameRect) : base(frameRect) { }
        protected NSHueColorSlider(NSObjectFlag t) : base(t) { }
        protected internal NSHueColorSlider(NativeHandle handle) : base(handle) { }

        NSColor[] colors = null;
        public NSColor[] Colors {
            get => colors;
            set
            {
                colors = value;
                NeedsDisplay = true;
            }
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // The default is 360 fully saturated, full-brightness colors whose hue steps by 1/360;
            // for example, h = 180 gives hue 0.5. This array is rebuilt on every draw.
            var colors = Colors ?? Enumerable.Range(0, 360).Select(h => NSColor.FromHsb (h / 360f, 1,1)).ToArray();
            var gradient = new NSGradient(colors);
            // Angle 0 runs the gradient left to right across the bounds.
            gradient.DrawInRect(this.Bounds, 0);
        }
    }
}
