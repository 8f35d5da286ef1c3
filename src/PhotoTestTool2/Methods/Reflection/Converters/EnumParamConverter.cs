/*
 * Handles any enum type T by its XML enum names, through both the generic IParamConverter<T> and
 * the non-generic IParamConverter interfaces. Generic calls parse with TryParseXmlEnum and write
 * either the XML name or, when Enum2Int is set, the numeric value. Non-generic calls first check
 * that the requested type is an enum, then go through a ParamConverterImpl<T> built around this
 * instance.
 */
#nullable disable

using System;
using System.Text;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure.Exceptions;

namespace PhotoTestTool2.Methods.Reflection.Converters
{
    /// <summary>
    /// For enums without own paramConverter only.
    /// </summary>
    public class EnumParamConverter<T> : IParamConverter<T>, IParamConverter where T : struct, Enum
    {
        private readonly IParamConverter paramConverterImplementation;

        /// <summary>
        /// For enums without own paramConverter only.
        /// </summary>
        public EnumParamConverter()
        {
            this.paramConverterImplementation = new ParamConverterImpl<T>(this);
        }

        /// <inheritdoc />
        public virtual T ParseValue(string stringValue, ParamConverterParseOptions options)
        {
            if (!EnumExtensions.TryParseXmlEnum(stringValue, out T value))
            {
                // Text that TryParseXmlEnum rejects is reported through ThrowParseError, together
                // with the converter type, the enum type and the text itself.
                ThrowHelper.ThrowParseError(this.GetType(), typeof(T), stringValue, null);
            }

            return value;
        }

        /// <inheritdoc />
        public virtual void SerializeValue(T propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            if (options.Enum2Int)
            {
                // The "D" format writes the underlying integer, so a member with value 3 is
                // written as "3" instead of its XML name.
                string enumInt = propValue.ToString("D");
                builder.Append(enumInt);
                return;
            }

            builder.Append(propValue.ToXmlEnumString());
        }

        /// <inheritdoc />
        object IParamConverter.ParseValue(Type type, string stringValue, ParamConverterParseOptions options)
        {
            if (!type.IsEnum)
            {
                ThrowHelper.ThrowParseTypeMismatchException(this.GetType(), typeof(T), type, stringValue);
            }

            return this.paramConverterImplementation.ParseValue(type, stringValue, options);
        }

        /// <inheritdoc />
        void IParamConverter.SerializeValue(object propValue, StringBuilder builder, ParamConverterSerializeOptions options)
        {
            this.paramConverterImplementation.SerializeValue(propValue, builder, options);
        }
    }
}
