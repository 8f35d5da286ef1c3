/*
 * Supplies fixed screen values: a 100 by 100 resolution, colour depth 100 and one monitor.
 */
using System.Drawing;

namespace PhotoTestTool2.GoogleAnalytics
{
	public class FakeScreenInfoProvider : IScreenInfoProvider
	{
		public Size ScreenResolution { get; } = new(100, 100);

		public int ScreenColorDepth { get; } = 100;

		public int MonitorCount { get; } = 1;
	}
}
