/*
 * Maps UILanguage values to culture codes and maps cultures back.
 */
using System;
using System.Globalization;
using System.Threading;

namespace PhotoTestTool2
{
	public static class UILanguageExtensions
	{
		/// <summary>
		/// Throws ArgumentException for values that have no language code.
		/// </summary>
		public static CultureInfo GetCultureInfo(this UILanguage lang) => new CultureInfo(GetLanguageCode(lang));

		/// <summary>
		/// Возвращает строковое значение кода языка, например, "ru-RU".
		/// </summary>
		public static string GetLanguageCode(this UILanguage lang) => lang switch
		{
			UILanguage.RUSSIAN => "ru-RU",
			UILanguage.ENGLISH => "en-US",
			_ => throw new ArgumentException(nameof(lang)),
		};

		/// <summary>
		/// Any culture whose language is Russian, such as "ru-RU", gives RUSSIAN; every other
		/// culture, for example "de-DE", falls back to ENGLISH.
		/// </summary>
		public static UILanguage FromCulture(CultureInfo cultureInfo) => "ru".Equals(cultureInfo.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase)
				? UILanguage.RUSSIAN
				: UILanguage.ENGLISH;

		public static UILanguage FromCurrentCulture() => FromCulture(Thread.CurrentThread.CurrentUICulture);
	}
}
