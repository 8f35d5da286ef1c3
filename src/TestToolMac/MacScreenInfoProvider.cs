/*
 * Reports main-screen size, color depth and monitor count from AppKit for the analytics
 * screen-info interface; each property queries NSScreen again on every read, so nothing is cached.
 */
using PhotoTestTool2.GoogleAnalytics;
using System;
using AppKit;
using System.Drawing;

namespace TestToolMac
{
    public class MacScreenInfoProvider : IScreenInfoProvider
    {
        public MacScreenInfoProvider()
        {
        }

        public Size ScreenResolution
        {
            get
            {
                // VisibleFrame leaves out the menu bar and Dock, and its width and height are
                // rounded to whole numbers, e.g. 1439.5 becomes 1440.
                var bounds = NSScreen.MainScreen.VisibleFrame;
                return new Size(
                    (int)Math.Round(Convert.ToDouble(bounds.Width)),
                    (int)Math.Round(Convert.ToDouble(bounds.Height)));
            }
        }

        public int ScreenColorDepth
        {
            get
            {
                switch (NSScreen.MainScreen.Depth)
                {
                    case NSWindowDepth.SixtyfourBitRgb:
                        return 64;
                    case NSWindowDepth.OneHundredTwentyEightBitRgb:
                        return 128;
                    case NSWindowDepth.TwentyfourBitRgb:
                    // Any other depth, including 24-bit, is reported as 24.
                    default:
                        return 24;
                }
            }
        }

        public int MonitorCount
        {
            get
            {
                return NSScreen.Screens.Length;
            }
        }
    }
}
