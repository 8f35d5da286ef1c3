/*
 * Reports whether the current thread's UI culture is English by comparing its two-letter language
 * code to "en" case-insensitively, so en-GB counts.
 */
using System.Globalization;
using System.Threading;

namespace PhotoTestTool2.Localization
{
	public static class LocalizationUtils
	{
		public static bool IsEnglishUICulture()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			return "en".Equals(culture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase);
		}
	}
}
