/*
 * Turns a user image property into a drop-down list whose choices are the user images of the
 * parent of the image the property holds now. Images are shown by name and looked up by name when
 * one is picked. Every query reads the current value again through the descriptor context, so the
 * list follows whatever the property holds.
 */
using PhotoTestTool2.TemplateExport;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PhotoTestTool2.Methods
{
    /// <summary>
    /// Lets a property that names a user image be chosen, by name, among the user images of the same
    /// orientation as the one it holds.
    /// </summary>
    internal class UserImageListTypeConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
        {
            // Exclusive means only the listed images can be chosen and free text is not accepted.
            return true;
        }

        public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
        {
            return new StandardValuesCollection(GetUserImages(context));
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Null or a value of any other type shows as an empty name.
                return (value as TemplateUserImageInfo)?.Name ?? string.Empty;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            if (value is string name)
            {
                // The first image with that exact name is returned, and an unknown name gives
                // null.
                return GetUserImages(context).FirstOrDefault(x => x.Name == name);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>The user images of the orientation of the user image the property holds now.</summary>
        private static TemplateUserImageInfo[] GetUserImages(ITypeDescriptorContext? context)
        {
            // Without a context instance, a property descriptor, or a current image that has a
            // Parent, the list is empty. A property that holds null therefore offers nothing to
            // choose.
            var current = context?.Instance != null
                ? context.PropertyDescriptor?.GetValue(context.Instance) as TemplateUserImageInfo
                : null;
            return current?.Parent?.UserImages.ToArray() ?? Array.Empty<TemplateUserImageInfo>();
        }
    }
}
