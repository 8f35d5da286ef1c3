/*
 * Color converter for property editing that writes colors as hex codes and also accepts bare hex
 * digits without the leading '#'. ConvertTo formats a Color as "#RRGGBB", or "#AARRGGBB" when it
 * is not fully opaque. ConvertFrom adds the missing '#' to hex-only text and then hands the result
 * to the standard ColorConverter parsing. Any other input or target type goes to the base
 * converter unchanged.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PhotoTestTool2.CustomUI
{
    public class PttColorConverter : ColorConverter
    {
        /// <summary>
        /// Returning false removes the list of named colors that the base converter would offer as
        /// choices.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value is Color)
                {
                    Color color = (Color)value;

                    var sb = new StringBuilder();
                    sb.Append("#");
                    // Alpha is written only when it is below 255. For example, opaque red gives
                    // "#FF0000", while Color.FromArgb(128, 255, 0, 0) gives "#80FF0000".
                    if (color.A < 0xFF)
                    {
                        sb.Append($"{color.A:X2}");
                    }
                    sb.Append($"{color.R:X2}");
                    sb.Append($"{color.G:X2}");
                    sb.Append($"{color.B:X2}");

                    return sb.ToString();
                }
                else
                {
                    return base.ConvertTo(context, culture, value, destinationType);
                }
            }
            else
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string stringValue)
            {
                stringValue = stringValue.Trim();

                if (culture == null)
                {
                    culture = CultureInfo.CurrentCulture;
                }

                // The culture's list separator tells hex text apart from component lists. With ','
                // as separator, "255, 0, 0" skips the hex handling below and is parsed by the base
                // converter.
                char sep = culture.TextInfo.ListSeparator[0];

                if (!string.IsNullOrWhiteSpace(stringValue) &&
                    !stringValue.Contains(sep))
                {
                    // Only text made up entirely of hex digits is treated as a hex code. A short
                    // decimal such as "255" also passes this test and is read as hex.
                    if (stringValue.All(x => (x >= '0' && x <= '9') || (x >= 'a' && x <= 'f') || (x >= 'A' && x <= 'F')))
                    {
                        // Up to three digits are handled directly by ColorTranslator.FromHtml as
                        // shorthand, so "F00" becomes red.
                        if (stringValue.Length <= 3)
                        {
                            return ColorTranslator.FromHtml("#" + stringValue);
                        }
                        else
                        {
                            // Longer codes such as "FF0000" get the '#' prefix and are then parsed
                            // by the base converter like any other "#..." string.
                            stringValue = "#" + stringValue;
                        }
                    }
                }


                return base.ConvertFrom(context, culture, stringValue);
            }
            else
            {
                return base.ConvertFrom(context, culture, value);
            }
        }
    }
}
