/*
 * Typed enum converter that maps TEnum values to script strings and back.
 */
using System;

namespace Photoshop.PhotoshopInterop.EnumConverters
{
    interface IJsEnumConverter<TEnum> : IJsEnumConverter where TEnum:Enum
    {
        string ToJsString(TEnum value);
        TEnum FromJsString(string jsValue);
    }
}
