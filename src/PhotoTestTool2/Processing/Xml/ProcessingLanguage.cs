/*
 * The lang element, set at construction to the two-letter ISO code of the UI language found from
 * the current culture; a "de-DE" code, for instance, yields "de".
 */
using System.Globalization;
using System.Xml.Serialization;

namespace PhotoTestTool2.Processing.Xml
{
	public class ProcessingLanguage
	{
		[XmlText]
		public string LanguageCode { get; set; }

		public ProcessingLanguage()
		{
			var lang = UILanguageExtensions.FromCurrentCulture();
			this.LanguageCode = new CultureInfo(lang.GetLanguageCode()).TwoLetterISOLanguageName;
		}
	}
}
