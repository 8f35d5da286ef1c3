using PhotoTestTool2.TemplateExport;
using System;
using System.ComponentModel;
using System.Globalization;

namespace PhotoTestTool2.CustomUI.MaskTypeDropDownUIEditor
{
    /// <summary>
    /// Shows a mask type in the property grid by its friendly name; the mask is chosen in its editor.
    /// </summary>
    public class MaskTypeTypeConverter : TypeConverter
    {
        /// <summary>
        /// Only a DynamicMaskType going to string gets its friendly name. Every other pair goes to
        /// the base converter.
        /// </summary>
        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DynamicMaskType maskType)
            {
                return maskType.GetFriendlyName();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
