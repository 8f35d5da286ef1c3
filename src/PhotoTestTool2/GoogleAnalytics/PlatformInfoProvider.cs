/*
 * Supplies the anonymous client id, UI language and screen data that GA puts on its telemetry
 * context. Screen data comes through the static CustomScreenInfoProvider, which must be assigned
 * before construction because the constructor reads it. Resolution is captured once, while color
 * depth and monitor count are read on each access.
 */
using PhotoTestTool2.Properties;
using System;
using System.Drawing;

namespace PhotoTestTool2.GoogleAnalytics
{
	public class PlatformInfoProvider : IPlatformInfoProvider
	{
		public static IScreenInfoProvider CustomScreenInfoProvider;

		readonly Size screenResolution;
		string? ach;

		public PlatformInfoProvider()
		{
			screenResolution = ScreenInfoProvider.ScreenResolution;
		}

		public string AnonymousClientId
		{
			get
			{
				// The first read loads the id from settings, and if it is blank a new GUID is made
				// and saved, so later runs reuse it.
				if (ach == null)
				{
					var settings = Settings.Default;

					if (string.IsNullOrWhiteSpace(settings.GoogleAnalyticsClientId))
					{
						ach = Guid.NewGuid().ToString();
						settings.GoogleAnalyticsClientId = ach;
						settings.Save();
					}
					else
						ach = settings.GoogleAnalyticsClientId;
				}
				return ach;
			}
			set
			{
				// This replaces the id for this instance only and does not update the settings.
				ach = value;
			}
		}

		public void OnTracking()
		{
		}

		public int? ScreenColors => ScreenInfoProvider.ScreenColorDepth;
		public Size? ScreenResolution => screenResolution;
		public int? MonitorCount => ScreenInfoProvider.MonitorCount;
		/// <summary>
		/// The stored language number is returned as the name of its UILanguage member.
		/// </summary>
		public string UserLanguage => ((UILanguage)Settings.Default.Language).ToString();
		public Size? ViewPortResolution { get; }
		private IScreenInfoProvider ScreenInfoProvider => CustomScreenInfoProvider;

		public event EventHandler ViewPortResolutionChanged;
		public event EventHandler ScreenResolutionChanged;
	}
}
