/*
 * Converts a value to the text of a boolean, ignoring the destination type: it returns "True" only
 * for NoMetaSettings with at least one detector, and "False" for null or any other value.
 */
using System;
using System.Linq;
using System.ComponentModel;
using PhotoTestTool2.TemplateExport;
using System.Globalization;

namespace PhotoTestTool2.Methods
{
    public class NoMetaTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null || !(value is NoMetaSettings settings))
                return false.ToString();
            if (!settings.NoMetaDetectors.Any())
                return false.ToString();
            return true.ToString();
        }
    }
}
