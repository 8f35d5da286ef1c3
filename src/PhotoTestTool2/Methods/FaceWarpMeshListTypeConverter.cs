/*
 * Converts face-warp mesh entries to and from their names so a property editor can offer them as a
 * fixed drop-down list. The list is read from the mesh layers of the parent of the edited
 * face-warp method's user image, and a chosen name is turned back into the first entry with that
 * name.
 */
using PhotoTestTool2.TemplateExport;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PhotoTestTool2.Methods
{
    internal class FaceWarpMeshListTypeConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext? context)
        {
            return true;
        }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext? context)
        {
            // Exclusive means only the listed entries can be picked, not free text.
            return true;
        }
        public override StandardValuesCollection? GetStandardValues(ITypeDescriptorContext? context)
        {
#pragma warning disable CS8603 // Possible null reference return.
            // The context instance must be a SQMethodFaceWarp, or the cast throws.
            return new StandardValuesCollection(((SQMethodFaceWarp)context.Instance).UserImage.Parent.FaceWarpMeshLayers);
#pragma warning restore CS8603 // Possible null reference return.
        }
        public override bool CanConvertTo(ITypeDescriptorContext? context, Type? destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object? ConvertTo(ITypeDescriptorContext? context, CultureInfo? culture, object? value, Type? destinationType)
        {
#pragma warning disable CS8602 // Possible null reference return.
            return ((TemplateFaceWarpMeshInfo)value).Name;
#pragma warning restore CS8602 // Possible null reference return.
        }
        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type? sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            if (value is string)
            {
                // First throws if no layer has this name, and with duplicate names it returns the
                // earliest one.
                return ((SQMethodFaceWarp)context.Instance).UserImage.Parent.FaceWarpMeshLayers.First(x => x.Name == value as string);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
