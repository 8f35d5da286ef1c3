/*
 * Type converter that ignores its input and target type and always returns one localized
 * placeholder text from the string resources.
 */
using PhotoTestTool2.Properties;
using System;
using System.ComponentModel;
using System.Globalization;

namespace PhotoTestTool2.Methods
{
    public class ClickToEditTypeConverter : TypeConverter
    {
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            return StringResources.Click2EditPlaceholder;
        }
    }
}
