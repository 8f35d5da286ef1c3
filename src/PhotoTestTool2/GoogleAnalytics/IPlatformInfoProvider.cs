/*
 * Declares providers of client and screen information for analytics: an anonymous client ID,
 * optional screen and viewport data, user language, change events and an OnTracking hook.
 * IScreenInfoProvider is a simpler screen provider whose values are not nullable.
 */
using System;
using System.Drawing;

namespace PhotoTestTool2.GoogleAnalytics
{
    public interface IPlatformInfoProvider
    {
        string AnonymousClientId { get; }
        void OnTracking();
        /// <summary>
        /// These nullable values let an implementation report that a figure is unknown rather than
        /// invent one.
        /// </summary>
        int? ScreenColors { get; }
        Size? ScreenResolution { get; }
        int? MonitorCount { get; }
        string UserLanguage { get; }
        Size? ViewPortResolution { get; }

        event EventHandler ViewPortResolutionChanged;
        event EventHandler ScreenResolutionChanged;
    }

    public interface IScreenInfoProvider
    {
        Size ScreenResolution { get; }
        int ScreenColorDepth { get; }
        int MonitorCount { get; }
    }
}
