/*
 * Converts enum values to and from display names for type-descriptor consumers such as property
 * grids. Conversion to string works for both plain and [Flags] enums, and flag combinations are
 * split into their named parts. Conversion from string is offered only for plain enums. Both
 * directions hand the name lookup to GetFriendlyName and GetValueByFriendlyName.
 */
using OneOf.Types;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace PhotoTestTool2
{
    public class FriendlyEnumConverter : EnumConverter
    {
        public FriendlyEnumConverter(Type type) : base(type)
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext? context, Type destinationType)
        {
            // Only string targets are advertised, and ConvertTo returns a string whatever
            // destination type is passed.
            return destinationType == typeof(string);
        }

        public override object ConvertTo(
            ITypeDescriptorContext? context,
            CultureInfo? culture,
            object? value,
            Type destinationType
            )
        {
            ArgumentNullException.ThrowIfNull(destinationType);
            ArgumentNullException.ThrowIfNull(value);

            var enumValue = (Enum)value;

            // Whether the enum is a flags enum decides the path: a plain enum maps one value to
            // one friendly name.
            if (!EnumType.IsDefined(typeof(FlagsAttribute), false))
            {
                return enumValue.GetFriendlyName();
            }
            else
            {
                // For flags, the general format lists the set flags separated by commas, e.g. a
                // value with two named flags becomes "A, B". Each name is parsed back to its
                // single value, given its friendly name, and rejoined with ", ".
                var flagValues = enumValue.ToString("G")
                    .Split(',')
                    .Select(x => x.Trim())
                    .Select(x => (Enum)Enum.Parse(EnumType, x))
                    .Select(x => x.GetFriendlyName())
                    .ToList();

                return string.Join(", ", flagValues);
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType)
        {
            //Кажется, что этот конвертер (FriendlyEnumConverter) не может обрабатывать случаи, когда задействован тип FlagsAttribute

            return sourceType == typeof(string) && !EnumType.IsDefined(typeof(FlagsAttribute), false);
        }

        public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
        {
            ArgumentNullException.ThrowIfNull(value);

            // Flags enums are refused here, matching CanConvertFrom, because a joined list of
            // friendly names is not parsed back.
            if (EnumType.IsDefined(typeof(FlagsAttribute), false))
                throw new NotImplementedException("Can't convert friendly name to value for flagged enum. Use appropriate editor for editing flagged enum values.");

            if (value is string strValue)
                return EnumExtensions.GetValueByFriendlyName(EnumType, strValue);

            // Any non-string input fails with ArgumentException.
            throw new ArgumentException("Value must be a string.", nameof(value));
        }
    }
}
